using UnityEngine;

namespace uPhysics.Math {
    /// <summary>
    /// Component-wise and vector-product helpers on Vector3, callable as extensions or statically.
    /// </summary>
    public static class Vector3Extension {
        public static Vector3 Scaled(this Vector3 a, Vector3 b) {
            return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        }

        /// <summary>
        /// Mathf.Sign per component, so a zero component gives 1 and picks a corner of a box.
        /// </summary>
        public static Vector3 Sign(this Vector3 v) {
            return new Vector3(Mathf.Sign(v.x), Mathf.Sign(v.y), Mathf.Sign(v.z));
        }

        public static Vector3 Added(this Vector3 v, float s) {
            return new Vector3(v.x + s, v.y + s, v.z + s);
        }

        public static float Max(this Vector3 v) {
            return Mathf.Max(v.x, Mathf.Max(v.y, v.z));
        }

        public static float Sum(this Vector3 v) {
            return v.x + v.y + v.z;
        }

        public static Vector3 Absolute(this Vector3 v) {
            return new Vector3(Mathf.Abs(v.x), Mathf.Abs(v.y), Mathf.Abs(v.z));
        }

        public static bool IsNearZero(this Vector3 v) {
            return v.sqrMagnitude < 1e-10f;
        }

        public static bool IsNormalized(this Vector3 v) {
            return Mathf.Abs(v.sqrMagnitude - 1f) < 1e-5f;
        }

        public static float Dot(this Vector3 a, Vector3 b) {
            return a.x * b.x + a.y * b.y + a.z * b.z;
        }

        public static Vector3 Cross(this Vector3 a, Vector3 b) {
            return Vector3.Cross(a, b);
        }

        /// <summary>
        /// (a x b) . c, the signed volume spanned by the three vectors.
        /// </summary>
        public static float ScalarTriple(this Vector3 a, Vector3 b, Vector3 c) {
            return Vector3.Cross(a, b).Dot(c);
        }

        /// <summary>
        /// (a x b) x a: perpendicular to a, on the side of b.
        /// </summary>
        public static Vector3 TripleProduct(this Vector3 a, Vector3 b) {
            return Vector3.Cross(Vector3.Cross(a, b), a);
        }

        /// <summary>
        /// Swaps the two variables; the ref receiver lets the caller's own variable change.
        /// </summary>
        public static void SwapWith(ref this Vector3 a, ref Vector3 b) {
            Vector3 t = a;
            a = b;
            b = t;
        }

        /// <summary>
        /// The sum of the three axes weighted by v's components: x*v.x + y*v.y + z*v.z.
        /// </summary>
        public static Vector3 CoordinateScale(Vector3 v, Vector3 xAxis, Vector3 yAxis, Vector3 zAxis) {
            return xAxis * v.x + yAxis * v.y + zAxis * v.z;
        }
    }

    public static class QuaternionExtension {
        public static Quaternion Inverse(this Quaternion q) {
            return Quaternion.Inverse(q);
        }
    }
}
