using UnityEngine;
using uPhysics.Math;

namespace uPhysics.Collision.Convex {
    /// <summary>
    /// Minkowski Portal Refinement: finds a portal between the centre ray and the origin, then
    /// pushes it outwards to measure penetration.
    /// </summary>
    public class MPR {
        const int MAX_ITERATIONS = 34;
 
        public static bool Detect(ISupportMappable shapeA, ISupportMappable shapeB,out Vector3 pointA,out Vector3 pointB, out Vector3 normal, out float penetration) {
            normal = pointB = pointA = Vector3.zero;
            penetration = 0f;
            
            Vector3 center1 = shapeA.center;
            Vector3 center2 = shapeB.center;
            
            Vector3 dir = center2 - center1;
            // Coincident centres leave no ray, so a tiny x axis is used instead, long enough for the
            // support mappings to normalise.
            if (dir.IsNearZero()) { dir = new Vector3(1e-04f, 0, 0); }
            normal = -dir;
            
            Vector3 v2 = shapeA.SupportMapping(dir);
            Vector3 v1 = shapeB.SupportMapping(normal);
            
            Vector3 v0 = v1 - v2;
            // The first support point is not past the origin, so the shapes are apart.
            if (v0.Dot(normal) <= 0f) { return false; }
          
            normal = v0.Cross(dir);
            
            // The origin lies on the line through the centre ray, so the first point already gives
            // the normal and depth.
            if (normal.IsNearZero()) { 
                pointB = v0 - dir;
                normal = pointB.normalized;
                penetration = normal.Dot(v1 - v2);
                pointA = v2 - center1;
                pointB = v1 - center2;
                return true; 
            }
          
            Vector3 v3 = shapeA.SupportMapping(-normal);
            Vector3 v4 = shapeB.SupportMapping(normal);
            Vector3 v1v2 = v4 - v3;
            if (normal.Dot(v1v2) <= 0f) { return false; }
           
            normal = (v0 - dir).Cross(v1v2 - dir);
            // Flips the winding so the portal normal always faces away from the interior point.
            if (dir.Dot(normal) > 0f) {
                v0.SwapWith(ref v1v2);
                v2.SwapWith(ref v3);
                v1.SwapWith(ref v4);
                normal = -normal;
            }

            int phase2count = 0;
            // Phase one rotates the triangle until the centre ray passes through it. It is capped
            // at MAX_ITERATIONS + 1 passes.
            while (phase2count++ <= MAX_ITERATIONS) {
                Vector3 v4v0 = shapeA.SupportMapping(-normal);
                Vector3 v4v1 = shapeB.SupportMapping(normal);
                Vector3 v4v2 = v4v1 - v4v0;
                if (normal.Dot(v4v2) <= 0f) { return false; }

                if (dir.Dot(v0.Cross(v4v2)) < 0f) {
                    v1v2 = v4v2;
                    v3 = v4v0;
                    v4 = v4v1;
                    normal = (v0 - dir).Cross(v4v2 - dir);
                    continue;
                }
                
                if (dir.Dot(v4v2.Cross(v1v2)) < 0f) {
                    v0 = v4v2;
                    v2 = v4v0;
                    v1 = v4v1;
                    normal = (v4v2 - dir).Cross(v1v2 - dir);
                    continue;
                }

                //at this point, we have a portal that contains origin. refine until it does not get closer to boundaries of minkowski sum.
                bool hit = false;
                // The counter is reset, so the refinement phase gets its own iteration budget.
                phase2count = 0; 
                while (phase2count++ <= MAX_ITERATIONS) {
                    normal = (v1v2 - v0).Cross(v4v2 - v0).normalized;
                    //if new normal faces origin, there should be an intersection.
                    if (v0.Dot(normal) >= 0f && !hit) { hit = true; }

                    Vector3 v3v4 = shapeA.SupportMapping(-normal);
                    Vector3 v5v6 = shapeB.SupportMapping(normal);
                    Vector3 v5v6v3v4 = v5v6 - v3v4;
                    penetration = normal.Dot(v5v6v3v4);
                    // Stops once the boundary moves less than 1e-05 beyond the portal, the
                    // support no longer lies past the origin, or the budget is spent.
                    if (normal.Dot(v5v6v3v4 - v4v2) <= 1e-05f || penetration <= 0f || phase2count > MAX_ITERATIONS) {
                        if (hit) {
                            float v0v1v2 = v0.ScalarTriple(v1v2, v4v2);
                            float v1v2v3 = v4v2.ScalarTriple(v1v2, dir);
                            float v2v0v3 = dir.ScalarTriple(v0, v4v2);
                            float v1v0v3 = v1v2.ScalarTriple(v0, dir);
                            // Barycentric weights of the origin's projection in the tetrahedron.
                            // When they sum to 0 or less, the portal face projected along the
                            // normal is used instead.
                            float vSum = v0v1v2 + v1v2v3 + v2v0v3 + v1v0v3;
                            if (vSum <= 0f) {
                                v0v1v2 = 0f;
                                v1v2v3 = v1v2.ScalarTriple(v4v2, normal);
                                v2v0v3 = v4v2.ScalarTriple(v0, normal);
                                v1v0v3 = v0.ScalarTriple(v1v2, normal);
                                vSum = v1v2v3 + v2v0v3 + v1v0v3;
                            }
                            float vInverse = 1f / vSum;
                            //compute contact points...
                            Vector3 contact = (center1 * v0v1v2 + v2 * v1v2v3 + v3 * v2v0v3 + v4v0 * v1v0v3 +
                                               center2 * v0v1v2 + v1 * v1v2v3 + v4 * v2v0v3 + v4v1 * v1v0v3) * vInverse * 0.5f;
                            // A round shape touches only at its deepest point along the normal,
                            // so the contact goes to whichever shape's deepest point lies nearer.
                            contact = (v3v4 - contact).sqrMagnitude < (v5v6 - contact).sqrMagnitude ? v3v4 + normal * (penetration * 0.5f) : v5v6 - normal * (penetration * 0.5f);
                            // Contact is the mid-point; each shape's point is offset by half the
                            // depth along the normal and made relative to that shape's centre.
                            pointA = contact - (normal*penetration * 0.5f) - center1;
                            pointB = contact + (normal * penetration * 0.5f) - center2;
                        }
                        return hit;
                    }

                    // Replaces the portal vertex on the side that keeps the centre ray inside the
                    // new triangle.
                    if (v5v6v3v4.ScalarTriple(dir, v0) >= 0f) {
                        if (v5v6v3v4.ScalarTriple(dir, v1v2) >= 0f) {
                            v0 = v5v6v3v4;
                            v1 = v5v6;
                            v2 = v3v4;
                        }
                        else {
                            v4v2 = v5v6v3v4;
                            v4v0 = v3v4;
                            v4v1 = v5v6;
                        }
                    }
                    else {
                        if (v5v6v3v4.ScalarTriple(dir, v4v2) >= 0f) { v1v2 = v5v6v3v4; v3 = v3v4; v4 = v5v6; }
                        else { v0 = v5v6v3v4; v1 = v5v6; v2 = v3v4; }
                    }
                 }
            }

            return false;
        }
    }
}
