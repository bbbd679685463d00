// Stand-in for XNA Framework 3.1 (3D File Explorer): the Viewport struct.
using N = System.Numerics;

namespace Microsoft.Xna.Framework.Graphics
{
    public struct Viewport
    {
        public int X;
        public int Y;
        public int Width;
        public int Height;
        public float MinDepth;
        public float MaxDepth;

        public Vector3 Project(Vector3 source, Matrix projection, Matrix view, Matrix world)
        {
            N.Matrix4x4 m = (world * view * projection).ToNumerics();
            N.Vector4 clip = N.Vector4.Transform(new N.Vector4(source.ToNumerics(), 1), m);
            float w = clip.W;
            // A viewport whose MinDepth and MaxDepth are both zero is treated here as spanning 0
            // to 1; XNA uses the zero range as given.
            float minDepth = MinDepth, maxDepth = (MinDepth == 0 && MaxDepth == 0) ? 1 : MaxDepth;
            return new Vector3(
                (clip.X / w + 1) / 2 * Width + X,
                (1 - clip.Y / w) / 2 * Height + Y,
                minDepth + clip.Z / w * (maxDepth - minDepth));
        }

        public Vector3 Unproject(Vector3 source, Matrix projection, Matrix view, Matrix world)
        {
            N.Matrix4x4.Invert((world * view * projection).ToNumerics(), out N.Matrix4x4 inverse);
            float minDepth = MinDepth, maxDepth = (MinDepth == 0 && MaxDepth == 0) ? 1 : MaxDepth;
            var ndc = new N.Vector4(
                (source.X - X) / Width * 2 - 1,
                1 - (source.Y - Y) / Height * 2,
                (source.Z - minDepth) / (maxDepth - minDepth),
                1);
            N.Vector4 p = N.Vector4.Transform(ndc, inverse);
            return new Vector3(p.X / p.W, p.Y / p.W, p.Z / p.W);
        }
    }
}
