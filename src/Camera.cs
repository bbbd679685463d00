/*
 * A free-flying first-person camera that turns keyboard and mouse input into a view matrix each
 * frame. Update moves the position with W, A, S and D, then pitches and yaws the direction either
 * by holding the cursor near a window edge or by dragging with the middle button, and finally
 * rebuilds the view from position, direction and up. Input is read only while the canvas has
 * focus, no menu is open, runCamera is true and keyboard control is off. The view is rebuilt even
 * when input is off, so a SetCameraPosition call shows on the next Update.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Input;


namespace _3D_FileExplorer
{
    public class Camera : GameComponent
    {
        public Vector3 cameraPosition { get; set; }
        public Vector3 cameraDirection;
        public Vector3 cameraUp;

        /// <summary>
        /// Read once when the camera is built; each Update with a key held moves this many units,
        /// with no scaling by elapsed time.
        /// </summary>
        private float speed = Fe.par.cameraSpeed; // velocidad de movimiento de la cámara

        public bool runCamera = true;
       

        public Matrix view { get; set; }
        public Matrix projection { get; set; }
        MouseState prevMouseState;


        public Camera(Game game, Vector3 pos, Vector3 target, Vector3 up)
            : base(game)
        {
                // inicación

            cameraPosition = pos;
            // Direction is kept as a unit vector so that speed stays in units per frame; a target
            // equal to pos would leave it with NaN components.
            cameraDirection = target - pos;cameraDirection.Normalize();
            cameraUp = up;
           
            
            
            // 45 degree field of view, near plane 1 and far plane 100000; the aspect ratio is
            // taken from the canvas size only here, so a later canvas resize does not change it.
            projection = Matrix.CreatePerspectiveFieldOfView(MathHelper.PiOver4,
                    (float)Fe.canvas.Width / Fe.canvas.Height, 1f, 100000f);
        }

        /// <summary>
        /// Centering the cursor and storing that state gives the first middle-button drag a known
        /// starting point.
        /// </summary>
        public override void Initialize()
        {
            // centrar el cursor en medio de la ventana
            Mouse.SetPosition(
                    base.Game.Window.ClientBounds.Width / 2,
                        base.Game.Window.ClientBounds.Height / 2);
            // inicalizar la posición del ratón
            prevMouseState = Mouse.GetState();

            base.Initialize();
        }

        public override void Update(GameTime gameTime)// para actualizar la cámara
        {
            int verticalMouse = 0;
            int horizontalMouse = 0;

            if (Fe.canvas.Focused && !Fe.menuIsActive && runCamera && !Fe.par.keyBoardControl)
            {
                // Movimiento con el teclado:
                if (!Fe.par.keyBoardControl)
                {
                    if (Keyboard.GetState().IsKeyDown(Keys.W))
                        cameraPosition += cameraDirection * speed;
                    if (Keyboard.GetState().IsKeyDown(Keys.S))
                        cameraPosition -= cameraDirection * speed;
                    // With up (0,1,0) and direction (0,0,-1), Cross(up, direction) is (-1,0,0), so
                    // A strafes left and D strafes right.
                    if (Keyboard.GetState().IsKeyDown(Keys.A))
                        cameraPosition += Vector3.Cross(cameraUp, cameraDirection) * speed;
                    if (Keyboard.GetState().IsKeyDown(Keys.D))
                        cameraPosition -= Vector3.Cross(cameraUp, cameraDirection) * speed;
                }



                // Each edge zone reaches a little outside the canvas, so a cursor just past the
                // border still turns the camera; in the example above, Y = 5 gives -2 and pitches
                // the view up by 0.9 degrees.
                if (Mouse.GetState().MiddleButton != ButtonState.Pressed)
                {
                    // Girar al acercar el cursor a los bordes
                    // Norte 
                    if (Mouse.GetState().Y < 10 && Mouse.GetState().Y > -70) // vertical
                    {
                        verticalMouse = -2;
                    }
                    // Sur
                    else if (Mouse.GetState().Y - Fe.canvas.Height > -30
                        && Mouse.GetState().Y - Fe.canvas.Height < 40)
                    {
                        verticalMouse = 2;
                    }
                    else
                    {
                        verticalMouse = 0;
                    }
                    // Oeste
                    if (Mouse.GetState().X < 50 && Mouse.GetState().X > -30)// horizontal
                    {
                        horizontalMouse = -2;
                    }
                    //Este
                    else if (Mouse.GetState().X - Fe.canvas.Width > -50
                        && Mouse.GetState().X - Fe.canvas.Width < 30)
                    {
                        horizontalMouse = 2;
                    }
                    else
                    {
                        horizontalMouse = 0;
                    }


                }
                else
                {
                    // While the middle button is held, the turn follows the cursor's change since
                    // the last read instead; a 10 pixel move gives 10, which is 4.5 degrees of
                    // pitch or 3 degrees of yaw.
                    verticalMouse = Mouse.GetState().Y - prevMouseState.Y;
                    horizontalMouse = Mouse.GetState().X - prevMouseState.X;
                }


                // vertical movement
                cameraDirection = Vector3.Transform(cameraDirection, Matrix.CreateFromAxisAngle(Vector3.Normalize(Vector3.Cross(cameraUp, cameraDirection)),
                    MathHelper.ToRadians(0.45f) * verticalMouse));
                // Up is pitched together with direction about the same right axis, so the two stay
                // perpendicular; yaw then turns only direction around up, by -0.3 degrees per
                // step.
                cameraUp = Vector3.Transform(cameraUp, Matrix.CreateFromAxisAngle(Vector3.Normalize(Vector3.Cross(cameraUp, cameraDirection)),
                    MathHelper.ToRadians(0.45f) * verticalMouse));

                // horizontal movement
                cameraDirection = Vector3.Transform(cameraDirection, Matrix.CreateFromAxisAngle(cameraUp,
                    MathHelper.ToRadians(-0.3f) * horizontalMouse));


                // actualizar el ratón
                prevMouseState = Mouse.GetState();

            }
            CreateLookAt();

            base.Update(gameTime);
            
        }

        private void CreateLookAt()// para "crear" la visión de la cámara
        {
            view = Matrix.CreateLookAt(cameraPosition, cameraPosition + cameraDirection, cameraUp);
        }

        public void EnableCameraMovement(bool status)
        {
            runCamera = status;
        }

        public void SetCameraPosition(Vector3 pos, Vector3 target, Vector3 up)
        {
            cameraPosition = pos;
            cameraDirection = target - pos; cameraDirection.Normalize();
            cameraUp = up;
        }
    }
}
