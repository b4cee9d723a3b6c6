using System.Collections.Generic;
using UnityEngine;

namespace uPhysics.Collision.Convex
{
    public static class ClosestPointSolver
    {
        /// <summary>
        /// Finds the point of a triangle or tetrahedron simplex closest to the origin.
        /// removeableIndex names a vertex the closest feature does not use, or -1 when the whole
        /// triangle is needed. Any other count returns the origin with index -1 and zero weights.
        /// </summary>
        public static Vector3 Solve(List<Vector3> simplex, out int removeableIndex, out float u, out float v, out float w)
        {
            int s = simplex.Count;
            if (s == 3)
                return ClosestPtPointTriangle(Vector3.zero, simplex[0], simplex[1], simplex[2], out removeableIndex, out u, out v, out w);

            if (s == 4)
                return ClosestPtPointTetrahedron(Vector3.zero, simplex[0], simplex[1], simplex[2], simplex[3],  out removeableIndex, out u, out v, out w);

            u = v = w = 0;
            removeableIndex = -1;
            return Vector3.zero;
        }

        /// <summary>
        /// Return the closest point on the tetrahedron to the test point
        /// </summary>
        /// <param name="p">Test point</param>
        static Vector3 ClosestPtPointTetrahedron(Vector3 p, Vector3 a, Vector3 b, Vector3 c, Vector3 d, out int index, out float u, out float v, out float w)
        {
            // Only faces whose plane separates p from the opposite vertex are tested, and the
            // nearest is kept; on equal distances the earlier face wins. If p is outside no face,
            // p itself is returned with zero weights.
            index = 0;
            u = v = w = 0;
            Vector3 closestPoint = p;
            float closestDist = float.MaxValue;
            int idx;
            float x, y, z;

            if (PointOutsideOfPlane(p, a, b, c, d))
            {
                // u, v and w follow the vertex order passed to ClosestPtPointTriangle for each
                // face, not the simplex order; for face a, c, d below, v weights c.
                Vector3 closest = ClosestPtPointTriangle(p, a, b, c, out idx, out x, out y, out z);
                float dist = Vector3.Dot(closest - p, closest - p);

                if (dist < closestDist)
                {
                    closestDist = dist;
                    closestPoint = closest;

                    // Simplex.All = { a, b, c } -> Indexed as { 0, 1, 2 }
                    index = 3;
                    u = x;
                    v = y;
                    w = z;
                }
            }

            if (PointOutsideOfPlane(p, a, c, d, b))
            {
                Vector3 closest = ClosestPtPointTriangle(p, a, c, d, out idx, out x, out y, out z);
                float dist = Vector3.Dot(closest - p, closest - p);

                if (dist < closestDist)
                {
                    closestDist = dist;
                    closestPoint = closest;

                    // Simplex.All = { a, c, d } -> Indexed as { 0, 2, 3 }
                    index = 1;
                    u = x;
                    v = y;
                    w = z;
                }
            }

            if (PointOutsideOfPlane(p, a, d, b, c))
            {
                Vector3 closest = ClosestPtPointTriangle(p, a, d, b, out idx, out x, out y, out z);
                float dist = Vector3.Dot(closest - p, closest - p);

                if (dist < closestDist)
                {
                    closestDist = dist;
                    closestPoint = closest;

                    // Simplex.All = { a, d, b, } -> Indexed as { 0, 3, 1 }
                    index = 2;
                    u = x;
                    v = y;
                    w = z;
                }
            }

            if (PointOutsideOfPlane(p, b, d, c, a))
            {
                Vector3 closest = ClosestPtPointTriangle(p, b, d, c, out idx, out x, out y, out z);
                float dist = Vector3.Dot(closest - p, closest - p);

                if (dist < closestDist)
                {
                    closestDist = dist;
                    closestPoint = closest;

                    // Simplex.All = { b, d, c } -> Indexed as { 1, 3, 2 }
                    index = 0;
                    u = x;
                    v = y;
                    w = z;
                }
            }

            return closestPoint;
        }

        /// <summary>
        /// True only when p and d lie strictly on opposite sides of plane abc. Passing the opposite
        /// vertex as d makes the result independent of winding. A point on the plane, or a d lying
        /// in it, counts as not outside.
        /// </summary>
        static bool PointOutsideOfPlane(Vector3 p, Vector3 a, Vector3 b, Vector3 c, Vector3 d)
        {
            float signp = Vector3.Dot(p - a, Vector3.Cross(b - a, c - a));
            float signd = Vector3.Dot(d - a, Vector3.Cross(b - a, c - a));
            return signp * signd < 0f;
        }


        /// <summary>
        /// Closest point to P on triangle ABC with barycentric coordinates UVW
        /// </summary>
        /// <param name="p">Test point</param>
        /// <returns>Closest point to P on the triangle</returns>
        static Vector3 ClosestPtPointTriangle(Vector3 p, Vector3 a, Vector3 b, Vector3 c, out int index, out float u, out float v, out float w)
        {
            // Check if P in vertex region outside A
            Vector3 ab = b - a;
            Vector3 ac = c - a;
            Vector3 ap = p - a;
            // The region tests run in the order vertex A, vertex B, edge AB, vertex C, edge AC,
            // edge BC, face, and each assumes the earlier ones failed, so they must stay in this
            // order. index names a vertex the returned feature does not use.
            float d1 = Vector3.Dot(ab, ap);
            float d2 = Vector3.Dot(ac, ap);
            if (d1 <= 0.0f && d2 <= 0.0f)
            {
                u = 1.0f;
                v = 0.0f;
                w = 0.0f;

                // P in vertex region of A, return closest feature
                index = 1;
                return a;
            }

            // Check if point is in vertex region outside of B
            Vector3 bp = p - b;
            float d3 = Vector3.Dot(ab, bp);
            float d4 = Vector3.Dot(ac, bp);
            if (d3 >= 0.0f && d4 <= d3)
            {
                u = 0.0f;
                v = 1.0f;
                w = 0.0f;


                // P in vertex region of B, closest point = B
                index = 0;
                return b;
            }

            float vc = d1 * d4 - d3 * d2;
            if (vc <= 0.0f && d1 >= 0.0f && d3 <= 0.0f)
            {
                // Point is outside of AB, barycentric coordinate = d1 / d1 - d3


                index = 2;
                // With a (0,0,0), b (2,0,0), c (0,2,0) and p (1,-1,0), d1 = 2 and d3 = -2, so v =
                // 2 / 4 = 0.5, giving the point (1,0,0).
                v = d1 / (d1 - d3);
                u = 1.0f - v;
                w = 0.0f;
                return a + v * ab;
            }

            // Check if P in vertex outside of C
            Vector3 cp = p - c;
            float d5 = Vector3.Dot(ab, cp);
            float d6 = Vector3.Dot(ac, cp);
            if (d6 >= 0.0f && d5 <= d6)
            {
                u = 0.0f;
                v = 0.0f;
                w = 1.0f;

                index = 0;
                return c;
            }

            // Check if P in edge region of AC
            float vb = d5 * d2 - d1 * d6;
            if (vb <= 0 && d2 >= 0 && d6 <= 0)
            {
                index = 1;
                w = d2 / (d2 - d6);
                u = 1.0f - w;
                v = 0.0f;

                return a + w * ac;
            }

            // Check if P in edge region of BC
            float va = d3 * d6 - d5 * d4;
            if (va <= 0f && d4 - d3 >= 0 && d5 - d6 >= 0)
            {
                index = 0;
                w = (d4 - d3) / ((d4 - d3) + (d5 - d6));
                u = 0.0f;
                v = 1.0f - w;
                return b + w * (c - b);
            }

            // P inside face region. Compute point thorugh its barycentric coordinates (u, v, w)...

            index = -1;

            // va, vb and vc weight a, b and c in proportion to the opposite sub-triangle areas, so
            // dividing by their sum makes u + v + w equal 1.
            float denom = 1.0f / (va + vb + vc);
            v = vb * denom;
            w = vc * denom;
            u = 1.0f - v - w;

            // = u * a + v * b + w * c, u = va * denom = 1.0f - v - w

            return a + ab * v + ac * w;
        }
    }
}
