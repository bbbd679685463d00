/*
 * Hosts the XNA game inside a Windows Forms window. The constructor points the graphics device and
 * the mouse at the canvas control, keeps XNA's own window hidden, and turns menu and canvas events
 * into static flags. Initialize builds the camera and the shared BasicEffect, then adds the
 * camera, cursor, tree and interface components. Each frame, Draw clears to the tree's colour
 * before the components draw. The static fields are state that other classes, such as MainForm,
 * read through Fe.
 */
using System;
using System.Windows.Forms;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace _3D_FileExplorer
{
    // The game: draws the 3D view into the canvas of MainForm.
    public class Fe : Microsoft.Xna.Framework.Game
    {
        /// <summary>
        /// This is a static initializer, so the parameters are read before the first Fe is
        /// constructed.
        /// </summary>
        public static Parameters par = Parameters.DeserializeFromXML();
        public static GraphicsDeviceManager graphics;
        public static ContentManager content;
        public static Camera camera;
        public static BasicEffect effect;
        public static TextureDictionary td = new TextureDictionary();
        public static MainForm form;
        public static Control canvas;
        public static bool menuIsActive = false;
        public static bool leftButtonClick = false;
        public static bool doubleClick = false;
        public static int mouseWheelState = 0;

        public Fe(MainForm form, Control canvas, MenuStrip menuStrip)
        {
            Fe.form = form;
            Fe.canvas = canvas;

            // draw into the canvas, not into XNA's own window
            graphics = new GraphicsDeviceManager(this);
            // The handler swaps in the canvas handle before the device is created, so the device
            // presents into the canvas.
            graphics.PreparingDeviceSettings += (sender, e) =>
                e.GraphicsDeviceInformation.PresentationParameters.DeviceWindowHandle = canvas.Handle;
            Mouse.WindowHandle = canvas.Handle;
            Control gameWindow = Control.FromHandle(Window.Handle);
            gameWindow.VisibleChanged += (sender, e) =>
            {
                // Whenever something makes XNA's window visible, BeginInvoke hides it again once
                // the current show has finished.
                if (gameWindow.Visible)
                    gameWindow.BeginInvoke((Action)gameWindow.Hide);
            };

            Content.RootDirectory = "Content";
            content = Content;

            menuStrip.MenuActivate += (sender, e) => menuIsActive = true;
            menuStrip.MenuDeactivate += (sender, e) => menuIsActive = false;
            canvas.MouseClick += (sender, e) => { if (e.Button == MouseButtons.Left) leftButtonClick = true; };
            canvas.MouseDoubleClick += (sender, e) => doubleClick = true;
            // Sums the wheel's Delta. With the usual 120 per notch, two notches forward give 240.
            canvas.MouseWheel += (sender, e) => mouseWheelState += e.Delta;
        }

        protected override void Initialize()
        {
            camera = new Camera(this, new Vector3(0, 0, 50), Vector3.Zero, Vector3.Up);
            effect = new BasicEffect(GraphicsDevice, null);

            Components.Add(camera);
            Components.Add(new Cursor(this, Content));
            Components.Add(new DrawGraphicsTree(this));
            Components.Add(new Interface(this, Content, camera));

            // base.Initialize initializes the components added above, so they must already be in
            // Components before this call.
            base.Initialize();
        }

        protected override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(DrawGraphicsTree.color);
            base.Draw(gameTime);
        }
    }
}
