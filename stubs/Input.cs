// Stand-in for XNA Framework 3.1 (3D File Explorer): mouse and keyboard, read from the events of the control named by Mouse.WindowHandle.
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Microsoft.Xna.Framework.Input
{
    public enum ButtonState { Released, Pressed }

    // The values of System.Windows.Forms.Keys.
    public enum Keys { A = 65, D = 68, S = 83, W = 87 }

    public struct MouseState
    {
        public int X { get; internal set; }
        public int Y { get; internal set; }
        public int ScrollWheelValue { get; internal set; }
        public ButtonState LeftButton { get; internal set; }
        public ButtonState RightButton { get; internal set; }
        public ButtonState MiddleButton { get; internal set; }
    }

    public static class Mouse
    {
        static IntPtr windowHandle;
        static Control control;
        static MouseState state;
        internal static readonly HashSet<System.Windows.Forms.Keys> keysDown = new HashSet<System.Windows.Forms.Keys>();

        // The control whose events give the mouse (relative to it) and the keyboard.
        public static IntPtr WindowHandle
        {
            get { return windowHandle; }
            set
            {
                windowHandle = value;
                control = Control.FromHandle(value);
                // Positions come only from this control's MouseMove, so leaving the control
                // freezes them. XNA reads the cursor's position on each GetState.
                control.MouseMove += (sender, e) => { state.X = e.X; state.Y = e.Y; };
                control.MouseDown += (sender, e) => SetButton(e.Button, ButtonState.Pressed);
                control.MouseUp += (sender, e) => SetButton(e.Button, ButtonState.Released);
                control.MouseWheel += (sender, e) => state.ScrollWheelValue += e.Delta;
                control.KeyDown += (sender, e) => keysDown.Add(e.KeyCode);
                control.KeyUp += (sender, e) => keysDown.Remove(e.KeyCode);
                control.LostFocus += (sender, e) => keysDown.Clear();
            }
        }

        static void SetButton(MouseButtons button, ButtonState buttonState)
        {
            if (button == MouseButtons.Left)
                state.LeftButton = buttonState;
            if (button == MouseButtons.Right)
                state.RightButton = buttonState;
            if (button == MouseButtons.Middle)
                state.MiddleButton = buttonState;
        }

        public static MouseState GetState()
        {
            return state;
        }

        public static void SetPosition(int x, int y)
        {
            state.X = x;
            state.Y = y;
            if (control != null)
                Cursor.Position = control.PointToScreen(new System.Drawing.Point(x, y));
        }
    }

    public struct KeyboardState
    {
        /// <summary>
        /// Each call reads the keys held right now, so a stored KeyboardState changes as keys
        /// change. In XNA, GetState returns a snapshot.
        /// </summary>
        public bool IsKeyDown(Keys key)
        {
            return Mouse.keysDown.Contains((System.Windows.Forms.Keys)key);
        }
    }

    public static class Keyboard
    {
        public static KeyboardState GetState()
        {
            return new KeyboardState();
        }
    }
}
