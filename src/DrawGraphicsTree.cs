/*
 * Renders a file-system tree as two batched meshes, cylinders for directory nodes and cubes for
 * the rest, and rebuilds it on a background thread when the user picks a node, goes up a level or
 * enters a path. A rebuild clears the shared Primitives vertex and index lists, builds a new
 * CreateGraphicsTree and fills tempCylTree under objectLock, then sets cylTreeReady. The next
 * Update on the game thread copies tempCylTree into cylTree and reloads the GPU buffers from the
 * Primitives lists. Update also picks a primitive by mouse ray or keyboard navigation, places the
 * message board and queues camera animations, while Draw renders the batches, the picked primitive
 * and labels.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using System.Threading;
using System.Runtime;

namespace _3D_FileExplorer
{
    public class DrawGraphicsTree : Microsoft.Xna.Framework.DrawableGameComponent
    {
        /// <summary>
        /// The latest layout. CreateNewTree replaces it on a worker thread, and Update reads its
        /// root, gTree[0], for keyboard navigation.
        /// </summary>
        public static CreateGraphicsTree cgt = null;
        /// <summary>
        /// Only CopyCyltree changes it, on the game thread; picking, labels and keyboard lookup
        /// read it.
        /// </summary>
        static List<Primitives> cylTree = new List<Primitives>();   //current tree - must be synchronized
        static List<Primitives> tempCylTree = new List<Primitives>();   //building tree
        /// <summary>
        /// Guards tempCylTree while a worker clears and refills it and Update reads tempCylTree[0]
        /// for the camera animations.
        /// </summary>
        static object objectLock = new object();
        VertexPositionColorTexture[] rayline = new VertexPositionColorTexture[2];
        Picking pick;
        static bool cylTreeReady = false;   //enables copying tempCylTree to cylTree in Update
        /// <summary>
        /// True from the start of a rebuild thread until Update has copied its result. While it is
        /// true, no new rebuild starts and mouse picking, keyboard navigation and labels are
        /// skipped.
        /// </summary>
        static bool threadIsRunning = false;
        public static bool enableCameraAnimation = false;   //camera dolly effect
        
        static KeyboardControl kControl;

        /// <summary>
        /// Set in LoadBigBuffer from the Primitives lists and used by Draw, with three indices per
        /// triangle.
        /// </summary>
        static int cylinderPrimitiveCount, cylinderVertexCount;
        static VertexBuffer cylinderVertexBuffer;
        static IndexBuffer cylinderIndexBuffer;

        static int cubePrimitiveCount, cubeVertexCount;
        static VertexBuffer cubeVertexBuffer;
        static IndexBuffer cubeIndexBuffer;
        
        /// <summary>
        /// Spaces out mouse picking: a value of 0 runs a pick, 1 to 9 count up, and 10 wraps back
        /// to 0, so one pick happens every 11 updates.
        /// </summary>
        int pickupdated = 0;

        public static FileSystemDataProvider dp = new FileSystemDataProvider();

        /// <summary>
        /// The highlighted node, or null when the mouse ray hits nothing. CreateNewThread reads it
        /// to decide what to rebuild.
        /// </summary>
        public static Primitives pickedPrimitive = null;
        
        SpriteFont font;
        Texture2D texture;

        /// <summary>
        /// When true, keyboard navigation and the 3D message board are skipped, and CopyCyltree
        /// leaves the camera locked.
        /// </summary>
        static bool leafsVisible = false; //czy lisc jest wyswietlony
        float alpha = 1.0f;

        BoundingFrustum boundingFrustum;
        BasicEffect effect;
        DrawTextLabels TextLabels;
        public static Color color = Color.Black;

        static DrawLeafs leafs;

        /// <summary>
        /// Set by CopyCyltree so that the first keyboard update after a new tree selects a default
        /// primitive once.
        /// </summary>
        static bool runOnce = true;
        /// <summary>
        /// Starts true, so the first Update queues the non-dolly camera animation toward the first
        /// tree; the level-up overload sets it again.
        /// </summary>
        static bool levelUpSetCamera = true;

        /// <summary>
        /// Carries the path from the worker thread to the game thread, where CopyCyltree writes it
        /// into the path text box.
        /// </summary>
        static string pathTextBoxText = "";
        
        public DrawGraphicsTree(Game game)
            : base(game)
        {
        }

        public override void Initialize()
        {
            effect = Fe.effect;
            // Starts from the camera's current matrices, is refreshed in every Update and is
            // passed to the label drawing.
            boundingFrustum = new BoundingFrustum(Fe.camera.view * Fe.camera.projection);
            pick = new Picking();

            base.Initialize();
        }

        protected override void LoadContent()
        {
            effect.VertexColorEnabled = true;

            GraphicsDevice.VertexDeclaration = new VertexDeclaration(GraphicsDevice, VertexPositionColorTexture.VertexElements);
            
            // The first layout is built synchronously on the game thread, with identity matrices
            // and the configured branch level.
            cgt = new CreateGraphicsTree(Fe.par.defaultPath, Matrix.Identity, Matrix.Identity, Fe.par.defaultBranchLevel);

            // Must exist before CopyCyltree runs, because CopyCyltree calls ResetCounter on it.
            kControl = new KeyboardControl();

            //create drawable tree and place it in temporary tree buffer
            GoTree(cgt.gTree, Matrix.Identity, "", Matrix.Identity);
            //copy data into current tree buffer
            cylTreeReady = true;
            // Copies right away instead of waiting for Update. CopyCyltree also sets cylTreeReady
            // back to false, so Update won't copy the same tree again.
            CopyCyltree();

            //enable camera dolly effect
            enableCameraAnimation = true;

            // Uploads whatever the static Primitives vertex and index lists hold at this point.
            LoadBigBuffer(GraphicsDevice);
  
            texture = Fe.content.Load<Texture2D>("Textures/textura");
            
            font = Fe.content.Load<SpriteFont>("Fonts/Arial");
            TextLabels = new DrawTextLabels(GraphicsDevice, font, Fe.content);


            base.LoadContent();
        }

        /// <summary>
        /// Total game time, in milliseconds, of the last keyboard navigation step.
        /// </summary>
        double previousGameTime = 0;
            
        public override void Update(GameTime gameTime)
        {
            //ray for picking
            rayline[0] = new VertexPositionColorTexture(Cursor.cursorRay.Position, Color.Green, new Vector2(0, 0));
            rayline[1] = new VertexPositionColorTexture(Cursor.cursorRay.Direction, Color.Green, new Vector2(0, 0));

            // A click starts a rebuild only in mouse mode and only when something is picked. The
            // flag is cleared just below in every case, so a click that starts nothing is dropped
            // rather than kept for a later frame.
            if (Fe.leftButtonClick == true && pickedPrimitive != null)
                if (Fe.par.keyBoardControl == false)
                {
                    Fe.leftButtonClick = false;
                    //create new thread to not stop graphics while creating new tree
                    CreateNewThread(GraphicsDevice);
                }

            Fe.leftButtonClick = false;

            //if tree has been redesigned copy new data into current buffer
            if (cylTreeReady == true)
            {
                // Game-thread half of the hand-off: copy the worker's list, rebuild the GPU
                // buffers from the refilled Primitives lists, then clear threadIsRunning so the
                // next rebuild can start.
                CopyCyltree();
                LoadBigBuffer(GraphicsDevice);
                if (Fe.par.keyBoardControl == true)
                    kControl.ResetCounter(0);
                
                threadIsRunning = false;
            }

            //update picking when no data (currently used) is being calculated in the backgroun
            if (threadIsRunning == false)
                if (Fe.par.keyBoardControl == false)
                {
                    if (pickupdated == 0)
                    {
                        //detect picked object with mouse picking
                        pickedPrimitive = pick.UpdatePicking(cylTree, Cursor.cursorRay);
                        if (pickedPrimitive != null)
                            pickedPrimitive.ChangeColor(Color.Yellow);

                        pickupdated++;
                    }
                    else if (pickupdated == 10)
                        pickupdated = 0;
                    else pickupdated++;

                }
                else
                {   //keyboard control update
                    if (leafsVisible == false)
                    {
                        if (runOnce == true)
                        {
                            // On a fresh tree, index 1 in GoTree's depth-first order is the first
                            // entry's first child. If the tree holds only one primitive, [1]
                            // throws and the root at [0] is used instead.
                            runOnce = false;
                            try
                            {
                                pickedPrimitive = cylTree[1];
                            }
                            catch (Exception)
                            {
                                pickedPrimitive = cylTree[0];
                            }
                            pickedPrimitive.ChangeColor(Color.Yellow);
                        }

                        // Keyboard steps are limited to one every 150 ms: after a step at 1000 ms,
                        // the next one can happen only once total time passes 1150 ms.
                        if (gameTime.TotalGameTime.TotalMilliseconds - previousGameTime > 150)
                        {
                            previousGameTime = gameTime.TotalGameTime.TotalMilliseconds;

                            //detect current cylinder
                            if (cgt.gTree[0].Branch.Count > 0)
                            {
                                try
                                {
                                    // The returned id is looked up in cylTree. If no primitive
                                    // matches it, the previous pick stays highlighted, and any
                                    // exception falls back to cylTree[1].
                                    long id = kControl.Update(cgt.gTree[0]);
                                    //picked primitive is not current primitive
                                    if (pickedPrimitive.id != id)
                                    {
                                        //find object with such id

                                        foreach (Primitives item in cylTree)
                                        {
                                            if (id == item.id)
                                            {
                                                pickedPrimitive = item;
                                                pickedPrimitive.ChangeColor(Color.Yellow);
                                                break;
                                            }
                                        }
                                    }
                                }
                                catch (Exception e)
                                {
                                    pickedPrimitive = cylTree[1];
                                }
                            }
                            else
                                kControl.LastBranch();
                        }
                        //show message board in 3d space
                        if (pickedPrimitive is Cylinder)
                        {
                            Interface.SetMessageBoardPosition3D(pickedPrimitive.vertices[0].Position, Fe.camera, GraphicsDevice);
                            Interface.messageBoard = dp.GetNoDotsShortName(pickedPrimitive.name);
                        }
                        else
                            if (leafsVisible == false)
                            {
                                Interface.SetMessageBoardPosition3D(pickedPrimitive.vertices[0].Position, Fe.camera, GraphicsDevice);
                                Interface.messageBoard = pickedPrimitive.type;
                            }
                    }
                }

            // Refreshed every frame so that the labels drawn this frame cull against the current
            // camera.
            boundingFrustum.Matrix = Fe.camera.view * Fe.camera.projection;

            //show mouse label
            if (Fe.par.keyBoardControl == false)
                DrawMouseLabel();

            // Locked because a worker may be clearing or refilling tempCylTree. Its first entry is
            // the new root, whose center, bounding sphere radius and up vector aim the camera
            // animation.
            lock (objectLock)
            {
                //enable camera animation
                if (Fe.par.enableCameraDollyIn == true)
                    if (enableCameraAnimation == true)
                    {
                        // Dolly animation, queued only when a new tree asked for it and the
                        // setting allows it. It passes true here, while the level-up animation
                        // below passes false.
                        CameraAnimation ca = new CameraAnimation(Fe.camera, tempCylTree[0].center,
                         tempCylTree[0].boundingSphere.Radius, tempCylTree[0].rotation.Up, Game, true);
                        Game.Components.Add(ca);
                        enableCameraAnimation = false;
                    }
                //enable camera animation while pressing "levelUp" button
                if (levelUpSetCamera == true)
                {
                    CameraAnimation ca = new CameraAnimation(Fe.camera, tempCylTree[0].center,
                         tempCylTree[0].boundingSphere.Radius, tempCylTree[0].rotation.Up, Game, false);
                    Game.Components.Add(ca);
                    levelUpSetCamera = false;
                }
            }


            //set progress bar value according to files filtered out
            Fe.form.ProgressBar.Value = DrawLeafs.progressBarValue;
                        
            base.Update(gameTime);
        }


        /// <summary>
        /// One Begin/End pair on the effect covers both batches and the picked primitive, which
        /// draws with the same effect between them.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            effect.World = Matrix.Identity;
            effect.View = Fe.camera.view;
            effect.Projection = Fe.camera.projection;
            effect.VertexColorEnabled = true;
            effect.TextureEnabled = true;
            effect.Texture = texture;
            effect.Begin();
            
            // Cylinders get the configured diffuse color; cubes are drawn with white diffuse,
            // which leaves their vertex colors unscaled.
            effect.DiffuseColor = Fe.par.diffuseColor.ToVector3();

            //draw cylinders
            foreach (EffectPass pass in effect.CurrentTechnique.Passes)
            {
                pass.Begin();

                GraphicsDevice.Indices = cylinderIndexBuffer;
                GraphicsDevice.Vertices[0].SetSource(cylinderVertexBuffer, 0, VertexPositionColorTexture.SizeInBytes);
                // One indexed draw for all cylinders: vertices 0 to cylinderVertexCount - 1, and
                // cylinderPrimitiveCount triangles starting at index 0.
                GraphicsDevice.DrawIndexedPrimitives(PrimitiveType.TriangleList,
                    0,
                    0,
                    cylinderVertexCount,
                    0,
                    cylinderPrimitiveCount);
                pass.End();
            }

            effect.DiffuseColor = Color.White.ToVector3();

            //draw cubes
            if (Primitives.bigCubeVertices.Count > 0)
                foreach (EffectPass pass in effect.CurrentTechnique.Passes)
                {
                    pass.Begin();

                    GraphicsDevice.Indices = cubeIndexBuffer;
                    GraphicsDevice.Vertices[0].SetSource(cubeVertexBuffer, 0, VertexPositionColorTexture.SizeInBytes);
                    GraphicsDevice.DrawIndexedPrimitives(PrimitiveType.TriangleList,
                        0,
                        0,
                        cubeVertexCount,
                        0,
                        cubePrimitiveCount);
                    pass.End();
                }

            //draw picked primitive
            if(pickedPrimitive != null)
                pickedPrimitive.Draw(effect, Fe.camera, GraphicsDevice);

            effect.End();

            //draw labels
            if(Fe.par.keyBoardControl == false && threadIsRunning == false)
                TextLabels.Draw(Fe.camera, cylTree, boundingFrustum);


            base.Draw(gameTime);
        }

        /// <summary>
        /// Places the label 13 px right of and 10 px below the pointer, so a pointer at (100, 200)
        /// puts it at (113, 210). With nothing picked, the board text is cleared.
        /// </summary>
        private void DrawMouseLabel()
        {
            Vector2 labelPosition;
            labelPosition.X = Mouse.GetState().X + 13;
            labelPosition.Y = Mouse.GetState().Y + 10;
            if (pickedPrimitive != null)
            {
                if (pickedPrimitive is Cylinder)
                {
                    Interface.messageBoard = dp.GetNoDotsShortName(pickedPrimitive.name);
                    Interface.SetMessageBoardPosition2D(labelPosition);

                }
                else
                {
                    Interface.messageBoard = pickedPrimitive.type;
                    Interface.SetMessageBoardPosition2D(labelPosition);
                }

            }
            else
                Interface.messageBoard = "";
        }

        //recursive function to create tree
        private static void GoTree(List<GraphicalNode> tree, Matrix ancestorsRotation, string ancestorsName, Matrix ancestorsTranslation)
        {
            // Depth-first: each node is appended before its descendants, so a parent always comes
            // before its subtree in tempCylTree. Children receive the parent's rotation, name and
            // translation; at the top level these are identity and an empty name.
            foreach (GraphicalNode n in tree)
            {
                // A directory becomes a Cylinder shaded 180/Weight per channel, so Weight 1 gives
                // 180 and Weight 2 gives 90. Any other node becomes a gray Cube that stores its
                // parent's rotation, name and translation, which the cube branch of
                // CreateNewThread uses to rebuild that parent.
                if (n.Dir == true)
                {
                    //cylinder
                    tempCylTree.Add(new Cylinder(n.translation, n.rotation,
                        new Color((byte)(180f / n.Weight), (byte)(180f / n.Weight), (byte)(180f / n.Weight)),
                        n.Name, n.ShortName, n.Type, n.id, n.Weight, n.FilesCount, n.Height, n.Radius, Fe.par.cylinderFaces, Vector3.Zero, n.Branchlevel));
                }
                else
                {
                    //leaf
                    tempCylTree.Add(new Cube(n.translation,
                        ancestorsRotation, //ancestors rotation
                        Color.Gray,
                        n.Name, n.ShortName, n.Type, n.id, n.Weight, n.cubeSide, ancestorsName, ancestorsTranslation));
                }

                if (n.Branch != null)
                    GoTree(n.Branch, n.rotation, n.Name, n.translation);
            }
        }

        /// <summary>
        /// Disposes the previous buffers and builds new ones sized to the current Primitives lists,
        /// with 32-bit int indices; the triangle count is indices / 3, so 360 indices give 120
        /// triangles. Cube buffers are rebuilt only when cube vertices exist, and otherwise the old
        /// ones stay.
        /// </summary>
        static void LoadBigBuffer(GraphicsDevice Device)
        {
            //cylinders buffers
            if (cylinderVertexBuffer != null) { cylinderVertexBuffer.Dispose(); cylinderIndexBuffer.Dispose(); }
            cylinderVertexBuffer = new VertexBuffer(Device,
                typeof(VertexPositionColorTexture), Primitives.bigCylinderVertices.Count, BufferUsage.WriteOnly);
            cylinderIndexBuffer = new IndexBuffer(Device, typeof(int), Primitives.bigCylinderIndices.Count, BufferUsage.None);
            cylinderVertexBuffer.SetData(Primitives.bigCylinderVertices.ToArray(), 0, Primitives.bigCylinderVertices.Count);
            cylinderIndexBuffer.SetData(Primitives.bigCylinderIndices.ToArray());

            cylinderPrimitiveCount = Primitives.bigCylinderIndices.Count / 3;
            cylinderVertexCount = Primitives.bigCylinderVertices.Count;

            //cubes buffers
            if (Primitives.bigCubeVertices.Count > 0)
            {
                if (cubeVertexBuffer != null) { cubeVertexBuffer.Dispose(); cubeIndexBuffer.Dispose(); }
                cubeVertexBuffer = new VertexBuffer(Device,
                    typeof(VertexPositionColorTexture), Primitives.bigCubeVertices.Count, BufferUsage.WriteOnly);
                cubeIndexBuffer = new IndexBuffer(Device, typeof(int), Primitives.bigCubeIndices.Count, BufferUsage.None);
                cubeVertexBuffer.SetData(Primitives.bigCubeVertices.ToArray(), 0, Primitives.bigCubeVertices.Count);
                cubeIndexBuffer.SetData(Primitives.bigCubeIndices.ToArray());

                cubePrimitiveCount = Primitives.bigCubeIndices.Count / 3;
                cubeVertexCount = Primitives.bigCubeVertices.Count;
            }
        }

        //create tree in a new thread
        public static void CreateNewThread(GraphicsDevice GraphicsDevice)
        {
            // Does nothing while a rebuild is running. A picked Cylinder becomes the new root and
            // keeps its rotation and translation. A picked Cube rebuilds its parent directory at
            // level 1 and also opens a DrawLeafs view for the cube, locks the camera and clears
            // the message board.
            if (threadIsRunning == false)
            {
                if (pickedPrimitive is Cylinder)
                {
                    Thread t = new Thread(new ThreadStart(() => CreateNewTree(pickedPrimitive.name, 
                        pickedPrimitive.rotation, pickedPrimitive.translation, Fe.par.defaultBranchLevel, true)));
                    // Set before Start, so a second call in the same frame sees the rebuild as
                    // running.
                    threadIsRunning = true;
                    t.Name = "new_cilinder";
                    t.Start();

                    leafsVisible = false; 

                    Console.WriteLine(t.ThreadState);
                }
                else
                    if (pickedPrimitive is Cube)
                    {
                        Thread t = new Thread(new ThreadStart(() => CreateNewTree(((Cube)pickedPrimitive).ancestorsName,
                            ((Cube)pickedPrimitive).ancestorsRotation,
                            ((Cube)pickedPrimitive).ancestorsTranslation, 1, false)));
                        threadIsRunning = true;
                        t.Name = "new_cilinder";
                        t.Start();
                        Console.WriteLine(t.ThreadState);

                        //enable leafs
                        try
                        {
                            // Disposes any earlier leaf view; the empty catch also covers the
                            // first time, when leafs is still null.
                            leafs.Dispose();
                        }
                        catch (Exception e)
                        {
                            
                        }
                        // cylTree[0] is the root of the tree that is being replaced.
                        leafs = new DrawLeafs(pickedPrimitive, cylTree[0].name, Program.game);
                        leafsVisible = true; //wyswietlaj lisca

                        Interface.messageBoard = ""; //wyczysc opis kostki 
                        Fe.camera.EnableCameraMovement(false);
                        Program.game.Components.Add(leafs);
                    }
            }
        }

        //creates tree from the current root of file system three, sets path to path of the root
        public static void CreateNewThread(GraphicsDevice GraphicsDevice,
        int second)
        {
            //get path to ancestors path
            string name;
            // Looks up the parent path of the current root. If GetAncestorsPath throws, the root's
            // own path is rebuilt instead.
            try
            {
                name = dp.GetAncestorsPath(cylTree[0].name);
            }
            catch(Exception e)
            {
                 name = cylTree[0].name;
            }

            if (threadIsRunning == false)
            {
                Thread t = new Thread(new ThreadStart(() =>  CreateNewTree(name,
                    Matrix.Identity, 
                    Matrix.Identity, Fe.par.defaultBranchLevel,true)));
                threadIsRunning = true;
                t.Start();

                leafsVisible = false; 

                Console.WriteLine(t.ThreadState);

                // Makes the next Update queue the non-dolly camera animation toward the new root.
                levelUpSetCamera = true;
            }
        }

        //creates tree from a given path
        public static void CreateNewThread(GraphicsDevice GraphicsDevice, 
            string path, int level, bool animateCamera)
        {
            // Rebuilds from any path at identity orientation; the caller chooses the depth and
            // whether the dolly animation follows.
            if (threadIsRunning == false)
            {
                Thread t = new Thread(new ThreadStart(() => CreateNewTree(path, Matrix.Identity,
                    Matrix.Identity, level,animateCamera)));
                threadIsRunning = true;
                t.Start();

                leafsVisible = false;

                Console.WriteLine(t.ThreadState);
            }
        }

        /// <summary>
        /// Runs on a worker thread, so it writes to the form's status label and to the static lists
        /// while the game thread keeps drawing the previous buffers.
        /// </summary>
        static void CreateNewTree(string path, Matrix rotation, Matrix translation, int level, bool animateCamera)
        {
            //synchonize path
            pathTextBoxText = path;

            //change status label
            Fe.form.StatusLabel.Text = "Loading data...";



            // The shared batch lists are emptied so the new primitives are added to empty lists;
            // the two counters are set back to -1.
            Primitives.bigCylinderIndices.Clear();
            Primitives.bigCylinderVertices.Clear();
            Primitives.cylinderPrimitivesCount = -1;

            Primitives.bigCubeIndices.Clear();
            Primitives.bigCubeVertices.Clear();
            Primitives.cubePrimitivesCount = -1;

            //create 3D representaion of given path
            //agjust matrices according to  up vector of cylinder - get the same rotation and translation for all childs
            if (rotation.Up.X == -1)
            {
                cgt = new CreateGraphicsTree(path, Matrix.CreateRotationZ(-MathHelper.PiOver2)
                    * Matrix.CreateRotationX(MathHelper.PiOver2) * rotation, translation, level);
            }
            if (rotation.Up.X == 1)
            {
                cgt = new CreateGraphicsTree(path, Matrix.CreateRotationZ(MathHelper.PiOver2)
                    * Matrix.CreateRotationX(MathHelper.PiOver2) * rotation, translation, level);
            }
            if (rotation.Up.Y == -1)
            {
                cgt = new CreateGraphicsTree(path, Matrix.CreateRotationZ(MathHelper.PiOver2)
                    * Matrix.CreateRotationX(MathHelper.PiOver2) * rotation, translation, level);
            }
            if (rotation.Up.Y == 1)
            {
                cgt = new CreateGraphicsTree(path, Matrix.CreateRotationZ(-MathHelper.PiOver2)
                    * Matrix.CreateRotationX(MathHelper.PiOver2) * rotation, translation, level);
            }
            if (rotation.Up.Z == -1)
            {
                cgt = new CreateGraphicsTree(path, Matrix.CreateRotationX(MathHelper.PiOver2)
                    * rotation, translation, level);
            }
            if (rotation.Up.Z == 1)
            {
                cgt = new CreateGraphicsTree(path, Matrix.CreateRotationZ(MathHelper.Pi)
                    * Matrix.CreateRotationX(MathHelper.PiOver2) * rotation, translation, level);
            }

            // GoTree appends to tempCylTree, so the list is cleared and refilled under the lock
            // Update holds while reading tempCylTree[0]. cylTreeReady is set only after the list
            // is complete.
            lock (objectLock)
            {
                tempCylTree.Clear();
                //create drawable tree and place it in temporary tree buffer
                GoTree(cgt.gTree, Matrix.Identity, "",Matrix.Identity);
            }
            //copy data into current tree buffer
            cylTreeReady = true; 

            //camera dolly effect
            if (animateCamera == true)
                enableCameraAnimation = true;
            
            Fe.form.StatusLabel.Text = "";  
        }

        /// <summary>
        /// Runs on the game thread. Replaces cylTree's contents with the same primitive objects as
        /// tempCylTree (List.AddRange copies references), resets keyboard navigation and shows the
        /// worker's path in the text box.
        /// </summary>
        static void CopyCyltree()
        {
            runOnce = true;
            Fe.form.PathTextBox.Text = pathTextBoxText;
            cylTree.Clear();
            kControl.ResetCounter(0);
            cylTree.AddRange(tempCylTree);

            //camera dolly effect
            if (pickedPrimitive is Cylinder)
                enableCameraAnimation = true;

            //enable camera movement
            if (leafsVisible == false)
                try
                {

                    // Outside the leaf view, the camera is unlocked first. If leafs is null,
                    // Dispose then throws after the camera is already enabled, and the empty catch
                    // absorbs it.
                    Fe.camera.EnableCameraMovement(true);
                    leafs.Dispose();
                }
                catch (Exception e)
                { }

            // Cleared last; in Update, threadIsRunning is cleared after this returns.
            cylTreeReady = false;
        }
    }
}
