using UnityEngine;
using uPhysics.Shapes;

namespace uPhysics.Math {
    public static class uPMath {
        /// <summary>
        /// The point of segment s nearest to p; a zero-length segment gives its start.
        /// </summary>
        public static Vector3 ClosestPoint_PointSegment(Vector3 p, uPSegment s) {
            float sqrLen = s.ab.sqrMagnitude;
            if(sqrLen < 1e-12f) {
                return s.a;
            }
            return s.a + s.ab * Mathf.Clamp((p - s.a).Dot(s.ab) / sqrLen, 0f, 1f);
        }
    }

    public static class uPRaycastingMath {
        /// <summary>
        /// First point where seg enters the capsule around capsuleAxis; t is its fraction along
        /// seg. A segment that starts inside hits at t = 0. Hits past the segment's end give t > 1.
        /// </summary>
        public static bool IntersectSegmentCapsule(uPSegment seg, uPSegment capsuleAxis, float radius, out Vector3 point, out float t) {
            point = seg.a;
            t = 0f;
            if((seg.a - uPMath.ClosestPoint_PointSegment(seg.a, capsuleAxis)).sqrMagnitude <= radius * radius) {
                return true;
            }

            float best = float.MaxValue;
            // The side: the part of the ray off the axis is solved against the radius, and the
            // hit counts only between the end caps.
            float sqrAxisLen = capsuleAxis.ab.sqrMagnitude;
            if(sqrAxisLen > 1e-12f) {
                Vector3 d = capsuleAxis.ab / Mathf.Sqrt(sqrAxisLen);
                Vector3 m = seg.a - capsuleAxis.a;
                Vector3 mPerp = m - d * m.Dot(d);
                Vector3 nPerp = seg.ab - d * seg.ab.Dot(d);
                float a = nPerp.sqrMagnitude;
                float b = mPerp.Dot(nPerp);
                float c = mPerp.sqrMagnitude - radius * radius;
                float disc = b * b - a * c;
                if(a > 1e-12f && disc >= 0f) {
                    float s = (-b - Mathf.Sqrt(disc)) / a;
                    float along = (m + seg.ab * s).Dot(d);
                    if(s >= 0f && along >= 0f && along * along <= sqrAxisLen) {
                        best = s;
                    }
                }
            }

            // The two cap spheres.
            best = Mathf.Min(best, RaySphere(seg, capsuleAxis.a, radius));
            best = Mathf.Min(best, RaySphere(seg, capsuleAxis.b, radius));
            if(best == float.MaxValue) {
                return false;
            }

            t = best;
            point = seg.a + seg.ab * t;
            return true;
        }

        static float RaySphere(uPSegment seg, Vector3 center, float radius) {
            Vector3 m = seg.a - center;
            float a = seg.ab.sqrMagnitude;
            float b = m.Dot(seg.ab);
            float disc = b * b - a * (m.sqrMagnitude - radius * radius);
            if(a < 1e-12f || disc < 0f) {
                return float.MaxValue;
            }
            float s = (-b - Mathf.Sqrt(disc)) / a;
            return s >= 0f ? s : float.MaxValue;
        }
    }

    public static class uPSupportMath {
        /// <summary>
        /// A world direction expressed along the box's own axes.
        /// </summary>
        public static Vector3 WorldOffsetToOBBSpace(Vector3 dir, BoxShape box) {
            return new Vector3(dir.Dot(box.xAxis), dir.Dot(box.yAxis), dir.Dot(box.zAxis));
        }
    }

    public static class uPCollisionMath {
        public static class Planes {
            public static class Discrete {
                /// <summary>
                /// The one point on all three planes; false when two of them are parallel.
                /// </summary>
                public static bool Plane_Plane_Plane(Plane a, Plane b, Plane c, out Vector3 p) {
                    Vector3 bc = b.normal.Cross(c.normal);
                    float denom = a.normal.Dot(bc);
                    if(Mathf.Abs(denom) < 1e-6f) {
                        p = Vector3.zero;
                        return false;
                    }

                    p = (bc * -a.distance + c.normal.Cross(a.normal) * -b.distance + a.normal.Cross(b.normal) * -c.distance) / denom;
                    return true;
                }
            }
        }
    }
}
