/*
 * Shows the leaf nodes of one picked node as rings of icons wrapped around the node's axis, 96 at
 * a time, and lets the user rotate, page through, select and open them. The constructor reads the
 * leaf list from CreateGraphicsTree.nodeTypes, picks the axis, builds a translucent cylinder
 * backdrop, places the camera and starts a worker thread that runs SetTransform for the first
 * page. The worker fills tempGleafs and raises tempGleafsReady; Update copies the page into gLeafs
 * through CopyGleafs and then handles mouse or keyboard input according to Fe.par.keyBoardControl.
 * The static threadIsRunning flag blocks paging while a worker is still laying out leaves.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System.Threading;
using System.Diagnostics;

namespace _3D_FileExplorer
{
    class DrawLeafs : DrawableGameComponent
    {
        /// <summary>
        /// Percentage written by Create while leaves are built and reset to 0 when it ends; it is
        /// static, so every instance shares it.
        /// </summary>
        public static int progressBarValue = 0;

        private KeyboardControl kControl;

        /// <summary>
        /// id indexes CreateGraphicsTree.nodeTypes; max is the leaf count and caps every page end.
        /// </summary>
        private int id, max, min;

        // nodeType is used to get right leaf node icon image. 
        private string type, axis;

        private Vector3 center;

        /// <summary>
        /// Last wheel value seen; MouseMoveLeafs compares Fe.mouseWheelState with it to detect a
        /// turn in either direction.
        /// </summary>
        private int scrollWheelValue;

        public Primitives pickedLeaf;

        public Primitives lastPickedLeaf;

        /// <summary>
        /// Full leaf list of the node; leaf index i here is index i in tempGleafs.
        /// </summary>
        private List<GraphicalNode> leafs = new List<GraphicalNode>();

        /// <summary>
        /// The page currently shown and picked from, copied out of tempGleafs by CopyGleafs.
        /// </summary>
        public List<Primitives> gLeafs = new List<Primitives>();

        /// <summary>
        /// Number of leaves already built into tempGleafs; Create only appends from here, so pages
        /// visited before are not rebuilt.
        /// </summary>
        private int maxCreated = 0;

        private float startAngle = 0.0f;

        private Matrix translation = Matrix.Identity;

        /// <summary>
        /// Every leaf built so far, indexed like leafs and written by the worker thread.
        /// </summary>
        public List<Primitives> tempGleafs = new List<Primitives>();

        /// <summary>
        /// Current page as the half-open range [start, end) into tempGleafs; a page holds 96
        /// leaves, 16 rows of 6.
        /// </summary>
        public int start = 0, end = 96;

        /// <summary>
        /// Set by the worker when a page is laid out and cleared by CopyGleafs after copying, so
        /// each finished page is copied once.
        /// </summary>
        private bool tempGleafsReady = false;

        private Matrix effectWorld = Matrix.Identity;

        // iterating counter for stopping illegal operations
        private int pickupdated = 0;

        /// <summary>
        /// Time of the last mouse-button page change, for the 100 ms throttle in MouseMoveLeafs;
        /// previousGameTime does the same for keyboard input at 150 ms.
        /// </summary>
        private double moveGameTime = 0;

        private double previousGameTime = 0;

        /// <summary>
        /// False until the first leaf of the current page has been selected in keyboard mode; every
        /// page change clears it.
        /// </summary>
        private bool runOnce = false;

        /// <summary>
        /// Keyboard steps taken within the page; crossing a multiple of 6, one row, turns the ring
        /// by one row.
        /// </summary>
        private int keyboardRotation = 0;

        /// <summary>
        /// Page counters: paging back sets previousJump above jumps, which makes CopyGleafs select
        /// the last leaf of the new page.
        /// </summary>
        private int jumps = 0, previousJump = 0;

        private Picking pick;

        private string rootCylinderPath;

        Cylinder background;

        public DrawLeafs(Primitives pickedCube, string rootCylinderPath, Game game)
            : base(game)
        {
            

            Interface.messageBoard = "";

            this.rootCylinderPath = rootCylinderPath;

            // The picked node's name must parse as a short because it is the key into nodeTypes; a
            // non-numeric name throws here.
            id = short.Parse(pickedCube.name);
            type = pickedCube.type;
            center = pickedCube.center;
            translation = pickedCube.translation;

            scrollWheelValue = Mouse.GetState().ScrollWheelValue;

            // tempGleafs is a list of leaf component before places are defined for individual leafs.
            tempGleafs.Clear();

            leafs = CreateGraphicsTree.nodeTypes[id][type].ToList();

            // The axis must be known before createBackground and SetCamera, which both switch on
            // it, and GetLimits must set max before the worker clamps the page to it.
            axis = FindAxis(pickedCube);

            createBackground(pickedCube);
            
            GetLimits();

            pick = new Picking(); 

            Thread t = new Thread(() =>
            {
                SetTransform(0, 96, 0f);
            });
            
            // The flag is raised before Start so the worker cannot finish and clear it first,
            // which would leave it raised.
            DrawLeafs.threadIsRunning = true;
            t.Start();
            SetCamera(Fe.camera, axis);
        }

        public override void Initialize()
        {
            kControl = new KeyboardControl();
            leafs = CreateGraphicsTree.nodeTypes[id][type].ToList();

            base.Initialize();
        }

        void createBackground(Primitives pickedCube)
        {
            // The backdrop starts at the node's own translation and is pushed 9 units along the
            // axis; with no axis it stays unshifted.
            Matrix backgroundTranslation = translation;

            switch (axis)
            {
                case "X":
                    backgroundTranslation *= Matrix.CreateTranslation(new Vector3(9f, 0f, 0f));
                    break;
                case "Y":
                    backgroundTranslation *= Matrix.CreateTranslation(new Vector3(0f, 9f, 0f));
                    break;
                case "Z":
                    backgroundTranslation *= Matrix.CreateTranslation(new Vector3(0f, 0f, 9f));
                    break;

            }

            // White with alpha 50 out of 255 keeps the cylinder see-through.
            background = new Cylinder(backgroundTranslation, pickedCube.rotation, new Color(Color.White, (byte)50),
            "", "", "", 777, 1.0f, 0, 18f, 9.8f, 50, Vector3.Zero, 0);
        }

        public void Create(int createTo)
        {
            int i, j = 0;
            for (i = maxCreated; i < createTo; i++)
            {
                j++;
                tempGleafs.Add(new LeafPrimitive(center, leafs[i].Name, leafs[i].ShortName,
                    type, leafs[i].id, 0.0f, translation));

                Fe.form.StatusLabel.Text = "Loading file: " + leafs[i].ShortName;
                // Integer division: building 96 leaves from 0 gives 100 / 96 = 1 per leaf, so the
                // value reads 1 to 96 before dropping to 0; the loop only runs while createTo
                // exceeds maxCreated, so the divisor is never 0.
                progressBarValue = (100 / (createTo - maxCreated) * j);
            }
            if (maxCreated < createTo)
                maxCreated = createTo;

            progressBarValue = 0;
        }
        /// <summary>
        /// Runs on a worker thread: builds any missing leaves up to eEnd, then gives each leaf in
        /// [start, end) its place on the ring.
        /// </summary>
        public void SetTransform(int start, int eEnd, float startAngle)
        {
            // x is a leaf's position along the axis within a row; it resets to -0.75 and grows by
            // 0.3, giving -0.75, -0.45, -0.15, 0.15, 0.45 and 0.75 for the six leaves of a row,
            // times radius 10.
            float x = -0.75f;
            int i = 0;
            float iAngle = startAngle;
            // This writes the field end, so the page bound that CopyGleafs later reads comes from
            // here after clamping.
            end = eEnd;
            float cosine = (float)Math.Cos(startAngle);
            float sine = (float)Math.Sin(startAngle);

            if (end > max) end = max;

            Create(end);

            for (i = start; i < end; i++)
            {
                float radius = 10;

                // Every sixth index starts a new row 22.5 degrees further round; since start moves
                // in steps of 96, a page's first leaf also starts a row, so row 0 sits at
                // startAngle minus 22.5 degrees.
                if (i % 6 == 0)
                {
                    iAngle -= MathHelper.ToRadians(360f / 16); // 16 is total amount of leaf rows. 
                    cosine = (float)Math.Cos(iAngle);
                    sine = (float)Math.Sin(iAngle);
                    x = -0.75f;
                }

                // Each case turns the leaf within the ring, puts it on a circle of radius 10 about
                // the axis, then applies a fixed tilt about that same axis; with no axis the leaf
                // gets no transform.
                switch (axis)
                {
                    case "X":
                        ((LeafPrimitive)tempGleafs[i]).SetTransform(
                        Matrix.CreateRotationX(-iAngle + MathHelper.ToRadians(90)),
                        Matrix.CreateTranslation(new Vector3(x, sine, cosine) * radius) *
                        Matrix.CreateRotationX(MathHelper.ToRadians(-45))
                        );
                        break;
                    case "Y":
                        ((LeafPrimitive)tempGleafs[i]).SetTransform(
                        Matrix.CreateRotationZ(-MathHelper.ToRadians(90)) *
                        Matrix.CreateRotationX(MathHelper.ToRadians(-180)) * 
                        Matrix.CreateRotationY(-iAngle),
                        Matrix.CreateTranslation(new Vector3(cosine, x, sine) * radius) *
                        Matrix.CreateRotationY(MathHelper.ToRadians(-135))
                        );
                        break;
                    case "Z":
                        ((LeafPrimitive)tempGleafs[i]).SetTransform(
                        Matrix.CreateRotationY(-MathHelper.ToRadians(90)) * 
                        Matrix.CreateRotationZ(-iAngle - MathHelper.ToRadians(90)),
                        Matrix.CreateTranslation(new Vector3(cosine, -sine, x) * radius) *
                        Matrix.CreateRotationZ(MathHelper.ToRadians(135))
                        );
                        break;
                }

                x += 0.3f;
            }
            // Clearing the flag and then raising tempGleafsReady hands the finished page to the
            // next Update.
            Fe.form.StatusLabel.Text = "";
            DrawLeafs.threadIsRunning = false;
            tempGleafsReady = true;
        }


        // set camera at front way of root node appers object because leaf nodes must be seen on axis.
        public void SetCamera(Camera camera, string axis)
        {
            // The camera sits 30 units from the leaf centre and 5 to the side, aimed at the
            // centre; for "X" the offset (0, 5, 30) gives a direction of about (0, -0.16, -0.99).
            // An unknown axis leaves the camera as it is.
            switch (axis)
            {
                case "X":
                    camera.cameraPosition = new Vector3(center.X, center.Y + 5, center.Z + 30f);
                    break;
                case "Y":
                    camera.cameraPosition = new Vector3(center.X - 5, center.Y, center.Z + 30f);
                    break;
                case "Z":
                    camera.cameraPosition = new Vector3(center.X - 30, center.Y + 5, center.Z);
                    break;
                default:
                    return;
            }

            camera.cameraDirection = center - camera.cameraPosition;
            camera.cameraDirection.Normalize();
            camera.cameraUp = axis == "Y" ? new Vector3(-1f, 0f, 0f) : new Vector3(0f, 1f, 0f);
        }

        public string FindAxis(Primitives pickedCube)
        {
            // Absolute values make the sign of the up vector irrelevant here, so a node facing -X
            // still gets "X"; X is tested before Y, and Y before Z.
            if (Math.Abs(pickedCube.rotation.Up.X) == 1)
            {
                return "X";
            }
            else if (Math.Abs(pickedCube.rotation.Up.Y) == 1)
            {
                return ("Y");
            }
            else if (Math.Abs(pickedCube.rotation.Up.Z) == 1)
            {
                return ("Z");
            }
            return null;
        }

        private void GetLimits()
        {
            min = 0;
            max = leafs.Count;
        }

        public void MouseMoveLeafs(GameTime gt)
        {
            // Paging by button waits at least 100 ms between checks and never runs while a worker
            // is laying out a page.
            if ((gt.TotalGameTime.TotalMilliseconds - moveGameTime) > 100 && !DrawLeafs.threadIsRunning)
            {
                moveGameTime = gt.TotalGameTime.TotalMilliseconds;
                if (Mouse.GetState().RightButton == ButtonState.Pressed)
                {
                    if (end < max) LoadNextLeafs();
                }
                if (Mouse.GetState().LeftButton == ButtonState.Pressed)
                {
                    if (start > 0) LoadPreviousLeafs();
                }
            }

            // The wheel is not throttled: each Update that sees a change turns every shown leaf by
            // 5.625 degrees, a quarter of one 22.5-degree row, however far the wheel moved.
            if (Fe.mouseWheelState > scrollWheelValue)
            {
                scrollWheelValue = Fe.mouseWheelState;
                // startAngle only records the turn; every SetTransform call passes 0, so each new
                // page starts unrotated.
                startAngle += MathHelper.ToRadians(5.625f);

                for (int i = 0; i < gLeafs.Count; i++)
                {
                    gLeafs[i].fulltransform *= Rotate(MathHelper.ToRadians(-5.625f), axis, ((LeafPrimitive)gLeafs[i]).branchTranslation);
                }
            }
            if (Fe.mouseWheelState < scrollWheelValue)
            {
                scrollWheelValue = Fe.mouseWheelState;
                startAngle -= MathHelper.ToRadians(5.625f);
                // set rotation for every object.
                for (int i = 0; i < gLeafs.Count; i++)
                {
                    gLeafs[i].fulltransform *= Rotate(MathHelper.ToRadians(5.625f), axis, ((LeafPrimitive)gLeafs[i]).branchTranslation);
                    
                }
            }
        }


        /// <summary>
        /// Move leafs in circular way.
        /// </summary>
        private void KeyboardMoveLeafs(int direction)
        {
            // direction 0 turns the ring by +22.5 degrees, one row, and any other value by -22.5
            // degrees.
            int i = 0;

            // left and right    
            if (direction == 0) // move right
            {
                for (i = 0; i < gLeafs.Count; i++)
                {
                    gLeafs[i].fulltransform *= Rotate(MathHelper.ToRadians(22.5f), axis, ((LeafPrimitive)tempGleafs[i]).branchTranslation);
                }
            }
            else // move left
            {
                for (i = 0; i < gLeafs.Count; i++)
                {
                    gLeafs[i].fulltransform *= Rotate(MathHelper.ToRadians(-22.5f), axis, ((LeafPrimitive)tempGleafs[i]).branchTranslation);
                }
            }
        }


        /// <summary>
        /// Returns Invert(b) * R * b: appended to a leaf's full transform, it undoes the branch
        /// translation, rotates about the axis through the origin and reapplies the translation, so
        /// the leaf turns round the branch frame instead of the world origin. An unknown axis gives
        /// the identity, so nothing moves.
        /// </summary>
        private Matrix Rotate(float angle, string axis, Matrix branchTranslation)
        {
            switch (axis)
            {
                case "X":
                    return Matrix.Invert(branchTranslation) * Matrix.CreateRotationX(angle) * branchTranslation;

                case "Y":
                    return Matrix.Invert(branchTranslation) * Matrix.CreateRotationY(angle) * branchTranslation;

                case "Z":
                    return Matrix.Invert(branchTranslation) * Matrix.CreateRotationZ(angle) * branchTranslation;
            }
            return Matrix.Identity;
        }

        private void CopyGleafs()
        {
            if (tempGleafsReady)
            {
                gLeafs.Clear();
                int i = 0;
                for (i = start; i < end; i++)
                {
                    gLeafs.Add(tempGleafs[i]);
                }

                tempGleafsReady = false;

                // Both conditions must hold: in keyboard mode the first leaf of a newly shown page
                // becomes the selection, once per page.
                if (!runOnce)
                    if (Fe.par.keyBoardControl)
                {
                    pickedLeaf = gLeafs[0];
                    ((LeafPrimitive)pickedLeaf).picked = true;
                    lastPickedLeaf = pickedLeaf;
                    runOnce = true;
                }

                if (Fe.par.keyBoardControl)
                {

                    // reset focus counter if new leafs are launching
                    kControl.ResetCounter(0);

                    // After paging back, the selection moves to the last leaf of the new page
                    // instead of the first.
                    if (previousJump > jumps)
                    {
                        SelectPreviousLeaf();
                    }
                }
            }
        }

        public void CreateNewThreadForOpenFile(string path)
        {
            // A separate thread keeps the game loop from waiting on process start-up.
            Thread t = new Thread(() => { DrawLeafs.OpenFile(path); });
            t.Start();
        }
        public static void OpenFile(string path)
        {
            // On Unix the quoted path is handed to xdg-open; elsewhere Process.Start opens it with
            // the program registered for it. Any exception is caught and dropped, so a missing
            // file or handler opens nothing.
            try
            {
                // Mono hands a document to no program of its own: xdg-open does
                if (Environment.OSVersion.Platform == PlatformID.Unix)
                    Process.Start("xdg-open", "\"" + path + "\"");
                else
                    Process.Start(path);
            }
            catch (Exception) { }
        }

        public override void Update(GameTime gameTime)
        {
            // Copying first means the input handling below already works on the newest page.
            CopyGleafs();   

            if (!Fe.par.keyBoardControl) MouseMoveLeafs(gameTime);

            if (gLeafs.Count != 0)
            {
                // mouse interaction
                if (!Fe.par.keyBoardControl)
                {
                    if (pickupdated == 0) // this prevents too offen picking update.
                    {
                        // Picking runs when the counter is 0; counting 1 to 10 and then back to 0
                        // gives one pick every 11 updates.
                        pickedLeaf = pick.UpdatePicking(gLeafs, Cursor.cursorRay);

                        if (pickedLeaf != null)
                        {
                            if (lastPickedLeaf != null) ((LeafPrimitive)lastPickedLeaf).picked = false;
                            ((LeafPrimitive)pickedLeaf).picked = true;
                            lastPickedLeaf = pickedLeaf;
                        }
                        else
                        {
                            // When the cursor is over no leaf, the old selection is cleared along
                            // with opened, so a later double-click can open it again.
                            if (lastPickedLeaf != null)
                            {
                                ((LeafPrimitive)lastPickedLeaf).picked = false;
                                ((LeafPrimitive)lastPickedLeaf).opened = false;
                            }
                        }
                        pickupdated++;
                    }
                    else if (pickupdated == 10) pickupdated = 0;
                    else pickupdated++;
                }
                else
                {
                    // Keyboard input is read at most every 150 ms and never while a page is being
                    // built.
                    if ((gameTime.TotalGameTime.TotalMilliseconds - previousGameTime) > 150 && !DrawLeafs.threadIsRunning)
                    {
                        previousGameTime = gameTime.TotalGameTime.TotalMilliseconds;

                        int direction;
                        // Here direction 2 means a move or an open within the page, 1 means the
                        // next page and 0 the previous page.
                        pickedLeaf = kControl.LeafUpdate(gLeafs, rootCylinderPath, out direction);

                        if (direction == 2)
                        {
                            if (!(lastPickedLeaf.id == pickedLeaf.id))
                            {
                                ((LeafPrimitive)lastPickedLeaf).picked = false;

                                // move to right
                                if (lastPickedLeaf.id > pickedLeaf.id)
                                {
                                    // C# % keeps the sign of the dividend. Stepping back from 6 to
                                    // 5 gives (5+1) % 6 == 0 and turns the ring back one row; the
                                    // step from 0 to -1 also gives 0 but is excluded.
                                    keyboardRotation--;
                                    if ((keyboardRotation + 1) % 6 == 0 && keyboardRotation != -1)
                                        KeyboardMoveLeafs(0);

                                }
                                //move to left with overrldes one turn from oveload to first.
                                else
                                {
                                    // Going forward from 5 to 6 gives 6 % 6 == 0 and turns the
                                    // ring by one row, matching the six leaves per row.
                                    keyboardRotation++;
                                    if (keyboardRotation % 6 == 0 && keyboardRotation != -1)
                                        KeyboardMoveLeafs(1);
                                }

                                lastPickedLeaf = pickedLeaf;
                                ((LeafPrimitive)pickedLeaf).picked = true;
                            }
                            else if (((LeafPrimitive)pickedLeaf).opened)
                            {
                                CreateNewThreadForOpenFile(((LeafPrimitive)pickedLeaf).path);
                                ((LeafPrimitive)pickedLeaf).opened = false;
                            }
                        }
                        else if (direction == 1)
                        {
                            // Paging forward is refused while the selected leaf is the last leaf
                            // of the whole node.
                            if (!(pickedLeaf.id == leafs[max - 1].id))
                            {
                                previousJump = jumps; jumps++;
                                // Resetting rotation and runOnce lets CopyGleafs select a leaf
                                // afresh once the new page is ready.
                                keyboardRotation = 0; runOnce = false;
                                LoadNextLeafs();
                                // reset focus counter if new leafs are launching
                                kControl.ResetCounter(0);
                            }
                        }
                        else if (direction == 0)
                        {
                            // Likewise, paging back stops at the node's first leaf.
                            if (!(pickedLeaf.id == leafs[0].id))
                            {
                                previousJump = jumps; jumps--;
                                runOnce = false; keyboardRotation = 0;
                                LoadPreviousLeafs();
                                // reset focus counter if new leafs are launching
                                kControl.ResetCounter(0);
                            }
                        }
                    }
                }
            }

            // check double click without mouse picker events.
            if (base.Game.IsActive && !Fe.par.keyBoardControl)
                if (Fe.doubleClick)
                {
                    // The flag is consumed here, so one double-click opens at most one file;
                    // opened blocks a repeat until picking clears it.
                    Fe.doubleClick = false;
                    if (pickedLeaf != null && !((LeafPrimitive)pickedLeaf).opened)
                        {
                            CreateNewThreadForOpenFile(((LeafPrimitive)pickedLeaf).path);
                            ((LeafPrimitive)pickedLeaf).opened = true;
                        }
                }
            base.Update(gameTime);
        }

        private void LoadNextLeafs()
        {
            // Pages move by 96 and the end is clamped to max; with 200 leaves the pages are
            // [0,96), [96,192) and [192,200).
            start += 96;
            end += 96;

            if (end > max) end = max;

            Thread t = new Thread(() =>
            {
                SetTransform(start, end, 0f);
            });
            
            DrawLeafs.threadIsRunning = true;
            t.Start();
        }
        private void LoadPreviousLeafs()
        {
            // Stepping back from [192,200) gives [96,192); from [96,192) start reaches 0 and the
            // page becomes [0,96), which SetTransform clamps when fewer than 96 leaves exist.
            end = start;
            start = end - 96;
            if (start <= 0)
            {
                start = 0;
                end = 96;
            }


            Thread t = new Thread(() =>
            {
                SetTransform(start, end, 0f);
            });
            
            DrawLeafs.threadIsRunning = true;
            t.Start();
        }

        /// <summary>
        /// Turns the ring right by one row, points the keyboard counter and rotation at the last
        /// index, and selects the last leaf in place of the first one CopyGleafs picked; for a
        /// 96-leaf page that index is 95.
        /// </summary>
        private void SelectPreviousLeaf()
        {
            KeyboardMoveLeafs(0);
            kControl.ResetCounter(gLeafs.Count - 1);
            keyboardRotation = gLeafs.Count - 1;

            pickedLeaf = gLeafs[gLeafs.Count-1];
            ((LeafPrimitive)lastPickedLeaf).picked = false;
            lastPickedLeaf = pickedLeaf;
            ((LeafPrimitive)pickedLeaf).picked = true;
        }

        public override void Draw(GameTime gameTime)
        {
            Fe.effect.Begin();
            foreach (EffectPass pass in Fe.effect.CurrentTechnique.Passes)
            {
                pass.Begin();

                background.Draw(Fe.effect, Fe.camera, base.GraphicsDevice);
                // Each of the cylinder's two base rings is drawn as a 50-segment line strip inside
                // the same effect pass.
                GraphicsDevice.DrawUserPrimitives(PrimitiveType.LineStrip, background.bottomBaseLines.ToArray(), 0, 50);
                GraphicsDevice.DrawUserPrimitives(PrimitiveType.LineStrip, background.topBaseLines.ToArray(), 0, 50);

                pass.End();
            }
            Fe.effect.End();

            // Leaves are not drawn while a finished page still waits to be copied into gLeafs.
            if (!tempGleafsReady && gLeafs.Count != 0)
            {
                for (int i = 0; i < gLeafs.Count; i++)
                {
                    gLeafs[i].Draw(Fe.effect, Fe.camera, base.GraphicsDevice);
                }

            }
            base.Draw(gameTime);
        }
        /// <summary>
        /// Static, so every instance shares it: it is raised before each worker starts and cleared
        /// at the end of SetTransform.
        /// </summary>
        public static bool threadIsRunning = false;
    }
}
