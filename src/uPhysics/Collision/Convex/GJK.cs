/*
 * Decides whether two convex shapes overlap by walking a simplex through their Minkowski
 * difference toward the origin, with VoronoiSolver pruning the simplex and choosing the next
 * direction after each support point. When VoronoiSolver reports the origin enclosed, MPR.Detect
 * supplies the contact, except in the boolean-only overload, which stops there. When the shapes
 * are apart, the velocity overload falls back to Distance, which tracks the closest point of a
 * four-point simplex and the matching points on each shape. Every loop gives up after
 * MAX_ITERATIONS steps and reports no contact.
 */
using System.Collections.Generic;
using UnityEngine;
using uPhysics.Math;

namespace uPhysics.Collision.Convex {
    public static class GJK {
        const int MAX_ITERATIONS = 20;

        /// <summary>
        /// Swept test: relativeVelo seeds the search and, once the shapes prove apart, goes to
        /// Distance to judge whether the motion closes the gap. Supports here include each shape's
        /// margin, while Distance uses plain supports.
        /// </summary>
        public static bool Overlap(ISupportMappable shape1, ISupportMappable shape2, Vector3 relativeVelo, out ContactData data) {
            data = new ContactData();
            List<Vector3> simplex = new List<Vector3>();
            simplex.Add(SupportWithMargin(shape1, shape2, relativeVelo));
            Vector3 direction = -relativeVelo;
            for (int i = 0; i < MAX_ITERATIONS; i++) {
                Vector3 point = SupportWithMargin(shape1, shape2, direction);
                simplex.Add(point);
                // The newest support got no further than the origin along the search direction, so
                // the margined shapes are apart now and only the motion can bring them together.
                if (Vector3.Dot(point, direction) < 0) { 
                    return Distance(shape1, shape2, relativeVelo, out data); 
                }
                // Solve prunes the simplex in place and rewrites direction; true means the
                // four-point simplex passed its enclosure test.
                if (VoronoiSolver.Solve(simplex, ref direction)) {
                    float dist;
                    // MPR's penetration depth is dropped, and its result, not GJK's, decides the
                    // return value.
                    return MPR.Detect(shape1, shape2,out data.contactA,out data.contactB,out data.normal,out dist);
                }
            }
           
            return false;
        }

        /// <summary>
        /// The first support is taken along the line from shape2's centre toward shape1's, then the
        /// search turns back toward the origin; separated shapes return false with data left
        /// default.
        /// </summary>
        public static bool Overlap(ISupportMappable shape1, ISupportMappable shape2, out ContactData data) {
            data = new ContactData();
            Vector3 direction = shape1.center - shape2.center;
            List<Vector3> simplex = new List<Vector3> ();
            simplex.Add(Support(shape1, shape2, direction));
            direction = -direction;
            for (int i = 0; i < MAX_ITERATIONS; i++) {
                Vector3 point = Support(shape1, shape2, direction);
                simplex.Add(point);
                if(Vector3.Dot(point, direction) < 0){ return false; }
                if (VoronoiSolver.Solve (simplex, ref direction)) {
                    float dist;
                    return MPR.Detect(shape1, shape2,out data.contactA,out data.contactB,out data.normal,out dist);
                }
            }
           
            return false;
        }

        public static bool Overlap(ISupportMappable shape1, ISupportMappable shape2) {
            Vector3 direction = shape1.center - shape2.center;
            List<Vector3> simplex = new List<Vector3> ();
            simplex.Add(Support(shape1, shape2, direction));
            direction = -direction;
            for (int i = 0; i < MAX_ITERATIONS; i++) {
                Vector3 point = Support(shape1, shape2, direction);
                simplex.Add(point);
                if(Vector3.Dot(point, direction) < 0){ return false; }
                if (VoronoiSolver.Solve (simplex, ref direction)) {
                    return true;
                }
            }
            
            return false;
        }

        /// <summary>
        /// Seeds a tetrahedron from four directions: relativeVelo, its reverse, one built from the
        /// first edge and the origin, and the normal of the first three points. pointsA and pointsB
        /// hold each shape's support at the same index as its simplex point, so weights found on
        /// the simplex carry over to each shape.
        /// </summary>
        public static bool Distance(ISupportMappable shape1, ISupportMappable shape2, Vector3 relativeVelo, out ContactData data) {
            data = new ContactData();
            List<Vector3> simplex = new List<Vector3>();
            List<Vector3> pointsA = new List<Vector3>();
            List<Vector3> pointsB = new List<Vector3>();
            Vector3 p1 = shape1.SupportMapping(relativeVelo);
            Vector3 p2 = shape2.SupportMapping(-relativeVelo);
            simplex.Add(p1 - p2);
            pointsA.Add(p1);
            pointsB.Add(p2);

            Vector3 direction = -relativeVelo;
            p1 = shape1.SupportMapping(direction);
            p2 = shape2.SupportMapping(-direction);
            simplex.Add(p1 - p2);
            pointsA.Add(p1);
            pointsB.Add(p2);

            direction = simplex[1] - simplex[0];
            direction = direction.TripleProduct(-(simplex[0]));
            p1 = shape1.SupportMapping(direction);
            p2 = shape2.SupportMapping(-direction);
            simplex.Add(p1 - p2);
            pointsA.Add(p1);
            pointsB.Add(p2);

            direction = Vector3.Cross(simplex[0] - simplex[1], simplex[0] - simplex[2]);
            p1 = shape1.SupportMapping(direction);
            p2 = shape2.SupportMapping(-direction);
            simplex.Add(p1 - p2);
            pointsA.Add(p1);
            pointsB.Add(p2);

            Vector3 lastPoint = simplex[3];
            for (int i = 0; i < MAX_ITERATIONS; i++) {
                int removeIndex;
                float u, v, w;
                // ClosestPointSolver gives the simplex point nearest the origin, the index of the
                // vertex not needed for it, and three weights; negating that point aims the next
                // support at the origin.
                direction = -ClosestPointSolver.Solve(simplex, out removeIndex, out u, out v, out w);
                // The simplex reaches the origin, so the shapes touch now; data is returned still
                // default.
                if (direction.IsNearZero()) {
                    return true;
                }
                p1 = shape1.SupportMapping(direction);
                p2 = shape2.SupportMapping(-direction);
                Vector3 newPoint = p1 - p2;
                float length = direction.magnitude;
                // Normalised so the progress test compares distances along a unit direction: a new
                // point projecting to 3.000004 against a last point at 3.0 gains under 1e-05 and
                // ends the search.
                direction /= length;

                if (direction.Dot(newPoint) - direction.Dot(lastPoint) < 1e-05f) {
                    // Each case pairs u, v and w with the three vertices left after dropping
                    // removeIndex, in the order shown, and applies the same weights to both
                    // shapes' supports.
                    switch (removeIndex) {
                        case 0:
                            data.contactA = pointsA[1] * u + pointsA[3] * v + pointsA[2] * w;
                            data.contactB = pointsB[1] * u + pointsB[3] * v + pointsB[2] * w;
                            break;
                        case 1:
                            data.contactA = pointsA[0] * u + pointsA[2] * v + pointsA[3] * w;
                            data.contactB = pointsB[0] * u + pointsB[2] * v + pointsB[3] * w;
                            break;
                        case 2:
                            data.contactA = pointsA[0] * u + pointsA[3] * v + pointsA[1] * w;
                            data.contactB = pointsB[0] * u + pointsB[3] * v + pointsB[1] * w;
                            break;
                        case 3:
                            data.contactA = pointsA[0] * u + pointsA[1] * v + pointsA[2] * w;
                            data.contactB = pointsB[0] * u + pointsB[1] * v + pointsB[2] * w;
                            break;
                    }
                    // The normal runs from the point on shape2 to the point on shape1, and dist is
                    // the gap between them.
                    data.normal = data.contactA - data.contactB;
                    float dist = data.normal.magnitude;
                    data.normal /= dist;
                    // Rejects the hit when the velocity's approach along the normal is shorter
                    // than the gap.
                    if (-data.normal.Dot(relativeVelo) < dist) { return false; }
                    data.contactA -= shape1.center;
                    data.contactB -= shape2.center;
                    return true;
                }

                // The dropped vertex leaves all three lists at the same index and the new support
                // is appended, keeping the lists aligned and the simplex at four points.
                simplex.RemoveAt(removeIndex);
                pointsA.RemoveAt(removeIndex);
                pointsB.RemoveAt(removeIndex);
                simplex.Add(newPoint);
                pointsA.Add(p1);
                pointsB.Add(p2);
                lastPoint = simplex[3];
            }

            return false;
        }

        static Vector3 Support(ISupportMappable shape1, ISupportMappable shape2, Vector3 dir) {
            return shape1.SupportMapping(dir) - shape2.SupportMapping(-dir);
        }

        static Vector3 SupportWithMargin(ISupportMappable shape1, ISupportMappable shape2, Vector3 dir) {
            return shape1.SupportMappingWithMargin(dir) - shape2.SupportMappingWithMargin(-dir);
        }
    }
}
