// Stand-in for XNA Framework 3.1 (3D File Explorer): the device, a plain GDI+ painter in place of the renderer.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Num = System.Numerics;

namespace Microsoft.Xna.Framework.Graphics
{
    public enum PrimitiveType { LineStrip, TriangleList }

    public enum BufferUsage { None, WriteOnly }

    // Flat polygons in their vertex colour, farthest first, into a back buffer shown at the end of each frame.
    // No lighting, texturing or depth buffer.
    public class GraphicsDevice
    {
        internal readonly Control target;
        internal BasicEffect effect;
        Bitmap backBuffer;
        internal System.Drawing.Graphics canvas;

        public Viewport Viewport { get; set; }
        public VertexDeclaration VertexDeclaration { get; set; }
        public IndexBuffer Indices { get; set; }
        public VertexStream[] Vertices { get; private set; }

        internal GraphicsDevice(IntPtr windowHandle)
        {
            target = Control.FromHandle(windowHandle);
            Vertices = new VertexStream[] { new VertexStream() };
            Resize();
        }

        void Resize()
        {
            int width = Math.Max(1, target.ClientSize.Width), height = Math.Max(1, target.ClientSize.Height);
            if (backBuffer != null && backBuffer.Width == width && backBuffer.Height == height)
                return;
            if (backBuffer != null)
            {
                canvas.Dispose();
                backBuffer.Dispose();
            }
            backBuffer = new Bitmap(width, height);
            canvas = System.Drawing.Graphics.FromImage(backBuffer);
            Viewport = new Viewport { Width = width, Height = height, MaxDepth = 1 };
        }

        public void Clear(Color color)
        {
            Resize();
            canvas.Clear(color.ToDrawing());
        }

        static readonly VertexPositionColorTexture hidden = new VertexPositionColorTexture { Position = new Vector3(float.NaN, float.NaN, float.NaN) };

        public void DrawIndexedPrimitives(PrimitiveType primitiveType, int baseVertex, int minVertexIndex,
            int numVertices, int startIndex, int primitiveCount)
        {
            VertexPositionColorTexture[] vertices = (VertexPositionColorTexture[])Vertices[0].buffer.data;
            Array indices = Indices.data;
            int count = primitiveType == PrimitiveType.TriangleList ? primitiveCount * 3 : primitiveCount + 1;
            VertexPositionColorTexture[] list = new VertexPositionColorTexture[count];
            for (int i = 0; i < count; i++)
            {
                // as on the device, an index outside the buffers draws nothing rather than failing
                int at = startIndex + i;
                int index = at < indices.Length ? baseVertex + Convert.ToInt32(indices.GetValue(at)) : -1;
                list[i] = index >= 0 && index < vertices.Length ? vertices[index] : hidden;
            }
            Paint(primitiveType, list, 0, primitiveCount);
        }

        public void DrawUserPrimitives<T>(PrimitiveType primitiveType, T[] vertexData, int vertexOffset, int primitiveCount)
        {
            Paint(primitiveType, (VertexPositionColorTexture[])(object)vertexData, vertexOffset, primitiveCount);
        }

        struct Triangle
        {
            public PointF[] points;
            public float depth;
            public System.Drawing.Color color;
        }

        void Paint(PrimitiveType primitiveType, VertexPositionColorTexture[] vertices, int offset, int primitiveCount)
        {
            Num.Matrix4x4 transform = (effect.World * effect.View * effect.Projection).ToNumerics();
            Num.Vector3 diffuse = effect.DiffuseColor.ToNumerics();
            int corners = primitiveType == PrimitiveType.TriangleList ? 3 : 2;
            int step = primitiveType == PrimitiveType.TriangleList ? 3 : 1;
            List<Triangle> triangles = new List<Triangle>();
            for (int p = 0; p < primitiveCount; p++)
            {
                Triangle triangle = new Triangle { points = new PointF[corners] };
                Num.Vector4 sum = Num.Vector4.Zero;
                bool visible = true;
                for (int c = 0; c < corners; c++)
                {
                    VertexPositionColorTexture vertex = vertices[offset + p * step + c];
                    Num.Vector4 clip = Num.Vector4.Transform(new Num.Vector4(vertex.Position.ToNumerics(), 1f), transform);
                    // This stub drops the whole polygon when any corner lies behind the eye or
                    // outside the near and far planes. The XNA device instead clips the polygon at
                    // those planes.
                    if (!(clip.W > 0f) || clip.Z < 0f || clip.Z > clip.W)
                        visible = false;
                    triangle.points[c] = new PointF((clip.X / clip.W + 1f) / 2f * Viewport.Width,
                        (1f - clip.Y / clip.W) / 2f * Viewport.Height);
                    triangle.depth += clip.W;
                    sum += new Num.Vector4(vertex.Color.R, vertex.Color.G, vertex.Color.B, vertex.Color.A) / corners;
                }
                if (!visible)
                    continue;
                if (!effect.VertexColorEnabled)
                    sum = new Num.Vector4(255f, 255f, 255f, 255f);
                triangle.color = System.Drawing.Color.FromArgb((int)sum.W, (int)(sum.X * diffuse.X),
                    (int)(sum.Y * diffuse.Y), (int)(sum.Z * diffuse.Z));
                triangles.Add(triangle);
            }
            if (primitiveType == PrimitiveType.TriangleList)
                triangles.Sort((a, b) => b.depth.CompareTo(a.depth));
            foreach (Triangle triangle in triangles)
            {
                if (corners == 3)
                    using (SolidBrush brush = new SolidBrush(triangle.color))
                        canvas.FillPolygon(brush, triangle.points);
                else
                    using (Pen pen = new Pen(triangle.color))
                        canvas.DrawLine(pen, triangle.points[0], triangle.points[1]);
            }
        }

        // Shows the back buffer on the control that the device draws into.
        internal void Present()
        {
            if (target.IsDisposed || !target.IsHandleCreated)
                return;
            using (System.Drawing.Graphics screen = target.CreateGraphics())
                screen.DrawImageUnscaled(backBuffer, 0, 0);
        }
    }

    public class VertexStream
    {
        internal VertexBuffer buffer;

        /// <summary>
        /// This stub ignores offsetInBytes and vertexStride and reads the buffer from its first
        /// vertex. XNA starts the stream at that byte offset with that stride.
        /// </summary>
        public void SetSource(VertexBuffer vb, int offsetInBytes, int vertexStride)
        {
            buffer = vb;
        }
    }

    public class VertexBuffer
    {
        internal Array data;

        /// <summary>
        /// The stub ignores elementCount, and the buffer takes the size of each array given to
        /// SetData. XNA fixes the size at construction.
        /// </summary>
        public VertexBuffer(GraphicsDevice graphicsDevice, Type vertexType, int elementCount, BufferUsage usage)
        {
        }

        public void SetData<T>(T[] data)
        {
            this.data = (T[])data.Clone();
        }

        /// <summary>
        /// In this stub the slice replaces the whole buffer. XNA writes the slice to the buffer's
        /// start and keeps the remaining elements.
        /// </summary>
        public void SetData<T>(T[] data, int startIndex, int elementCount)
        {
            T[] copy = new T[elementCount];
            Array.Copy(data, startIndex, copy, 0, elementCount);
            this.data = copy;
        }

        public void Dispose()
        {
            data = null;
        }
    }

    public class IndexBuffer
    {
        internal Array data;

        public IndexBuffer(GraphicsDevice graphicsDevice, Type indexType, int elementCount, BufferUsage usage)
        {
        }

        public void SetData<T>(T[] data)
        {
            this.data = (T[])data.Clone();
        }

        public void Dispose()
        {
            data = null;
        }
    }

    public class VertexElement
    {
    }

    public class VertexDeclaration
    {
        public VertexDeclaration(GraphicsDevice graphicsDevice, VertexElement[] elements)
        {
        }
    }

    public struct VertexPositionColorTexture
    {
        public Vector3 Position;
        public Color Color;
        public Vector2 TextureCoordinate;

        /// <summary>
        /// This array is empty in the stub, while XNA lists three elements: position, colour and
        /// texture coordinate.
        /// </summary>
        public static readonly VertexElement[] VertexElements = new VertexElement[0];
        public const int SizeInBytes = 24;

        public VertexPositionColorTexture(Vector3 position, Color color, Vector2 textureCoordinate)
        {
            Position = position;
            Color = color;
            TextureCoordinate = textureCoordinate;
        }
    }

    public class EffectPool
    {
    }

    // The matrices and colours that the painter reads; Begin makes it the device's active effect.
    public class BasicEffect
    {
        readonly GraphicsDevice device;

        public Matrix World = Matrix.Identity, View = Matrix.Identity, Projection = Matrix.Identity;
        public Vector3 DiffuseColor = new Vector3(1f, 1f, 1f);
        public bool VertexColorEnabled, TextureEnabled;
        public Texture2D Texture;
        public EffectTechnique CurrentTechnique = new EffectTechnique();

        public BasicEffect(GraphicsDevice device, EffectPool effectPool)
        {
            this.device = device;
        }

        public void Begin()
        {
            device.effect = this;
        }

        public void End()
        {
        }
    }

    public class EffectTechnique
    {
        public EffectPass[] Passes = new EffectPass[] { new EffectPass() };
    }

    public class EffectPass
    {
        /// <summary>
        /// The body is empty here. In XNA, Begin of a pass applies that pass's states to the
        /// device.
        /// </summary>
        public void Begin()
        {
        }

        public void End()
        {
        }
    }
}
