/*
 * Tracks the mouse in screen pixels on every update and turns that point into a world-space
 * picking ray, stored in the static cursorRay so other components, such as the tree renderer's
 * picking, can read it without a reference to this component. The ray is rebuilt only while the
 * game window is active, so an inactive window keeps the last ray. Draw and LoadContent only call
 * the base class, so this component draws nothing itself.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Storage;

namespace _3D_FileExplorer
{
    public class Cursor : DrawableGameComponent
    {
        const float CursorSpeed = 250; //piksele na sekunde
        private ContentManager content;
        private SpriteBatch spriteBatch; //nie to samo co Rendering spriteBatch !
        private Texture2D cursorTexture;
        private Vector2 textureCenter; //punkt srodkowy textury
        private Vector2 position; //obecna pozycja kursora
        /// <summary>
        /// Static and shared by every Cursor; readers get the ray from the latest active update, or
        /// a default Ray before the first one.
        /// </summary>
        public static Ray cursorRay;

        public Vector2 Position
        {
            get { return position; }
        }

        public Cursor(Microsoft.Xna.Framework.Game game, ContentManager content)
            : base(game)
        {
            this.content = content;
        }


        protected override void LoadContent()
        {
            base.LoadContent();
        }

        public override void Draw(GameTime gameTime)
        {
            base.Draw(gameTime);
        }

        public override void Update(GameTime gameTime)
        {
            if (gameTime == null)
                throw new ArgumentNullException("gameTime");
            // Position follows the mouse even when the window is inactive, so it can be newer than
            // cursorRay.
            position.X = Mouse.GetState().X;
            position.Y = Mouse.GetState().Y;
            if (Game.IsActive)
            {
                cursorRay = CalculateCursorRay(Fe.camera.projection, Fe.camera.view, GraphicsDevice);
            }
            base.Update(gameTime);
        }



        /// <summary>
        /// Uses the Position property, not a parameter: the cursor pixel is unprojected at depth 0
        /// (near clip plane) and depth 1 (far clip plane) with an identity world matrix, so both
        /// points are in world space, and the normalized difference is the ray direction from the
        /// near point.
        /// </summary>
        public Ray CalculateCursorRay(Matrix projectionMatrix, Matrix viewMatrix, GraphicsDevice Device)
        {
            Vector3 nearsource = new Vector3(Position, 0f);
            Vector3 farsource = new Vector3(Position, 1f);

            Vector3 nearPoint = Device.Viewport.Unproject(nearsource, projectionMatrix, viewMatrix, Matrix.Identity);

            Vector3 farPoint = Device.Viewport.Unproject(farsource, projectionMatrix, viewMatrix, Matrix.Identity);


            // Create a ray from the near clip plane to the far clip plane.
            Vector3 direction = farPoint - nearPoint;
            direction.Normalize();
            return new Ray(nearPoint, direction);
        }

    }
}
