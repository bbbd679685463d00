// Stand-in for XNA Framework 3.1 (3D File Explorer): the game loop, its components and the device manager.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Microsoft.Xna.Framework
{
    /// <summary>
    /// Only TotalGameTime is kept, and it grows by a sixtieth of a second each frame, whatever time
    /// has actually passed. XNA's GameTime also gives elapsed and real time.
    /// </summary>
    public class GameTime
    {
        public TimeSpan TotalGameTime { get; private set; }

        internal GameTime(TimeSpan total)
        {
            TotalGameTime = total;
        }
    }

    // XNA's own window; a program that draws elsewhere hides it.
    public class GameWindow
    {
        internal readonly Form form = new Form { ClientSize = new System.Drawing.Size(800, 600), ShowInTaskbar = false };

        public IntPtr Handle { get { return form.Handle; } }

        public Rectangle ClientBounds
        {
            get { return new Rectangle(form.Left, form.Top, form.ClientSize.Width, form.ClientSize.Height); }
        }
    }

    public class Game : IDisposable
    {
        static readonly TimeSpan frame = TimeSpan.FromTicks(TimeSpan.TicksPerSecond / 60);
        internal GraphicsDeviceManager graphicsDeviceManager;
        internal bool initialized;
        bool started, exiting;
        TimeSpan totalTime = TimeSpan.Zero;

        public GameComponentCollection Components { get; private set; }
        public ContentManager Content { get; set; }
        public GameWindow Window { get; private set; }

        public Game()
        {
            Components = new GameComponentCollection(this);
            Content = new ContentManager(null);
            Window = new GameWindow();
        }

        public GraphicsDevice GraphicsDevice
        {
            get { return graphicsDeviceManager == null ? null : graphicsDeviceManager.GraphicsDevice; }
        }

        // True while the window that the game draws into is the active one; where no window manager
        // activates windows (Xvfb), no window is active and a shown one counts as active.
        public bool IsActive
        {
            get
            {
                Control target = GraphicsDevice == null ? null : GraphicsDevice.target;
                Form form = target == null ? null : target.FindForm();
                return form != null && form.Visible && (Form.ActiveForm == form || Form.ActiveForm == null);
            }
        }

        /// <summary>
        /// Each pass runs one Update and one Draw, then sleeps out the rest of the frame. XNA's
        /// fixed-step loop instead runs extra Updates when frames run late.
        /// </summary>
        public void Run()
        {
            Stopwatch clock = Stopwatch.StartNew();
            while (!exiting)
            {
                TimeSpan next = clock.Elapsed + frame;
                RunOneFrame();
                TimeSpan wait = next - clock.Elapsed;
                if (wait > TimeSpan.Zero)
                    Thread.Sleep(wait);
            }
        }

        // One frame: the window's events, then Update and Draw; the game starts first where it has not.
        public void RunOneFrame()
        {
            if (!started)
            {
                started = true;
                Window.form.Show();
                if (graphicsDeviceManager != null)
                    graphicsDeviceManager.CreateDevice();
                Initialize();
            }
            Application.DoEvents();
            if (exiting)
                return;
            totalTime += frame;
            GameTime gameTime = new GameTime(totalTime);
            Update(gameTime);
            Draw(gameTime);
            if (GraphicsDevice != null)
                GraphicsDevice.Present();
        }

        public void Exit()
        {
            exiting = true;
        }

        /// <summary>
        /// XNA's Game.Initialize also calls the game's LoadContent; this stub Game has no
        /// LoadContent.
        /// </summary>
        protected virtual void Initialize()
        {
            foreach (GameComponent component in new List<GameComponent>(Components))
                component.Initialize();
            initialized = true;
        }

        protected virtual void Update(GameTime gameTime)
        {
            // Components update in the order they were added. Unlike XNA, there is no Enabled or
            // UpdateOrder here.
            foreach (GameComponent component in new List<GameComponent>(Components))
                component.Update(gameTime);
        }

        protected virtual void Draw(GameTime gameTime)
        {
            // Drawing also follows the order added, with no Visible or DrawOrder as XNA has.
            foreach (GameComponent component in new List<GameComponent>(Components))
            {
                DrawableGameComponent drawable = component as DrawableGameComponent;
                if (drawable != null)
                    drawable.Draw(gameTime);
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
            exiting = true;
            foreach (GameComponent component in new List<GameComponent>(Components))
                component.Dispose();
            Window.form.Dispose();
        }
    }

    public class GameComponentCollection : Collection<GameComponent>
    {
        readonly Game game;

        internal GameComponentCollection(Game game)
        {
            this.game = game;
        }

        // A component added to a running game is initialized at once.
        protected override void InsertItem(int index, GameComponent item)
        {
            base.InsertItem(index, item);
            if (game.initialized)
                item.Initialize();
        }
    }

    public class GameComponent : IDisposable
    {
        public Game Game { get; private set; }

        public GameComponent(Game game)
        {
            Game = game;
        }

        public virtual void Initialize()
        {
        }

        public virtual void Update(GameTime gameTime)
        {
        }

        public void Dispose()
        {
            Dispose(true);
        }

        // A disposed component leaves its game.
        protected virtual void Dispose(bool disposing)
        {
            if (disposing && Game != null)
                Game.Components.Remove(this);
        }
    }

    public class DrawableGameComponent : GameComponent
    {
        public DrawableGameComponent(Game game)
            : base(game)
        {
        }

        public GraphicsDevice GraphicsDevice
        {
            get { return Game.GraphicsDevice; }
        }

        public override void Initialize()
        {
            base.Initialize();
            LoadContent();
        }

        protected virtual void LoadContent()
        {
        }

        public virtual void Draw(GameTime gameTime)
        {
        }
    }

    public class GraphicsDeviceManager
    {
        readonly Game game;

        public GraphicsDevice GraphicsDevice { get; private set; }
        public event EventHandler<PreparingDeviceSettingsEventArgs> PreparingDeviceSettings;

        public GraphicsDeviceManager(Game game)
        {
            this.game = game;
            game.graphicsDeviceManager = this;
        }

        internal void CreateDevice()
        {
            GraphicsDeviceInformation information = new GraphicsDeviceInformation();
            information.PresentationParameters.DeviceWindowHandle = game.Window.Handle;
            if (PreparingDeviceSettings != null)
                PreparingDeviceSettings(this, new PreparingDeviceSettingsEventArgs(information));
            GraphicsDevice = new GraphicsDevice(information.PresentationParameters.DeviceWindowHandle);
        }
    }

    public class PreparingDeviceSettingsEventArgs : EventArgs
    {
        public GraphicsDeviceInformation GraphicsDeviceInformation { get; private set; }

        public PreparingDeviceSettingsEventArgs(GraphicsDeviceInformation information)
        {
            GraphicsDeviceInformation = information;
        }
    }

    public class GraphicsDeviceInformation
    {
        public PresentationParameters PresentationParameters { get; set; }

        public GraphicsDeviceInformation()
        {
            PresentationParameters = new PresentationParameters();
        }
    }
}

namespace Microsoft.Xna.Framework.Graphics
{
    public class PresentationParameters
    {
        public IntPtr DeviceWindowHandle { get; set; }
    }
}
