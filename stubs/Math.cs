// Stand-in for XNA Framework 3.1 (3D File Explorer): vectors, matrices, bounding volumes, rays and frustums.
using System;
using System.Collections.Generic;
using N = System.Numerics;

namespace Microsoft.Xna.Framework
{
    public struct Vector2
    {
        public float X;
        public float Y;

        public Vector2(float x, float y) { X = x; Y = y; }

        public static Vector2 Zero => new Vector2(0, 0);
    }

    public struct Vector3
    {
        public float X;
        public float Y;
        public float Z;

        public Vector3(float x, float y, float z) { X = x; Y = y; Z = z; }
        public Vector3(Vector2 value, float z) { X = value.X; Y = value.Y; Z = z; }

        public static Vector3 Zero => new Vector3(0, 0, 0);
        public static Vector3 Up => new Vector3(0, 1, 0);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.X + b.X, a.Y + b.Y, a.Z + b.Z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
        public static Vector3 operator -(Vector3 v) => new Vector3(-v.X, -v.Y, -v.Z);
        public static Vector3 operator *(Vector3 a, Vector3 b) => new Vector3(a.X * b.X, a.Y * b.Y, a.Z * b.Z);
        public static Vector3 operator *(Vector3 v, float s) => new Vector3(v.X * s, v.Y * s, v.Z * s);
        public static bool operator ==(Vector3 a, Vector3 b) => a.X == b.X && a.Y == b.Y && a.Z == b.Z;
        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);

        public override bool Equals(object obj) => obj is Vector3 v && this == v;
        public override int GetHashCode() => X.GetHashCode() ^ (Y.GetHashCode() * 397) ^ (Z.GetHashCode() * 7919);

        public void Normalize()
        {
            float length = Length();
            // This stub leaves a zero vector unchanged. XNA divides by the zero length and gives
            // NaN components.
            if (length > 0) { X /= length; Y /= length; Z /= length; }
        }

        public static Vector3 Normalize(Vector3 value)
        {
            value.Normalize();
            return value;
        }

        public float Length() => (float)Math.Sqrt(X * X + Y * Y + Z * Z);

        public static Vector3 Transform(Vector3 position, Matrix m) => From(N.Vector3.Transform(position.ToNumerics(), m.ToNumerics()));
        public static Vector3 Cross(Vector3 a, Vector3 b) => From(N.Vector3.Cross(a.ToNumerics(), b.ToNumerics()));
        public static float Dot(Vector3 a, Vector3 b) => a.X * b.X + a.Y * b.Y + a.Z * b.Z;
        public static float Distance(Vector3 a, Vector3 b) => N.Vector3.Distance(a.ToNumerics(), b.ToNumerics());

        public static Vector3 SmoothStep(Vector3 a, Vector3 b, float amount)
        {
            amount = amount < 0 ? 0 : amount > 1 ? 1 : amount;
            float t = amount * amount * (3 - 2 * amount);
            return a + (b - a) * t;
        }

        internal N.Vector3 ToNumerics() => new N.Vector3(X, Y, Z);
        internal static Vector3 From(N.Vector3 v) => new Vector3(v.X, v.Y, v.Z);
    }

    public struct Matrix
    {
        public float M11, M12, M13, M14;
        public float M21, M22, M23, M24;
        public float M31, M32, M33, M34;
        public float M41, M42, M43, M44;

        public static Matrix Identity => From(N.Matrix4x4.Identity);

        public static Matrix operator *(Matrix a, Matrix b) => From(a.ToNumerics() * b.ToNumerics());

        public Vector3 Up => new Vector3(M21, M22, M23);

        public static Matrix CreateRotationX(float radians) => From(N.Matrix4x4.CreateRotationX(radians));
        public static Matrix CreateRotationY(float radians) => From(N.Matrix4x4.CreateRotationY(radians));
        public static Matrix CreateRotationZ(float radians) => From(N.Matrix4x4.CreateRotationZ(radians));
        public static Matrix CreateTranslation(Vector3 position) => From(N.Matrix4x4.CreateTranslation(position.ToNumerics()));
        public static Matrix CreateScale(float scale) => From(N.Matrix4x4.CreateScale(scale));
        public static Matrix CreateLookAt(Vector3 cameraPosition, Vector3 target, Vector3 up) =>
            From(N.Matrix4x4.CreateLookAt(cameraPosition.ToNumerics(), target.ToNumerics(), up.ToNumerics()));
        public static Matrix CreatePerspectiveFieldOfView(float fov, float aspect, float near, float far) =>
            From(N.Matrix4x4.CreatePerspectiveFieldOfView(fov, aspect, near, far));
        public static Matrix CreateFromAxisAngle(Vector3 axis, float angle) => From(N.Matrix4x4.CreateFromAxisAngle(axis.ToNumerics(), angle));

        public static Matrix Invert(Matrix matrix)
        {
            N.Matrix4x4.Invert(matrix.ToNumerics(), out N.Matrix4x4 result);
            return From(result);
        }

        internal N.Matrix4x4 ToNumerics() => new N.Matrix4x4(
            M11, M12, M13, M14, M21, M22, M23, M24, M31, M32, M33, M34, M41, M42, M43, M44);

        internal static Matrix From(N.Matrix4x4 m) => new Matrix
        {
            M11 = m.M11, M12 = m.M12, M13 = m.M13, M14 = m.M14,
            M21 = m.M21, M22 = m.M22, M23 = m.M23, M24 = m.M24,
            M31 = m.M31, M32 = m.M32, M33 = m.M33, M34 = m.M34,
            M41 = m.M41, M42 = m.M42, M43 = m.M43, M44 = m.M44,
        };
    }

    public static class MathHelper
    {
        public const float Pi = (float)Math.PI;
        public const float PiOver2 = (float)(Math.PI / 2);
        public const float PiOver4 = (float)(Math.PI / 4);

        public static float ToRadians(float degrees) => (float)(degrees * (Math.PI / 180));
        public static float ToDegrees(float radians) => (float)(radians * (180 / Math.PI));
    }

    public struct Rectangle
    {
        public int X;
        public int Y;
        public int Width;
        public int Height;

        public Rectangle(int x, int y, int width, int height) { X = x; Y = y; Width = width; Height = height; }

        public bool Intersects(Rectangle other) =>
            other.X < X + Width && X < other.X + other.Width && other.Y < Y + Height && Y < other.Y + other.Height;
    }

    public enum ContainmentType { Disjoint, Contains, Intersects }

    public struct BoundingSphere
    {
        public Vector3 Center;
        public float Radius;

        public BoundingSphere(Vector3 center, float radius) { Center = center; Radius = radius; }

        /// <summary>
        /// The centre is the middle of the points' bounding box, and the radius reaches the
        /// farthest point, so every point is enclosed. The sphere can still differ from the one XNA
        /// builds for the same points.
        /// </summary>
        public static BoundingSphere CreateFromPoints(IEnumerable<Vector3> points)
        {
            if (points == null) throw new ArgumentNullException(nameof(points));
            var list = new List<Vector3>(points);
            if (list.Count == 0) throw new ArgumentException("At least one point is needed.", nameof(points));
            N.Vector3 min = list[0].ToNumerics(), max = min;
            foreach (Vector3 p in list)
            {
                min = N.Vector3.Min(min, p.ToNumerics());
                max = N.Vector3.Max(max, p.ToNumerics());
            }
            Vector3 center = Vector3.From((min + max) * 0.5f);
            float radius = 0;
            foreach (Vector3 p in list) radius = Math.Max(radius, Vector3.Distance(center, p));
            return new BoundingSphere(center, radius);
        }

        public BoundingSphere Transform(Matrix m)
        {
            float sx = m.M11 * m.M11 + m.M12 * m.M12 + m.M13 * m.M13;
            float sy = m.M21 * m.M21 + m.M22 * m.M22 + m.M23 * m.M23;
            float sz = m.M31 * m.M31 + m.M32 * m.M32 + m.M33 * m.M33;
            float scale = (float)Math.Sqrt(Math.Max(sx, Math.Max(sy, sz)));
            return new BoundingSphere(Vector3.Transform(Center, m), Radius * scale);
        }
    }

    public struct Ray
    {
        public Vector3 Position;
        public Vector3 Direction;

        public Ray(Vector3 position, Vector3 direction) { Position = position; Direction = direction; }

        public float? Intersects(BoundingSphere sphere)
        {
            Vector3 toCenter = sphere.Center - Position;
            float distanceSquared = Vector3.Dot(toCenter, toCenter);
            float radiusSquared = sphere.Radius * sphere.Radius;
            if (distanceSquared <= radiusSquared) return 0f;
            float a = Vector3.Dot(Direction, Direction);
            float b = Vector3.Dot(toCenter, Direction);
            if (a == 0 || b < 0) return null;
            float discriminant = b * b - a * (distanceSquared - radiusSquared);
            if (discriminant < 0) return null;
            return (b - (float)Math.Sqrt(discriminant)) / a;
        }
    }

    public class BoundingFrustum
    {
        private Matrix matrix;
        private readonly N.Plane[] planes = new N.Plane[6];

        public BoundingFrustum(Matrix viewProjection) { Matrix = viewProjection; }

        public Matrix Matrix
        {
            get => matrix;
            set
            {
                matrix = value;
                var col1 = new N.Vector4(value.M11, value.M21, value.M31, value.M41);
                var col2 = new N.Vector4(value.M12, value.M22, value.M32, value.M42);
                var col3 = new N.Vector4(value.M13, value.M23, value.M33, value.M43);
                var col4 = new N.Vector4(value.M14, value.M24, value.M34, value.M44);
                planes[0] = N.Plane.Normalize(new N.Plane(col3));
                planes[1] = N.Plane.Normalize(new N.Plane(col4 - col3));
                planes[2] = N.Plane.Normalize(new N.Plane(col4 + col1));
                planes[3] = N.Plane.Normalize(new N.Plane(col4 - col1));
                planes[4] = N.Plane.Normalize(new N.Plane(col4 + col2));
                planes[5] = N.Plane.Normalize(new N.Plane(col4 - col2));
            }
        }

        public ContainmentType Contains(Vector3 point)
        {
            N.Vector3 p = point.ToNumerics();
            foreach (N.Plane plane in planes)
                if (N.Plane.DotCoordinate(plane, p) < 0) return ContainmentType.Disjoint;
            return ContainmentType.Contains;
        }
    }
}
