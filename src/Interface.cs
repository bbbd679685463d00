/*
 * Draws a 2D overlay each frame: a tinted message bar holding a static string that any code can
 * set, an up-level button pinned to the window's right edge, and a path text box background.
 * Update tests a 1x1 mouse rectangle against the button. Hovering switches the button's texture
 * frame, and a left press calls DrawGraphicsTree.CreateNewThread once per press. Static setters
 * place the message bar either at a screen point or at a 3D point projected through the camera.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;

namespace _3D_FileExplorer
{
    public class Interface : DrawableGameComponent
    {
        static public String messageBoard = "";
        static public Vector2 messageBoardPosition = new Vector2(20f, 30f);
        SpriteFont font;
        public SpriteBatch spriteBatch;
        Texture2D levelUP;
        Texture2D textBoxBasis;
        Texture2D pathText;
        ContentManager content;
        Rectangle levelUP_pos;
        Rectangle textBoxBasis_pos;
        Rectangle pathText_pos;
        Rectangle levelUP_text;
        Rectangle mousePosition;
        GraphicsDevice graphicsDevice;
        Texture2D textBack;

        Camera camera;
        CameraAnimation cameraAnimation;
        /// <summary>
        /// Keeps a held button from firing every frame. It is re-armed only when a release is seen
        /// while the mouse is over the button, so releasing elsewhere leaves it disarmed until the
        /// next release over the button.
        /// </summary>
        bool clickEnable = true;

        public Interface(Game game, ContentManager content, Camera camera)
            : base(game)
        {
            this.content = content;
            this.camera = camera;
        }
        public override void Initialize()
        {
            base.Initialize();
        }
        protected override void LoadContent()
        {
            graphicsDevice = GraphicsDevice;
            textBack=content.Load<Texture2D>("Textures\\textback");
            font = content.Load<SpriteFont>("Fonts/Arial");
            levelUP = content.Load<Texture2D>("Textures/2D_Interface/levelup");
            textBoxBasis = content.Load<Texture2D>("Textures/2D_Interface/textBoxBasis");
            pathText = content.Load<Texture2D>("Textures/2D_Interface/pathText");
             
            spriteBatch = new SpriteBatch(GraphicsDevice);
            // The X position depends on the canvas width and is recomputed in every Update, so the
            // button stays 95 pixels in from the right edge when the window resizes.
            levelUP_pos.X = Fe.canvas.Width -95;
            levelUP_pos.Y = 20;
            textBoxBasis_pos.X = 21;
            textBoxBasis_pos.Y = 20;
            textBoxBasis_pos.Width = 700;
            textBoxBasis_pos.Height = 42;
            pathText_pos.X = 40;
            pathText_pos.Y = 32;
            pathText_pos.Width = 43;
            pathText_pos.Height = 18;

            levelUP_pos.Width = 74;
            levelUP_pos.Height = 42;
            // This is the source rectangle into the button texture: a 74x42 frame whose Y selects
            // the normal frame (0) or the hover frame (42).
            levelUP_text.Height = 42;
            levelUP_text.Width = 74;

            mousePosition.X = Mouse.GetState().X;
            mousePosition.Y = Mouse.GetState().Y;
            mousePosition.Height = 1;
            mousePosition.Width = 1;
            
            base.LoadContent();
        }
        public override void Update(GameTime gameTime)
        {
            levelUP_pos.X = Fe.canvas.Width - 95;

            mousePosition.X = Mouse.GetState().X;
            mousePosition.Y = Mouse.GetState().Y;
            mousePosition.Height = 1;
            mousePosition.Width = 1;
            // The mouse is read as a 1x1 rectangle so that Rectangle.Intersects can act as a
            // point-in-button test.
            if (levelUP_pos.Intersects(mousePosition))
            {
                levelUP_text.Y=42;
                if (Mouse.GetState().LeftButton == ButtonState.Pressed)
                {
                    if (clickEnable)
                    {
                        DrawGraphicsTree.CreateNewThread(GraphicsDevice, 0);
                        clickEnable = false;
                    }
                }
                if (Mouse.GetState().LeftButton == ButtonState.Released)
                {
                    clickEnable = true;
                }
            }
            else
            {
                levelUP_text.Y = 0;
            }
            base.Update(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
            spriteBatch.Begin();
            float size;

                // The scale starts at 1.5 and drops 0.05 per character, with a floor of 1. For
                // example, 4 characters give 1.3 and 10 or more give 1.0.
                if (1.5f - messageBoard.Length * 0.05f < 1f)
                {
                    size = 1f;
                }
                else
                {
                    size = 1.5f - messageBoard.Length * 0.05f;
                }
                if (messageBoard.Length > 0)
                {
                    // Only the bar uses size; the text is always drawn at 0.2 scale. For 4
                    // characters the bar's width scale is 4*0.0175*1.3 = 0.091 of the textback
                    // texture, with a fixed height scale of 0.18.
                    Vector2 barSize=new Vector2(messageBoard.Length*0.0175f*size,0.18f);
                    spriteBatch.Draw(textBack, messageBoardPosition, null, new Color(Color.YellowGreen,0.8f), 0, Vector2.Zero, barSize, SpriteEffects.None, 1f);
                    spriteBatch.DrawString(font, messageBoard, new Vector2(messageBoardPosition.X + 2, messageBoardPosition.Y + 1), Color.Black,0f,Vector2.Zero,0.2f,SpriteEffects.None,0);
                }


                // Begin() with no arguments draws sprites in call order, so these later sprites
                // cover the message bar wherever they overlap.
                spriteBatch.Draw(levelUP, levelUP_pos, levelUP_text, new Color(Color.White, 0.9f), 0f, Vector2.Zero, SpriteEffects.None, 1f);
                spriteBatch.Draw(textBoxBasis, textBoxBasis_pos, null, new Color(Color.White, 0.9f), 0f, Vector2.Zero, SpriteEffects.None, 1f);
                
                spriteBatch.Draw(pathText, pathText_pos, null, new Color(Color.White, 0.9f), 0f, Vector2.Zero, SpriteEffects.None, 1f);
                
            spriteBatch.End();

            base.Draw(gameTime);
        }

        public static void SetMessageBoardPosition3D(Vector3 point, Camera camera, GraphicsDevice graphicsDevice)
        {
            // Projects the world point to viewport pixels with an identity world matrix. The
            // projected depth is dropped, and the bar starts 10 pixels to the right of the point.
            Vector3 pos = graphicsDevice.Viewport.Project(point, camera.projection, camera.view, Matrix.Identity);
            messageBoardPosition.X = pos.X+10;
            messageBoardPosition.Y = pos.Y;
        }
        public static void SetMessageBoardPosition2D(Vector2 point)
        {
            messageBoardPosition.X = point.X;
            messageBoardPosition.Y = point.Y;
        }
    }
}
