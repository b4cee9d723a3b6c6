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
            
            // Each portal vertex pN is bN - aN, the supports aN on A and bN on B; w0 to w3 weight
            // the centres and portal vertices 1 to 3.
            Vector3 a1 = shapeA.SupportMapping(dir);
            Vector3 b1 = shapeB.SupportMapping(normal);
            
            Vector3 p1 = b1 - a1;
            // The first support point is not past the origin, so the shapes are apart.
            if (p1.Dot(normal) <= 0f) { return false; }
          
            normal = p1.Cross(dir);
            
            // The origin lies on the line through the centre ray, so the first point already gives
            // the normal and depth.
            if (normal.IsNearZero()) { 
                pointB = p1 - dir;
                normal = pointB.normalized;
                penetration = normal.Dot(b1 - a1);
                pointA = a1 - center1;
                pointB = b1 - center2;
                return true; 
            }
          
            Vector3 a2 = shapeA.SupportMapping(-normal);
            Vector3 b2 = shapeB.SupportMapping(normal);
            Vector3 p2 = b2 - a2;
            if (normal.Dot(p2) <= 0f) { return false; }
           
            normal = (p1 - dir).Cross(p2 - dir);
            // Flips the winding so the portal normal always faces away from the interior point.
            if (dir.Dot(normal) > 0f) {
                p1.SwapWith(ref p2);
                a1.SwapWith(ref a2);
                b1.SwapWith(ref b2);
                normal = -normal;
            }

            int passes = 0;
            // Phase one rotates the triangle until the centre ray passes through it. It is capped
            // at MAX_ITERATIONS + 1 passes.
            while (passes++ <= MAX_ITERATIONS) {
                Vector3 a3 = shapeA.SupportMapping(-normal);
                Vector3 b3 = shapeB.SupportMapping(normal);
                Vector3 p3 = b3 - a3;
                if (normal.Dot(p3) <= 0f) { return false; }

                if (dir.Dot(p1.Cross(p3)) < 0f) {
                    p2 = p3;
                    a2 = a3;
                    b2 = b3;
                    normal = (p1 - dir).Cross(p3 - dir);
                    continue;
                }
                
                if (dir.Dot(p3.Cross(p2)) < 0f) {
                    p1 = p3;
                    a1 = a3;
                    b1 = b3;
                    normal = (p3 - dir).Cross(p2 - dir);
                    continue;
                }

                //at this point, we have a portal that contains origin. refine until it does not get closer to boundaries of minkowski sum.
                bool hit = false;
                // The counter is reset, so the refinement phase gets its own iteration budget.
                passes = 0; 
                while (passes++ <= MAX_ITERATIONS) {
                    normal = (p2 - p1).Cross(p3 - p1).normalized;
                    //if new normal faces origin, there should be an intersection.
                    if (p1.Dot(normal) >= 0f && !hit) { hit = true; }

                    Vector3 a4 = shapeA.SupportMapping(-normal);
                    Vector3 b4 = shapeB.SupportMapping(normal);
                    Vector3 p4 = b4 - a4;
                    penetration = normal.Dot(p4);
                    // Stops once the boundary moves less than 1e-05 beyond the portal, the
                    // support no longer lies past the origin, or the budget is spent.
                    if (normal.Dot(p4 - p3) <= 1e-05f || penetration <= 0f || passes > MAX_ITERATIONS) {
                        if (hit) {
                            float w0 = p1.ScalarTriple(p2, p3);
                            float w1 = p3.ScalarTriple(p2, dir);
                            float w2 = dir.ScalarTriple(p1, p3);
                            float w3 = p2.ScalarTriple(p1, dir);
                            // Barycentric weights of the origin's projection in the tetrahedron.
                            // When they sum to 0 or less, the portal face projected along the
                            // normal is used instead.
                            float wSum = w0 + w1 + w2 + w3;
                            if (wSum <= 0f) {
                                w0 = 0f;
                                w1 = p2.ScalarTriple(p3, normal);
                                w2 = p3.ScalarTriple(p1, normal);
                                w3 = p1.ScalarTriple(p2, normal);
                                wSum = w1 + w2 + w3;
                            }
                            float wInverse = 1f / wSum;
                            //compute contact points...
                            Vector3 contact = (center1 * w0 + a1 * w1 + a2 * w2 + a3 * w3 +
                                               center2 * w0 + b1 * w1 + b2 * w2 + b3 * w3) * wInverse * 0.5f;
                            // A round shape touches only at its deepest point along the normal,
                            // so the contact goes to whichever shape's deepest point lies nearer.
                            contact = (a4 - contact).sqrMagnitude < (b4 - contact).sqrMagnitude ? a4 + normal * (penetration * 0.5f) : b4 - normal * (penetration * 0.5f);
                            // Contact is the mid-point; each shape's point is offset by half the
                            // depth along the normal and made relative to that shape's centre.
                            pointA = contact - (normal*penetration * 0.5f) - center1;
                            pointB = contact + (normal * penetration * 0.5f) - center2;
                        }
                        return hit;
                    }

                    // Replaces the portal vertex on the side that keeps the centre ray inside the
                    // new triangle.
                    if (p4.ScalarTriple(dir, p1) >= 0f) {
                        if (p4.ScalarTriple(dir, p2) >= 0f) {
                            p1 = p4;
                            b1 = b4;
                            a1 = a4;
                        }
                        else {
                            p3 = p4;
                            a3 = a4;
                            b3 = b4;
                        }
                    }
                    else {
                        if (p4.ScalarTriple(dir, p3) >= 0f) { p2 = p4; a2 = a4; b2 = b4; }
                        else { p1 = p4; b1 = b4; a1 = a4; }
                    }
                 }
            }

            return false;
        }
    }
}
