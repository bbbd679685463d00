/*
 * Tests a ray against each listed primitive in two steps. First, the primitive's bounding sphere,
 * moved by fulltransform, rules out primitives the ray cannot reach. Then each triangle of its
 * index list, with its corners moved into the world, is tested exactly.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace _3D_FileExplorer
{
    // Finds the primitive whose triangles a ray meets nearest to its origin.
    public class Picking
    {
        public Primitives UpdatePicking(List<Primitives> primitives, Ray ray)
        {
            Primitives picked = null;
            float nearest = float.MaxValue;

            foreach (Primitives p in primitives)
            {
                // the bounding sphere rules out what the ray misses
                if (p.pvertices.Count == 0 || ray.Intersects(p.boundingSphere.Transform(p.fulltransform)) == null)
                    continue;

                // The condition i + 2 < Count skips a trailing incomplete triple of indices.
                for (int i = 0; i + 2 < p.indices.Count; i += 3)
                {
                    float? distance = Intersects(ray,
                        Vector3.Transform(p.pvertices[p.indices[i]], p.fulltransform),
                        Vector3.Transform(p.pvertices[p.indices[i + 1]], p.fulltransform),
                        Vector3.Transform(p.pvertices[p.indices[i + 2]], p.fulltransform));
                    // The comparison is strictly less, so on equal distances the earlier primitive
                    // keeps the pick.
                    if (distance != null && distance < nearest)
                    {
                        nearest = distance.Value;
                        picked = p;
                    }
                }
            }
            return picked;
        }

        // distance along the ray to the triangle (Moller-Trumbore), null where it misses
        static float? Intersects(Ray ray, Vector3 a, Vector3 b, Vector3 c)
        {
            Vector3 edge1 = b - a, edge2 = c - a;
            Vector3 p = Vector3.Cross(ray.Direction, edge2);
            float determinant = Vector3.Dot(edge1, p);
            // A determinant near zero means the ray runs parallel to the triangle. Taking Abs lets
            // the ray hit either face.
            if (System.Math.Abs(determinant) < 1e-9f)
                return null;

            Vector3 t = ray.Position - a;
            float u = Vector3.Dot(t, p) / determinant;
            if (u < 0 || u > 1)
                return null;

            Vector3 q = Vector3.Cross(t, edge1);
            float v = Vector3.Dot(ray.Direction, q) / determinant;
            if (v < 0 || u + v > 1)
                return null;

            float distance = Vector3.Dot(edge2, q) / determinant;
            // A triangle behind the ray origin gives null. The distance is measured in lengths of
            // ray.Direction.
            return distance >= 0 ? distance : (float?)null;
        }
    }
}
