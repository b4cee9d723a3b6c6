/*
 * Routes a pair of collision shapes to a handler registered for their exact types, trying the pair
 * as given, then reversed, then the general GJK path in ConvexConvex. Handlers are registered once
 * in the static constructor, keyed by the two types' hash codes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using uPhysics.Shapes;

namespace uPhysics.Collision{
    public static class NarrowphaseDispatcher {
        /// <summary>
        /// The first type's hash fills the upper bits, so (A, B) and (B, A) get different keys and
        /// each pair is stored only in its registered order.
        /// </summary>
        private static Dictionary<ulong, INarrowPhase> _narrowPhase;

        static NarrowphaseDispatcher() {
            _narrowPhase = new Dictionary<ulong, INarrowPhase>();
            RegisterTest(typeof(SphereShape), typeof(SphereShape), new SphereSphere());
            RegisterTest(typeof(SphereShape), typeof(CapsuleShape), new SphereCapsule());
        }

        /// <summary>
        /// Registering a pair again replaces the earlier handler. The key formula must match
        /// GetKeyHash or lookups miss.
        /// </summary>
        private static void RegisterTest(Type a, Type b, INarrowPhase narrowphase) {
            ulong hashCode = ((ulong)a.GetHashCode() << 32) + (ulong)b.GetHashCode();
            if (_narrowPhase.ContainsKey(hashCode)) {
                _narrowPhase[hashCode] = narrowphase;
            }
            else {
                _narrowPhase.Add(hashCode, narrowphase);
            }
        }

        public static ContactData Overlap(CollisionShape a, CollisionShape b) {
            ulong ab;
            ulong ba;
            GetKeyHash(a, b,out  ab, out ba);
            if (_narrowPhase.ContainsKey(ab)) {
                return _narrowPhase[ab].Overlap(a, b);
            }

            // Reversed match: arguments are swapped so the handler gets shapes in its registered
            // order, and the contact data is turned back to the caller's order.
            if (_narrowPhase.ContainsKey(ba)) {
                ContactData data = _narrowPhase[ba].Overlap(b, a);
                // A null result means no contact and is passed through unswapped.
                return data == null ? null : new ContactData(data.contactB, data.contactA, -data.normal);
            }

            return ConvexConvex.Overlap(a,b);
        }

        public static ContactData Sweep(CollisionShape a, CollisionShape b, Vector3 delta) {
            ulong ab;
            ulong ba;
            GetKeyHash(a, b, out ab, out ba);
            if (_narrowPhase.ContainsKey(ab)) {
                return _narrowPhase[ab].Sweep(a, b, delta);
            }

            // The delta moves a, so b moves by -delta relative to a.
            if (_narrowPhase.ContainsKey(ba)) {
                ContactData data = _narrowPhase[ba].Sweep(b, a, -delta);
                return data == null ? null : new ContactData(data.contactB, data.contactA, -data.normal);
            }

            return ConvexConvex.Sweep(a, b, delta);
        }

        private static void GetKeyHash(CollisionShape a, CollisionShape b, out ulong hash1, out ulong hash2) {
            hash1 = ((ulong)a.GetType().GetHashCode() << 32) + (ulong)b.GetType().GetHashCode();
            hash2 = ((ulong)b.GetType().GetHashCode() << 32) + (ulong)a.GetType().GetHashCode();
        }

        /// <summary>
        /// Returns the handler without saying whether the pair matched reversed, so the caller must
        /// order the shapes itself; gives null when neither order is registered, because the
        /// ConvexConvex fallback is not returned.
        /// </summary>
        public static INarrowPhase GetNarrowphase(CollisionShape a, CollisionShape b) {
            ulong ab;
            ulong ba;
            GetKeyHash(a, b, out ab, out ba);
            if (_narrowPhase.ContainsKey(ab)) {
                return _narrowPhase[ab];
            }

            if (_narrowPhase.ContainsKey(ba)) {
                return _narrowPhase[ba];
            }

            return null;
        }
    }
}
