/*
 * Overlap and sweep tests for shape pairs, each returning contact data, or null for no contact.
 * ConvexConvex hands any pair to GJK, while the sphere tests solve their pairs in closed form,
 * giving contact points relative to each shape's centre and a unit normal from the second shape
 * toward the first.
 */
using UnityEngine;
using uPhysics.Collision.Convex;
using uPhysics.Math;
using uPhysics.Shapes;

namespace uPhysics.Collision {
    /// <summary>
    /// The casts throw if a shape does not implement ISupportMappable; Sweep passes delta as the
    /// relative velocity of the swept GJK test.
    /// </summary>
    public static class ConvexConvex {
        public static ContactData Overlap(CollisionShape a, CollisionShape b) {
            ContactData result;
            return GJK.Overlap((ISupportMappable)a, (ISupportMappable)b, out result) ? result : null;
        }

        public static ContactData Sweep(CollisionShape a, CollisionShape b, Vector3 delta) {
            ContactData result;
            return GJK.Overlap((ISupportMappable)a, (ISupportMappable)b, delta, out result) ? result : null;
        }
    }

    public class SphereCapsule : INarrowPhase {
        public ContactData Overlap(CollisionShape a, CollisionShape b) {
            SphereShape sA = a as SphereShape;
            CapsuleShape cB = b as CapsuleShape;
            uPSegment segment = cB.endcaps;
            float radA = sA.radius;
            float radB = cB.radius;
            float rad = radA + radB;
            rad *= rad;
            Vector3 ca = sA.center;
            Vector3 cl = uPMath.ClosestPoint_PointSegment(ca,segment);
            Vector3 l2s = ca - cl;
            // Squared distances avoid a square root, and the 1e-05 slack counts near-touching as
            // contact. Radii 1 and 0.5 give rad 2.25; a centre 1.5 from the segment gives 2.25 -
            // 2.25 = 0, a contact.
            if (l2s.sqrMagnitude - rad >= 1e-05f) { return null; }
            // A sphere centre on the capsule axis takes a side across the axis, as near as any.
            if (l2s.IsNearZero()) { l2s = Vector3.Cross(segment.ab, Vector3.up); }
            if (l2s.IsNearZero()) { l2s = Vector3.right; }
            l2s.Normalize();
            // The sphere's contact is its surface point facing the capsule; the capsule's is the
            // segment point pushed out by its radius toward the sphere.
            return new ContactData(l2s * -radA, cl - cB.center + l2s * radB, l2s);
        }

        public ContactData Sweep(CollisionShape a, CollisionShape b, Vector3 delta) {
            SphereShape sA = a as SphereShape;
            CapsuleShape cB = b as CapsuleShape;
            uPSegment deltaRay = new uPSegment(sA.center, true, delta);
            uPSegment segment = cB.endcaps;
            float r = sA.radius + cB.radius;
            Vector3 entry;
            float timeOfIntersection;
            // The sphere centre's path is cast against a capsule of radius r; a time at most 1
            // lies within this step's delta, and entry is where the centre sits at contact.
            if (uPRaycastingMath.IntersectSegmentCapsule(deltaRay, segment, r, out entry, out timeOfIntersection) && timeOfIntersection <= 1f) {
                Vector3 cl = uPMath.ClosestPoint_PointSegment(entry, segment);
                Vector3 l2s = entry - cl;
                if (l2s.IsNearZero()) { l2s = Vector3.Cross(segment.ab, Vector3.up); }
                if (l2s.IsNearZero()) { l2s = Vector3.right; }
                l2s.Normalize();
                return new ContactData(l2s * -sA.radius, cl - cB.center + l2s * cB.radius, l2s);
            }

            return null;
        }
    }

    public class SphereSphere : INarrowPhase {
        public ContactData Overlap(CollisionShape a, CollisionShape b) {
            SphereShape sA = a as SphereShape;
            SphereShape sB = b as SphereShape;
            float r = sA.radius + sB.radius;
            Vector3 rel = sA.center - sB.center;
            if (rel.sqrMagnitude - r * r >= 1e-05f) {
                return null;
            }

            // Coincident centres take the x axis, as near as any other.
            if (rel.IsNearZero()) { rel = Vector3.right; }
            rel.Normalize();
            return new ContactData(rel * -sA.radius, rel * sB.radius, rel);
        }

        public ContactData Sweep(CollisionShape a, CollisionShape b, Vector3 delta) {
            SphereShape sA = a as SphereShape;
            SphereShape sB = b as SphereShape;
            float r = sA.radius + sB.radius;
            Vector3 b1 = sB.center;
            Vector3 c1 = sA.center;
            Vector3 rel = c1 - b1;
            float dvDv = delta.sqrMagnitude;
            float v = delta.Dot(rel);
            float aa = rel.sqrMagnitude - r * r;
            // t is the earlier root of |rel + t*delta|^2 = r^2. For rel (5,0,0), delta (-10,0,0)
            // and r 2: dvDv 100, v -50, aa 21, square root 20, so t = 0.3 and the centre reaches
            // (2,0,0). A negative discriminant makes t NaN, which fails the test below.
            float t = (-v - Mathf.Sqrt(v * v - dvDv * aa)) / dvDv;
            // A negative t is accepted only for spheres that already overlap at the start; apart,
            // it means both roots lie behind and the spheres never meet.
            if (t <= 1f && (t >= 0f || aa < 0f)) {
                c1 += delta * t;
                Vector3 rel2 = (c1 - b1).normalized;
                return new ContactData(rel2 * -sA.radius, rel2 * sB.radius, rel2);
            }

            return null;
        }
    }
}
