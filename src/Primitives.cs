/*
 * Builds indexed triangle meshes for cylinders and boxes, uploads them to GPU buffers and draws
 * them as triangle lists. Each subclass constructor runs the same sequence: fill vertices (world
 * space) and pvertices (local space), add indices, call LoadBuffer, then CreateBoundingSphere,
 * which relies on the fulltransform set while the vertices are built. Alongside each instance's
 * own mesh, a version of each vertex and index is appended to static per-shape lists
 * (bigCylinder*, bigCube*) shared by all instances. Those indices are shifted so the combined
 * lists form one mesh. ChangeColor rewrites an existing vertex buffer, so LoadBuffer must have run
 * first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace _3D_FileExplorer
{
    public abstract class Primitives
    {
        public VertexBuffer vertexBuffer;
        public IndexBuffer indexBuffer;
        public String name;
        public Matrix rotation = Matrix.Identity;
        public Matrix translation = Matrix.Identity;
        /// <summary>
        /// Computed by the subclass vertex builders from rotation and translation (plus scale for
        /// cubes); vertices already hold positions multiplied by it.
        /// </summary>
        public Matrix fulltransform = Matrix.Identity;
        public GraphicsDevice device;
        public List<VertexPositionColorTexture> vertices = new List<VertexPositionColorTexture>();
        /// <summary>
        /// Indices are 16-bit, so one mesh can address at most 65536 vertices.
        /// </summary>
        public List<ushort> indices = new List<ushort>();
        public bool picked;
        public BoundingSphere boundingSphere;
        public string shortName;
        /// <summary>
        /// Local-space copies of the positions before fulltransform is applied; the bounding sphere
        /// is built from these.
        /// </summary>
        public List<Vector3> pvertices = new List<Vector3>();
        public string type;
        public Vector3 center;
        private Color color;
        public long id;
        /// <summary>
        /// Each Cylinder constructor appends its vertices here and its indices to
        /// bigCylinderIndices, offset by the vertices already present, so the two lists describe
        /// all cylinders as one mesh.
        /// </summary>
        public static List<VertexPositionColorTexture> bigCylinderVertices = new List<VertexPositionColorTexture>();
        public static List<int> bigCylinderIndices = new List<int>();
        /// <summary>
        /// Starts at -1 and each constructor increments it, so after n cylinders it holds n - 1;
        /// cubePrimitivesCount works the same way.
        /// </summary>
        public static int cylinderPrimitivesCount=-1;
        public static List<VertexPositionColorTexture> bigCubeVertices = new List<VertexPositionColorTexture>();
        public static List<int> bigCubeIndices = new List<int>();
        public static int cubePrimitivesCount = -1;
        public float weight;

        public Primitives(Matrix translation, Matrix rotation, Color color, string name, string shortName, string type, long id,float weight)
        {
            this.id = id;
            this.translation = translation;
            this.rotation = rotation;
            this.color = color;
            this.name = name;
            this.type = type;
            this.shortName = shortName;
            this.weight = weight;
        }

        /// <summary>
        /// Replaces every vertex colour, resets its texture coordinate to (0,0), and re-uploads the
        /// whole list into the buffer LoadBuffer created. The static shared lists keep their old
        /// colours.
        /// </summary>
        public void ChangeColor(Color color)
        {
            for (int i = 0; i < vertices.Count; i++)
            {
                vertices[i] = new VertexPositionColorTexture(vertices[i].Position, color, new Vector2(0, 0));
            }
            vertexBuffer.SetData(vertices.ToArray());
        }

        /// <summary>
        /// The sphere stays in local space because pvertices are untransformed, while center is its
        /// centre moved into world space by fulltransform, which must already be set.
        /// </summary>
        public void CreateBoundingSphere()
        {
            boundingSphere = BoundingSphere.CreateFromPoints(pvertices);
            center = Vector3.Transform(boundingSphere.Center, fulltransform);
        }
        /// <summary>
        /// Buffers are sized exactly to the current lists, so vertices and indices must be complete
        /// before this call; later additions are not uploaded.
        /// </summary>
        public virtual void LoadBuffer()
        {
            vertexBuffer = new VertexBuffer(Fe.graphics.GraphicsDevice, typeof(VertexPositionColorTexture), vertices.Count, BufferUsage.None);
            indexBuffer = new IndexBuffer(Fe.graphics.GraphicsDevice, typeof(ushort), indices.Count, BufferUsage.None);
            vertexBuffer.SetData<VertexPositionColorTexture>(vertices.ToArray());
            indexBuffer.SetData(indices.ToArray());
        }

        /// <summary>
        /// Binds this mesh's buffers to stream 0 and draws indices.Count / 3 triangles; a cylinder
        /// with 4 faces has 48 indices, giving 16 triangles.
        /// </summary>
        public virtual void Draw(BasicEffect effect, Camera camera, GraphicsDevice Device)
        {

            Device.Indices = indexBuffer;
            Device.Vertices[0].SetSource(vertexBuffer, 0, VertexPositionColorTexture.SizeInBytes);

            int primitiveCount = indices.Count / 3;
            Device.DrawIndexedPrimitives(PrimitiveType.TriangleList, 0, 0, vertices.Count, 0, primitiveCount);
        }
    }

    /// <summary>
    /// Mesh around the local Y axis from y = 0 to y = height, with a centre vertex on each cap and
    /// one bottom and one top rim vertex per face.
    /// </summary>
    public class Cylinder : Primitives
    {
        public float height;
        public float radius;
        public int faces;
        Vector3 origin;
        public int branchLevel;
        /// <summary>
        /// True only when the constructor receives filesCount 0.
        /// </summary>
        public bool isLast = false;
        
        /// <summary>
        /// Outline rings: the top ring is at full radius and height, the bottom ring at 0.99 of the
        /// radius. Each holds faces + 1 points because the first point is appended again to close
        /// the loop.
        /// </summary>
        public List<VertexPositionColorTexture> topBaseLines=new List<VertexPositionColorTexture>();
        public List<VertexPositionColorTexture> bottomBaseLines = new List<VertexPositionColorTexture>();
        public Cylinder(Matrix translation, Matrix rotation, Color color, string name,string shortName,string type,long id,float weight, int filesCount,float height, float radius, int faces, Vector3 origin, int branchLevel)
            : base(translation, rotation, color, name, shortName, type, id, weight)
        {
            this.height = height;
            this.radius = radius;
            this.faces = faces;
            this.origin = origin;
            this.branchLevel = branchLevel;
            if (filesCount == 0) { this.isLast = true; }
            cylinderPrimitivesCount++;
            // Vertices must come before indices: AddIndex offsets by the shared count minus the
            // own count, which equals the shared count before this cylinder only once all its
            // vertices exist.
            CreateVertices(height, radius, faces, origin, color);
            CreateIndices();
            LoadBuffer();
            CreateBoundingSphere();
        }

        void CreateVertices(float height, float radius, int faces, Vector3 origin, Color color)
        {
            
            int i;
            float angle = 0;
            // With faces = 4 the step is π/2, and since angle grows before use the rim points fall
            // at π/2, π, 3π/2 and 2π, the last coinciding with angle 0.
            float w = 2 * MathHelper.Pi / faces;
            // XNA multiplies row vectors left to right, so rotation is applied before translation.
            fulltransform = rotation * translation;

            // Vertex 0 is the bottom centre and vertex 1 the top centre, both white while rim
            // vertices take the given colour. Vector3.Up * (0, height, 0) multiplies
            // component-wise, giving (0, height, 0).
            vertices.Add(new VertexPositionColorTexture(Vector3.Transform(new Vector3(0, 0, 0),fulltransform), Color.White, new Vector2(0, 0)));
            bigCylinderVertices.Add(new VertexPositionColorTexture(Vector3.Transform(new Vector3(0, 0, 0),fulltransform), Color.White, new Vector2(0, 0)));
            pvertices.Add(new Vector3(0, 0, 0));
            // Replaces the origin passed to the constructor with the world position of the bottom
            // centre.
            this.origin=Vector3.Transform(new Vector3(0, 0, 0), fulltransform);
            vertices.Add(new VertexPositionColorTexture(Vector3.Transform(new Vector3(0, 0, 0) + Vector3.Up * new Vector3(0, height, 0), fulltransform), Color.White, new Vector2(0, 0)));
            // The shared copy of the top centre sits at 0.9999 of the height, just inside the
            // per-instance mesh.
            bigCylinderVertices.Add(new VertexPositionColorTexture(Vector3.Transform(new Vector3(0, 0, 0) + Vector3.Up * new Vector3(0, 0.9999f * height, 0), fulltransform), Color.White, new Vector2(0, 0)));
            pvertices.Add(new Vector3(0, 0, 0) + Vector3.Up * new Vector3(0, height, 0));

            //Vertices
            for (i = 0; i < faces; i++)
            {
                angle += w;
                float x = (float)Math.Cos(angle);
                float z = (float)Math.Sin(angle);

                vertices.Add(new VertexPositionColorTexture(Vector3.Transform(new Vector3(x, 0, z) * radius, fulltransform),color, new Vector2(0, 0)));
                bigCylinderVertices.Add(new VertexPositionColorTexture(Vector3.Transform(new Vector3(x, 0, z) * radius, fulltransform), color, new Vector2(0, 0)));
                pvertices.Add(new Vector3(x, 0, z) * radius);
                bottomBaseLines.Add(new VertexPositionColorTexture(Vector3.Transform(new Vector3(x, 0, z) * 0.99f * radius, fulltransform), color, new Vector2(0, 0)));
                vertices.Add(new VertexPositionColorTexture(Vector3.Transform(new Vector3(x, 0, z) * radius + Vector3.Up * new Vector3(0, height, 0), fulltransform), color, new Vector2(0, 0)));
                // The shared top rim is pulled in to 0.99 of the radius and 0.9999 of the height;
                // the shared bottom rim matches the per-instance one.
                bigCylinderVertices.Add(new VertexPositionColorTexture(Vector3.Transform(new Vector3(x, 0, z) * 0.99f * radius + Vector3.Up * new Vector3(0, 0.9999f * height, 0), fulltransform), color, new Vector2(0, 0)));
                pvertices.Add(new Vector3(x, 0, z) * radius + Vector3.Up * new Vector3(0, height, 0));
                topBaseLines.Add(new VertexPositionColorTexture(Vector3.Transform(new Vector3(x,0,z) * radius + Vector3.Up * new Vector3(0, height, 0), fulltransform), color, new Vector2(0, 0)));

            }
            topBaseLines.Add(topBaseLines[0]);
            bottomBaseLines.Add(bottomBaseLines[0]);
        }

        /// <summary>
        /// For face i with bottom vertex b = 2i + 2, next bottom b', top t = 2i + 3 and next top
        /// t', four triangles are emitted: (0, b, b') on the bottom cap, (1, t', t) on the top cap,
        /// then (b, t', b') and (b, t, t') on the side. On the last face b' and t' wrap to 2 and 3;
        /// with faces = 4 that face uses b = 8 and t = 9.
        /// </summary>
        void CreateIndices()
        {
            int i;


            //Laterais
            for (i = 0; i < faces; i++)
            {
                AddIndex(0);
                AddIndex(i * 2 + 2);
                if (i != faces - 1)
                {
                    AddIndex(i * 2 + 4);
                }
                else { AddIndex(2); }
                {
                    AddIndex(1);
                    if (i != faces - 1)
                    {
                        AddIndex(i * 2 + 5);
                    }
                    else { AddIndex(3); }
                    AddIndex(i * 2 + 3);
                    AddIndex(i * 2 + 2);
                    if (i != faces - 1)
                    { 
                        AddIndex(i * 2 + 5);
                        AddIndex(i * 2 + 4);
                    }
                    else {
                        AddIndex(3);
                        AddIndex(2);
                    }

                }
                {
                    AddIndex(i * 2 + 2);
                    AddIndex(i * 2 + 3);
                    if (i != faces - 1)
                    {
                        AddIndex(i * 2 + 5);
                    }
                    else { AddIndex(3); }
                }

            }
            // Reversing the whole list keeps each triple together but reverses its vertex order,
            // flipping the winding of every triangle. Only the per-instance list is reversed;
            // bigCylinderIndices keeps the original winding.
            indices.Reverse();
        }

        /// <summary>
        /// The shared index is shifted by the vertices added earlier: with 30 shared vertices
        /// before this cylinder's 10, the shared count is 40 and local index 3 becomes 3 + 40 - 10
        /// = 33. The ushort cast truncates values above 65535.
        /// </summary>
        public void AddIndex(int index)
        {
            indices.Add((ushort)index);
            bigCylinderIndices.Add(index + bigCylinderVertices.Count - vertices.Count);
        }

    }

    /// <summary>
    /// Box with x and z extents of ±1.3 and y extent of ±1 before scaling, built from 24 vertices
    /// so each of the six faces carries its own texture coordinates.
    /// </summary>
    public class Cube : Primitives
    {

        public Vector3 Center;
        public string ancestorsName;
        public Matrix ancestorsTranslation;
        public Matrix ancestorsRotation;
        public Cube(Matrix translation, Matrix rotation, Color color, string name, string shortName, string type, long id,float weight, float cubeSide,string ancestorsName,Matrix ancestorsTranslation)
            : base(translation, rotation, color, name, shortName, type,id,weight)
        {
            this.ancestorsTranslation = ancestorsTranslation;
            this.ancestorsRotation = rotation;
            this.ancestorsName = ancestorsName;
            cubePrimitivesCount++;
            // CreateVertices sets fulltransform, which CreateBoundingSphere then uses.
            CreateVertices(cubeSide);
            LoadBuffer();
            CreateBoundingSphere();
        }




        /// <summary>
        /// The four side faces map onto one texture cell: u runs from right * (x - 1) to right * x
        /// and v from top * (y - 1) to top * y, so x = 2 and y = 3 give u 0.5 to 1.0 and v 0.5 to
        /// 0.75. Hard-coded indices 0 to 23 refer to this cube's vertices in the order added.
        /// </summary>
        void CreateVertices(float cubeSide ) 
        {
            float top=0.25f, right=0.5f;

            // Must run before fulltransform is built, since it can replace rotation.
            RotationOptimizing();
            float x = Fe.td.GetX(type);
            float y = Fe.td.GetY(type);

            // Scale comes first, so with cubeSide 2 the box measures 5.2 by 4 by 5.2 before
            // rotation and translation.
            fulltransform = Matrix.CreateScale(cubeSide) * rotation * translation;



            AddVertex(new Vector3(1.3f, -1, 1.3f), new Vector2(right * x, top * (y-1)));
            AddVertex(new Vector3(-1.3f, -1, 1.3f), new Vector2(right * x, top * y));
            AddVertex(new Vector3(-1.3f, 1, 1.3f), new Vector2(right * (x - 1), top * y));
            AddVertex(new Vector3(1.3f, 1, 1.3f), new Vector2(right * (x - 1), top * (y-1)));
            AddIndex(0);
            AddIndex(1);
            AddIndex(3);
            AddIndex(3);
            AddIndex(1);
            AddIndex(2);

            
            AddVertex(new Vector3(1.3f, -1, -1.3f), new Vector2(right * (x - 1), top * (y-1)));
            AddVertex(new Vector3(-1.3f, -1, -1.3f), new Vector2(right * (x - 1), top * y));
            AddVertex(new Vector3(-1.3f, 1, -1.3f), new Vector2(right * x, top * y));
            AddVertex(new Vector3(1.3f, 1, -1.3f), new Vector2(right * x, top * (y - 1)));
            AddIndex(4);
            AddIndex(7);
            AddIndex(5);
            AddIndex(7);
            AddIndex(6);
            AddIndex(5);

            AddVertex(new Vector3(1.3f, -1, -1.3f), new Vector2(right * (x - 1), top * y));
            AddVertex(new Vector3(1.3f, -1, 1.3f), new Vector2(right * (x - 1), top * (y-1)));
            AddVertex(new Vector3(1.3f, 1, 1.3f), new Vector2(right * x, top * (y - 1)));
            AddVertex(new Vector3(1.3f, 1, -1.3f), new Vector2(right * x, top * y));
            AddIndex(8);
            AddIndex(9);
            AddIndex(10);
            AddIndex(10);
            AddIndex(11);
            AddIndex(8);

            
            AddVertex(new Vector3(-1.3f, -1, -1.3f), new Vector2(right * x, top * y));
            AddVertex(new Vector3(-1.3f, -1, 1.3f), new Vector2(right * x, top * (y-1)));
            AddVertex(new Vector3(-1.3f, 1, 1.3f), new Vector2(right * (x - 1), top * (y - 1)));
            AddVertex(new Vector3(-1.3f, 1, -1.3f), new Vector2(right * (x - 1), top * y));
            AddIndex(12);
            AddIndex(14);
            AddIndex(13);
            AddIndex(14);
            AddIndex(12);
            AddIndex(15);

            
            // Bottom face at y = -1; it and the top face use texture coordinate (0,0) at every
            // corner.
            AddVertex(new Vector3(1.3f, -1, 1.3f), new Vector2(0, 0));
            AddVertex(new Vector3(-1.3f, -1, 1.3f), new Vector2(0, 0));
            AddVertex(new Vector3(-1.3f, -1, -1.3f), new Vector2(0, 0));
            AddVertex(new Vector3(1.3f, -1, -1.3f), new Vector2(0, 0));
            AddIndex(16);
            AddIndex(19);
            AddIndex(18);
            AddIndex(16);
            AddIndex(18);
            AddIndex(17);

            
            AddVertex(new Vector3(1.3f, 1, 1.3f), new Vector2(0, 0));
            AddVertex(new Vector3(-1.3f, 1, 1.3f), new Vector2(0, 0));
            AddVertex(new Vector3(-1.3f, 1, -1.3f), new Vector2(0, 0));
            AddVertex(new Vector3(1.3f, 1, -1.3f), new Vector2(0, 0));
            AddIndex(20);
            AddIndex(21);
            AddIndex(22);
            AddIndex(22);
            AddIndex(23);
            AddIndex(20);

        }

        /// <summary>
        /// When the rotation's Up row lies exactly along ±Z, ±Y or ±X, it is replaced with a fixed
        /// rotation. Checks run in order Z, Y, X against the current rotation, so a later check
        /// sees any earlier replacement. Exact equality with 1 means an Up component such as 0.9999
        /// does not match.
        /// </summary>
        void RotationOptimizing()
        {
            if (Math.Abs(rotation.Up.Z) == 1)
            {
                rotation = Matrix.CreateRotationX(-MathHelper.PiOver2);
            }
            if (Math.Abs(rotation.Up.Y) == 1)
            {
                rotation = Matrix.CreateRotationX(-MathHelper.Pi) * Matrix.CreateRotationY(MathHelper.PiOver2);
            }
            if (Math.Abs(rotation.Up.X) == 1)
            {
                rotation = Matrix.CreateRotationZ(MathHelper.PiOver2) * Matrix.CreateRotationX(-MathHelper.PiOver2);
            }
        }

        /// <summary>
        /// Stores the world-space position in both vertex lists but the local position in
        /// pvertices, so fulltransform must already be set.
        /// </summary>
        public void AddVertex(Vector3 vertice, Vector2 coord)
        {
            vertices.Add(new VertexPositionColorTexture(Vector3.Transform(vertice, fulltransform),Color.White, coord));

            bigCubeVertices.Add(new VertexPositionColorTexture(Vector3.Transform(vertice, fulltransform), Color.White, coord));
            pvertices.Add(vertice);
        }

        /// <summary>
        /// AddVertex grows both vertex lists together, so bigCubeVertices.Count - vertices.Count
        /// stays equal to the shared count before this cube even though indices are added between
        /// vertices. These indices are not reversed.
        /// </summary>
        public void AddIndex(int index)
        {
            indices.Add((ushort)index);

            bigCubeIndices.Add(index + bigCubeVertices.Count - vertices.Count);
        }

    }
}
