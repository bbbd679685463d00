using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace _3D_FileExplorer.Tests
{
    // The program as Program.Main joins it (MainForm, Fe), on a thread of its own, driven frame by frame.
    public class GameFixture : IDisposable
    {
        /// <summary>
        /// Made before the constructor body runs, so defaultPath can point at it before Fe is
        /// built.
        /// </summary>
        public readonly string Root = Folders.Make();
        public MainForm Form;
        public Fe Game;
        public CreateGraphicsTree Started;   // the tree and the camera once the game has started
        public Microsoft.Xna.Framework.Vector3 StartCamera;
        readonly BlockingCollection<Action> work = new BlockingCollection<Action>();

        public GameFixture()
        {
            // Must be set before Fe is constructed, because the start tree is taken from this
            // path.
            Fe.par.defaultPath = Root;
            // The form and the game live on this one thread, and every later access is queued to
            // it through Ui.
            Thread thread = new Thread(() =>
            {
                Form = new MainForm();
                Program.game = Game = new Fe(Form, Form.GetCanvas(), Form.MenuStrip);
                Form.Show();
                Form.TopMost = true;
                // Runs queued actions until CompleteAdding in Dispose ends the enumeration and the
                // thread exits.
                foreach (Action action in work.GetConsumingEnumerable())
                    action();
            });
            // Windows Forms expects its UI thread in a single-threaded apartment.
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            // Waits for the start tree and for the fly-in to end, so StartCamera is the position
            // after the flight.
            WaitFor(() => DrawGraphicsTree.cgt != null && !Game.Components.OfType<CameraAnimation>().Any());
            Started = DrawGraphicsTree.cgt;
            StartCamera = Fe.camera.cameraPosition;
        }

        public void Ui(Action action)
        {
            Exception error = null;
            using (ManualResetEventSlim done = new ManualResetEventSlim())
            {
                // The exception is caught on the game's thread, so that thread keeps consuming
                // work, and done is always set, so Wait cannot hang.
                work.Add(() => { try { action(); } catch (Exception e) { error = e; } done.Set(); });
                done.Wait();
            }
            // Rethrown on the caller's thread with the original as the inner exception.
            if (error != null)
                throw new Exception("on the game's thread", error);
        }

        public void Frames(int count)
        {
            // All frames run in one queued action, so no other queued work runs between them.
            Ui(() => { for (int i = 0; i < count; i++) Game.RunOneFrame(); });
        }

        // runs frames until the condition holds, at most ten seconds of game time
        public void WaitFor(Func<bool> condition)
        {
            // At most 60 rounds of 10 frames, which is 600 frames.
            for (int i = 0; i < 60 && !condition(); i++)
                Frames(10);
            // Checked once more after the loop, so the last round's result also counts.
            Assert.True(condition(), "the game never reached the awaited state");
        }

        // raises a control's event as Windows Forms does, e.g. Raise(canvas, "OnKeyDown", new KeyEventArgs(Keys.Down))
        public void Raise(Control control, string method, EventArgs e)
        {
            // The On... methods are protected, so they are reached by reflection and get exactly
            // one EventArgs argument.
            Ui(() => typeof(Control).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { e }));
        }

        public void Key(Keys key)
        {
            // A full press and release, then 12 frames for the game to act on it.
            Raise(Fe.canvas, "OnKeyDown", new KeyEventArgs(key));
            Raise(Fe.canvas, "OnKeyUp", new KeyEventArgs(key));
            Frames(12);
        }

        public string RootPath
        {
            // Reads the live tree, which is replaced on every load, unlike Started.
            get { return DrawGraphicsTree.cgt.gTree[0].Name; }
        }

        static object Field(string name)
        {
            // The fields are static, so the target is null.
            return typeof(DrawGraphicsTree).GetField(name, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        }

        // the drawn tree, and whether a new one is being built
        public List<Primitives> Tree
        {
            get { return (List<Primitives>)Field("cylTree"); }
        }
        public bool Busy
        {
            get { return (bool)Field("threadIsRunning"); }
        }

        // a frame that starts building a tree, then the wait for it outside the game: the tree is
        // copied before the pointer picks again (CopyCyltree flies the camera to a picked cylinder)
        public void Build()
        {
            Frames(1);
            // SpinUntil gives up after 10000 ms and returns false, which fails the assert; no
            // frames run during the wait.
            Assert.True(SpinWait.SpinUntil(() => (bool)Field("cylTreeReady") || !Busy, 10000));
        }

        // waits until the tree of the path is drawn and the camera has come to it
        public void Shown(string path)
        {
            // All three must hold: no build running, the right root, and no camera flight.
            WaitFor(() => !Busy && RootPath == path && !Game.Components.OfType<CameraAnimation>().Any());
            Frames(12);
        }

        // loads a folder as the user does through the path box
        public void Load(string path)
        {
            Ui(() => Form.PathTextBox.Text = path);
            // Return in the path box is what starts the load.
            Raise(Form.PathTextBox, "OnKeyDown", new KeyEventArgs(Keys.Return));
            Shown(path);
        }

        // the pointer over a point of the scene
        public void Point(Microsoft.Xna.Framework.Vector3 at)
        {
            // World point to canvas pixels through the game's camera; the world matrix is identity
            // because the point is already in world space.
            Microsoft.Xna.Framework.Vector3 screen = Fe.graphics.GraphicsDevice.Viewport.Project(at,
                Fe.camera.projection, Fe.camera.view, Microsoft.Xna.Framework.Matrix.Identity);
            Mouse("OnMouseMove", MouseButtons.None, (int)screen.X, (int)screen.Y);
            Frames(12);
        }

        public void Mouse(string method, MouseButtons button, int x, int y)
        {
            // Click count 1, wheel delta 0.
            Raise(Fe.canvas, method, new MouseEventArgs(button, 1, x, y, 0));
        }

        public void Dispose()
        {
            // Disposed on the game's thread before CompleteAdding, while the loop can still run
            // it.
            Ui(() => { Game.Dispose(); Form.Dispose(); });
            work.CompleteAdding();
            // Removes the whole temporary tree, with everything in it.
            Directory.Delete(Root, true);
        }
    }

    [CollectionDefinition("game")]
    public class GameCollection : ICollectionFixture<GameFixture>
    {
    }

    public static class Folders
    {
        // root/{docs/{a.txt,b.txt,c.jpg}, music/{x.mp3,rock/y.mp3}, many/{000..099.dat}, z.txt}
        public static string Make()
        {
            // Eight hex digits of a fresh GUID keep each run's root apart.
            string root = Path.Combine(Path.GetTempPath(), "fe-" + Guid.NewGuid().ToString("N").Substring(0, 8));
            // Range 0..99 formatted "000" adds 000.dat to 099.dat, which is 100 files.
            foreach (string file in new[] { "docs/a.txt", "docs/b.txt", "docs/c.jpg", "music/x.mp3", "music/rock/y.mp3", "z.txt" }
                .Concat(Enumerable.Range(0, 100).Select(i => "many/" + i.ToString("000") + ".dat")))
            {
                // Creates each file's folder first, including nested ones such as music/rock.
                Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(root, file)));
                File.WriteAllText(Path.Combine(root, file), file);
            }
            return root;
        }
    }
}
