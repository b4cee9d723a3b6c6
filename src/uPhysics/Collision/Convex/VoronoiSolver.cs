/*
 * Updates a GJK simplex in place, dropping vertices whose region cannot hold the origin and
 * setting the next search direction toward it. The newest point is kept last in every rebuilt
 * list, since the next call reads the last entry as newest. Only the four-point case can report
 * the origin enclosed; segments and triangles always return false.
 */
using System.Collections.Generic;
using UnityEngine;
using uPhysics.Math;

namespace uPhysics.Collision.Convex {
     public static class VoronoiSolver {
        public static bool Solve(List<Vector3> simplex, ref Vector3 direction) {
            // Segment: the list is left as it is and only the direction changes, so the next
            // support turns it into a triangle.
            if (simplex.Count == 2) {
                Vector3 ab = simplex[0] - simplex[1];
                Vector3 a0 = -simplex[1];
                if (Vector3.Dot(ab, a0) > 0f) {
                    direction = ab.TripleProduct(a0);
                }
                else {
                    direction = a0;
                }
            }
            else if (simplex.Count == 3) {
                Vector3 a = simplex[2];
                Vector3 b = simplex[1];
                Vector3 c = simplex[0];
                Vector3 s0 = -a;
                Vector3 ab = b - a;
                Vector3 ac = c - a;
                Vector3 abc = Vector3.Cross(ab, ac);
                // Origin lies outside the triangle across edge ac, then ab, or beyond a alone; the
                // simplex shrinks to whichever of those regions holds it.
                if (Vector3.Dot(Vector3.Cross(abc, ac), s0) > 0) {
                    if (Vector3.Dot(ac, s0) > 0) {
                        simplex.Clear();
                        simplex.Add(c);
                        simplex.Add(a);
                        direction = ac.TripleProduct(s0);
                        return false;
                    }

                    if (Vector3.Dot(ab, s0) > 0) {
                        simplex.Clear();
                        simplex.Add(b);
                        simplex.Add(a);
                        direction = ab.TripleProduct(s0);
                        return false;
                    }

                    simplex.Clear();
                    simplex.Add(a);
                    direction = s0;
                    return false;
                }

                if (Vector3.Dot(Vector3.Cross(ab, abc), s0) > 0) {
                    if (Vector3.Dot(ab, s0) > 0) {
                        simplex.Clear();
                        simplex.Add(b);
                        simplex.Add(a);
                        direction = ab.TripleProduct(s0);
                        return false;
                    }

                    simplex.Clear();
                    simplex.Add(a);
                    direction = s0;
                    return false;
                }

                if (Vector3.Dot(abc, s0) > 0) {
                    direction = abc;
                    return false;
                }

                // Origin is on the side opposite abc; swapping b and c makes the triangle's
                // computed normal, cross(ac, ab), equal -abc, the new direction.
                simplex.Clear();
                simplex.Add(b);
                simplex.Add(c);
                simplex.Add(a);
                direction = -abc;
            }
            else {
                Vector3 d = simplex[3];
                Vector3 a = simplex[2];
                Vector3 b = simplex[1];
                Vector3 c = simplex[0];
                Vector3 s0 = -d;
                Vector3 ad = a - d;
                Vector3 bd = b - d;
                Vector3 cd = c - d;
                Vector3 bda = Vector3.Cross(ad, bd);
                Vector3 cdb = Vector3.Cross(bd, cd);
                Vector3 acd = Vector3.Cross(cd, ad);
                // Each sign records on which side of a face through d the opposite vertex lies;
                // the origin is inside only if it lies on that same side of all three faces. An
                // origin exactly on a face plane gives sign 0 and counts as outside.
                int signbda = System.Math.Sign(Vector3.Dot(cdb, ad));
                int signcdb = System.Math.Sign(Vector3.Dot(acd, bd));
                int signacd = System.Math.Sign(Vector3.Dot(bda, cd));
                bool bdasign = System.Math.Sign(Vector3.Dot(cdb, s0)) == signbda;
                bool cdbsign = System.Math.Sign(Vector3.Dot(acd, s0)) == signcdb;
                bool acdsign = System.Math.Sign(Vector3.Dot(bda, s0)) == signacd;

                if (bdasign && cdbsign && acdsign) {
                    return true;
                }

                // The face the origin lies beyond is kept and the vertex opposite it removed, with
                // the direction pointing away from that vertex; the recursive call then treats the
                // triangle, pruning further but never returning true.
                if (!bdasign) {
                    simplex.RemoveAt(2);
                    direction = cdb * -signbda;
                }
                else if (!cdbsign) {
                    simplex.RemoveAt(1);
                    direction = acd * -signcdb;
                }
                else {
                    simplex.RemoveAt(0);
                    direction = bda * -signacd;
                }

                return Solve(simplex, ref direction);
            }

            return false;
        }
    }
}
