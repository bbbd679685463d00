// Stand-in for XNA Framework 3.1 (3D File Explorer): the Color struct.
using System;

namespace Microsoft.Xna.Framework.Graphics
{
    public struct Color
    {
        public byte R { get; set; }
        public byte G { get; set; }
        public byte B { get; set; }
        public byte A { get; set; }

        public Color(byte r, byte g, byte b) { R = r; G = g; B = b; A = 255; }

        public Color(float r, float g, float b, float a)
        {
            R = ToByte(r); G = ToByte(g); B = ToByte(b); A = ToByte(a);
        }

        public Color(Color rgb, byte a) { R = rgb.R; G = rgb.G; B = rgb.B; A = a; }

        public Color(Color rgb, float a) { R = rgb.R; G = rgb.G; B = rgb.B; A = ToByte(a); }

        public Vector3 ToVector3() => new Vector3(R / 255f, G / 255f, B / 255f);

        public static Color White => new Color(255, 255, 255);
        public static Color Black => new Color(0, 0, 0);
        public static Color Yellow => new Color(255, 255, 0);
        public static Color Green => new Color(0, 128, 0);
        public static Color Red => new Color(255, 0, 0);
        public static Color Blue => new Color(0, 0, 255);
        public static Color Gray => new Color(128, 128, 128);
        public static Color Orange => new Color(255, 165, 0);
        public static Color YellowGreen => new Color(154, 205, 50);

        /// <summary>
        /// This is a helper for this stub's GDI+ painter. XNA's Color has no conversion to
        /// System.Drawing.
        /// </summary>
        internal System.Drawing.Color ToDrawing() => System.Drawing.Color.FromArgb(A, R, G, B);

        private static byte ToByte(float value) => (byte)Math.Round((value < 0 ? 0 : value > 1 ? 1 : value) * 255f);
    }
}
