using UnityEngine;

namespace uPhysics.Math {
    /// <summary>
    /// A line segment from a to b; ab is b - a.
    /// </summary>
    public struct uPSegment {
        public Vector3 a;
        public Vector3 b;
        public Vector3 ab;

        /// <summary>
        /// With relative set, v is the offset from a to b; otherwise v is b itself.
        /// </summary>
        public uPSegment(Vector3 a, bool relative, Vector3 v) {
            this.a = a;
            b = relative ? a + v : v;
            ab = b - a;
        }

        public static uPSegment operator +(uPSegment s, Vector3 v) {
            return new uPSegment(s.a + v, true, s.ab);
        }

        public static uPSegment operator -(uPSegment s, Vector3 v) {
            return new uPSegment(s.a - v, true, s.ab);
        }
    }
}
