/*
 * Answers yes-or-no overlap questions for trigger shapes. Sphere pairs, and a sphere against a box
 * or capsule, are solved directly with squared distances. Box pairs and general convex hulls go to
 * GJK.Overlap through their support mappings. Decompositions are tested hull by hull and return at
 * the first hit. Each method casts its CollisionShape arguments to the types it expects, so a
 * mismatched pairing throws InvalidCastException, and the closed-form tests count touching as
 * overlap.
 */
using UnityEngine;
using uPhysics.Collision.Convex;
using uPhysics.Shapes;

namespace uPhysics.Math {
    /// <summary>
    /// Boolean overlap tests for triggers: pairs of shapes, and a point inside a shape. The general
    /// convex cases run GJK; a decomposition overlaps when one of its hulls does.
    /// </summary>
    public static class uPTriggerMath {
        public static bool Sphere_Sphere(CollisionShape a, CollisionShape b) {
            SphereShape sA = (SphereShape)a, sB = (SphereShape)b;
            float r = sA.radius + sB.radius;
            // Squared distances avoid a square root. Radii 1 and 2 with centres 3 apart give 9 <=
            // 9, so touching spheres overlap.
            return (sA.center - sB.center).sqrMagnitude <= r * r;
        }

        public static bool Sphere_Box(CollisionShape sphere, CollisionShape box) {
            SphereShape s = (SphereShape)sphere;
            // The sphere overlaps when the box comes within its radius, with both sides compared
            // as squares.
            return SqrDistanceToBox((BoxShape)box, s.center) <= s.sqrRadius;
        }

        public static bool Sphere_Capsule(CollisionShape sphere, CollisionShape capsule) {
            SphereShape s = (SphereShape)sphere;
            CapsuleShape c = (CapsuleShape)capsule;
            float r = s.radius + c.radius;
            // The capsule is treated as its end-cap segment swollen by its radius, so the distance
            // is measured to the nearest point on that segment.
            return (s.center - uPMath.ClosestPoint_PointSegment(s.center, c.endcaps)).sqrMagnitude <= r * r;
        }

        public static bool Box_Box(CollisionShape a, CollisionShape b) {
            return Convex_Convex(a, b);
        }

        public static bool Decomposition_Decomposition(CollisionShape a, CollisionShape b) {
            // Every hull of a is tested against all of b, so the worst case is hulls of a times
            // hulls of b GJK runs.
            foreach(ConvexHullShape hull in (ComposedConvexShape)a) {
                if(Convex_Decomposition(b, hull)) {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The decomposition comes first, the convex shape second.
        /// </summary>
        public static bool Convex_Decomposition(CollisionShape decomposition, CollisionShape convex) {
            foreach(ConvexHullShape hull in (ComposedConvexShape)decomposition) {
                if(Convex_Convex(hull, convex)) {
                    return true;
                }
            }
            return false;
        }

        public static bool Convex_Convex(CollisionShape a, CollisionShape b) {
            // Both shapes must implement ISupportMappable, or the cast throws.
            return GJK.Overlap((ISupportMappable)a, (ISupportMappable)b);
        }

        public static bool OriginInSphere(CollisionShape shape, Vector3 point) {
            SphereShape s = (SphereShape)shape;
            return (point - s.center).sqrMagnitude <= s.sqrRadius;
        }

        public static bool OriginInCapsule(CollisionShape shape, Vector3 point) {
            CapsuleShape c = (CapsuleShape)shape;
            return (point - uPMath.ClosestPoint_PointSegment(point, c.endcaps)).sqrMagnitude <= c.sqrRadius;
        }

        public static bool OriginInBox(CollisionShape shape, Vector3 point) {
            // Zero means the point lies within the half-size on all three axes, so a point on a
            // face counts as inside.
            return SqrDistanceToBox((BoxShape)shape, point) <= 0f;
        }

        public static bool OriginInDecomposition(CollisionShape shape, Vector3 point) {
            foreach(ConvexHullShape hull in (ComposedConvexShape)shape) {
                if(OriginInConvex(hull, point)) {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// GJK against a sphere of radius zero at the point.
        /// </summary>
        public static bool OriginInConvex(CollisionShape shape, Vector3 point) {
            return GJK.Overlap((ISupportMappable)shape, new SphereShape(0f, point));
        }

        /// <summary>
        /// Squared distance from the point to the box, 0 inside it.
        /// </summary>
        static float SqrDistanceToBox(BoxShape box, Vector3 point) {
            // Projects the offset onto each box axis box[i] and adds the square of whatever
            // exceeds the half-size on that axis. For an axis-aligned box with unit axes and
            // half-size (1,1,1), an offset of (3, 0.5, 0) gives excesses 2, -0.5 and -1, and a
            // result of 4.
            Vector3 d = point - box.center;
            Vector3 h = box.halfsize;
            float sqr = 0f;
            for(int i = 0; i < 3; ++i) {
                float excess = Mathf.Abs(d.Dot(box[i])) - h[i];
                if(excess > 0f) {
                    sqr += excess * excess;
                }
            }
            return sqr;
        }
    }
}
