/*
 * Picks an overlap test for a pair of collision shapes, or a point-containment test for one shape,
 * by looking up their exact runtime types in two tables filled once by the static constructor.
 * Pair tests are keyed by an ordered pair of types and looked up in both orders, so each unordered
 * pairing needs only one registration. Pairs with no entry fall back to the general convex-convex
 * test, and shapes with no point test fall back to the general convex one.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using uPhysics.Math;
using uPhysics.Shapes;

namespace uPhysics.Collision
{
    public static class TriggerDispatcher
    {
        /// <summary>
        /// Keys combine two type hash codes, with the first type's hash in the upper 32 bits, so
        /// the key depends on order: (Sphere, Box) and (Box, Sphere) are different keys.
        /// </summary>
        private static readonly Dictionary<UInt64, Func<CollisionShape, CollisionShape, bool>> _boundTrigger;
        /// <summary>
        /// Keyed by exact runtime type, so a subclass gets a specialised point test only if it is
        /// listed itself.
        /// </summary>
        private static Dictionary<Type, Func<CollisionShape, Vector3, bool>> _originTrigger;
        static TriggerDispatcher()
        {
            _boundTrigger = new Dictionary<UInt64, Func<CollisionShape, CollisionShape, bool>>();
            // Each pairing is registered for both the plain and the cached type, because lookup
            // uses GetType() and would not match a derived or sibling type.
            RegisterBoundTrigger(typeof(SphereShape), typeof(SphereShape),
                uPTriggerMath.Sphere_Sphere);
            RegisterBoundTrigger(typeof(CachedSphereShape), typeof(SphereShape),
                uPTriggerMath.Sphere_Sphere);
            RegisterBoundTrigger(typeof(SphereShape), typeof(CachedSphereShape),
                uPTriggerMath.Sphere_Sphere);
            RegisterBoundTrigger(typeof(CachedSphereShape), typeof(CachedSphereShape),
                uPTriggerMath.Sphere_Sphere);

            // Registered only with the sphere first; a (box, sphere) query is found through the
            // swapped key in BoundTrigger.
            RegisterBoundTrigger(typeof(SphereShape), typeof(BoxShape),
                uPTriggerMath.Sphere_Box);
            RegisterBoundTrigger(typeof(CachedSphereShape), typeof(BoxShape),
               uPTriggerMath.Sphere_Box);
            RegisterBoundTrigger(typeof(SphereShape), typeof(CachedBoxShape),
               uPTriggerMath.Sphere_Box);
            RegisterBoundTrigger(typeof(CachedSphereShape), typeof(CachedBoxShape),
               uPTriggerMath.Sphere_Box);

            RegisterBoundTrigger(typeof(SphereShape), typeof(CapsuleShape),
                uPTriggerMath.Sphere_Capsule);
            RegisterBoundTrigger(typeof(CachedSphereShape), typeof(CapsuleShape),
                uPTriggerMath.Sphere_Capsule);
            RegisterBoundTrigger(typeof(SphereShape), typeof(CachedCapsuleShape),
                uPTriggerMath.Sphere_Capsule);
            RegisterBoundTrigger(typeof(CachedSphereShape), typeof(CachedCapsuleShape),
                uPTriggerMath.Sphere_Capsule);



            RegisterBoundTrigger(typeof(BoxShape), typeof(BoxShape),
                uPTriggerMath.Box_Box);
            RegisterBoundTrigger(typeof(CachedBoxShape), typeof(BoxShape),
                uPTriggerMath.Box_Box);
            RegisterBoundTrigger(typeof(BoxShape), typeof(CachedBoxShape),
                uPTriggerMath.Box_Box);
            RegisterBoundTrigger(typeof(CachedBoxShape), typeof(CachedBoxShape),
                uPTriggerMath.Box_Box);

            // Every pairing below puts ComposedConvexShape first, so queries with it second are
            // served by the swap path.
            RegisterBoundTrigger(typeof(ComposedConvexShape), typeof(ComposedConvexShape),
                uPTriggerMath.Decomposition_Decomposition);

            RegisterBoundTrigger(typeof(ComposedConvexShape), typeof(SphereShape),
                uPTriggerMath.Convex_Decomposition);
            RegisterBoundTrigger(typeof(ComposedConvexShape), typeof(BoxShape),
                uPTriggerMath.Convex_Decomposition);
            RegisterBoundTrigger(typeof(ComposedConvexShape), typeof(CapsuleShape),
                uPTriggerMath.Convex_Decomposition);
            RegisterBoundTrigger(typeof(ComposedConvexShape), typeof(ConvexHullShape),
                uPTriggerMath.Convex_Decomposition);
            RegisterBoundTrigger(typeof(ComposedConvexShape), typeof(kDOPShape),
                uPTriggerMath.Convex_Decomposition);
            RegisterBoundTrigger(typeof(ComposedConvexShape), typeof(CachedSphereShape),
                uPTriggerMath.Convex_Decomposition);
            RegisterBoundTrigger(typeof(ComposedConvexShape), typeof(CachedBoxShape),
                uPTriggerMath.Convex_Decomposition);
            RegisterBoundTrigger(typeof(ComposedConvexShape), typeof(CachedCapsuleShape),
                uPTriggerMath.Convex_Decomposition);

            _originTrigger = new Dictionary<Type, Func<CollisionShape, Vector3, bool>>();
            _originTrigger.Add(typeof(SphereShape), uPTriggerMath.OriginInSphere);
            _originTrigger.Add(typeof(CachedSphereShape), uPTriggerMath.OriginInSphere);
            _originTrigger.Add(typeof(CapsuleShape), uPTriggerMath.OriginInCapsule);
            _originTrigger.Add(typeof(CachedCapsuleShape), uPTriggerMath.OriginInCapsule);
            _originTrigger.Add(typeof(BoxShape), uPTriggerMath.OriginInBox);
            _originTrigger.Add(typeof(CachedBoxShape), uPTriggerMath.OriginInBox);
            _originTrigger.Add(typeof(ComposedConvexShape), uPTriggerMath.OriginInDecomposition);

        }
        /// <summary>
        /// Later registrations of the same key replace earlier ones, so the last one for a pair
        /// wins.
        /// </summary>
        private static void RegisterBoundTrigger(Type a, Type b, Func<CollisionShape, CollisionShape, bool> test)
        {
            UInt64 hash = (UInt64)a.GetHashCode() << 32;
            hash += (UInt64)b.GetHashCode();
            if (_boundTrigger.ContainsKey(hash))
            {
                _boundTrigger[hash] = test;
            }
            else
            {
                _boundTrigger.Add(hash, test);
            }
        }
        /// <summary>
        /// A shape pair goes through three lookups. First it tries the (a, b) key and calls the
        /// test as (a, b). Then it tries the (b, a) key and calls the test with the arguments
        /// swapped, so the registered function always gets shapes in its registered order. For
        /// example, a BoxShape and a SphereShape misses the first key, hits the (SphereShape,
        /// BoxShape) key and calls Sphere_Box(sphere, box).
        /// </summary>
        public static bool BoundTrigger(CollisionShape a, CollisionShape b)
        {
            UInt64 hash1, hash2;
            GetKeyHash(a, b, out hash1, out hash2);
            if (_boundTrigger.ContainsKey(hash1))
            {
                return _boundTrigger[hash1].Invoke(a, b);
            }
            // For two shapes of the same type hash1 equals hash2, so the first lookup already
            // succeeded or this one also misses.
            if (_boundTrigger.ContainsKey(hash2))
            {
                return _boundTrigger[hash2].Invoke(b, a);
            }
            // Reached for any pair with no entry in either order, such as ConvexHullShape with
            // kDOPShape.
            return uPTriggerMath.Convex_Convex(a, b);
        }
        public static bool OriginTrigger(CollisionShape a, Vector3 origin)
        {
            if (_originTrigger.ContainsKey(a.GetType()))
            {
                return _originTrigger[a.GetType()].Invoke(a, origin);
            }
            // Reached for types not in _originTrigger, for example ConvexHullShape or kDOPShape.
            return uPTriggerMath.OriginInConvex(a, origin);
        }
        /// <summary>
        /// This builds keys the same way as RegisterBoundTrigger, which lookups need to match
        /// registrations. hash1 is the (a, b) order and hash2 is the (b, a) order.
        /// </summary>
        private static void GetKeyHash(CollisionShape a, CollisionShape b, out UInt64 hash1, out UInt64 hash2)
        {
            hash1 = (UInt64)a.GetType().GetHashCode() << 32;
            hash1 += (UInt64)b.GetType().GetHashCode();

            hash2 = (UInt64)b.GetType().GetHashCode() << 32;
            hash2 += (UInt64)a.GetType().GetHashCode();
        }
    }
}
