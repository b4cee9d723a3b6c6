/*
 * Estimates a contact normal for two shapes by probing the Minkowski difference a minus b along a
 * fixed set of directions and keeping the direction along which it extends least. Both overloads
 * run the same probe and write only data.contactNormal, leaving the other fields of data as the
 * caller passed them.
 */
using UnityEngine;
using uPhysics.Shapes;
using uPhysics.Math;

namespace uPhysics.Collision.Convex {
    public static class MinkowskiPenetrationSolver {
        /// <summary>
        /// Probe directions, fixed at class load and shared by every call; only one of these
        /// directions is ever stored as the normal, so the list sets how finely the normal can be
        /// chosen.
        /// </summary>
        private static Vector3[] _searchDirections = {
            new Vector3(0.0000000f, 1.0000000f, 0.0000000f),
            new Vector3(-0.5877860f, 0.8090170f, 0.0000000f),
            new Vector3(-0.2978455f, 0.8090170f, 0.5067257f),
            new Vector3(0.2978455f, 0.8090170f, 0.5067257f), 
            new Vector3(0.5877860f, 0.8090170f, 0.0000000f),
            new Vector3(0.2978455f, 0.8090170f, -0.5067257f),
            new Vector3(-0.2978455f, 0.8090170f, -0.5067257f), 
            new Vector3(-0.7366823f, 0.4999950f, 0.4552995f),
            new Vector3(0.0000000f, 0.4999950f, 0.8660245f), 
            new Vector3(0.7366823f, 0.4999970f, 0.4552995f),
            new Vector3(0.7366823f, 0.4999950f, -0.4552995f),
            new Vector3(0.0000000f, 0.4999950f, -0.8660245f),
            new Vector3(-0.7366823f, 0.4999970f, -0.4552995f), 
            new Vector3(-0.9510580f, 0.3090130f, 0.0000000f),
            new Vector3(-0.4726856f, 0.3090130f, 0.8252780f), 
            new Vector3(0.4726856f, 0.3090130f, 0.8252780f),
            new Vector3(0.9510580f, 0.3090130f, 0.0000000f),
            new Vector3(0.4726856f, 0.3090130f, -0.8252780f),
            new Vector3(-0.4726856f, 0.3090130f, -0.8252780f), 
            new Vector3(-0.8506480f, 0.0000000f, -0.5257360f),
            new Vector3(-0.8506480f, 0.0000000f, 0.5257360f),
            new Vector3(-0.0000000f, 0.0000000f, 1.0000000f), 
            new Vector3(0.8506480f, 0.0000000f, 0.5257360f),
            new Vector3(0.8506480f, 0.0000000f, -0.5257360f), 
            new Vector3(-0.0000000f, 0.0000000f, -1.0000000f),
            new Vector3(-0.9510580f, -0.3090130f, 0.0000000f), 
            new Vector3(-0.4726856f, -0.3090130f, 0.8252780f),
            new Vector3(0.4726856f, -0.3090130f, 0.8252780f), 
            new Vector3(0.9510580f, -0.3090130f, 0.0000000f),
            new Vector3(0.4726856f, -0.3090130f, -0.8252780f),
            new Vector3(-0.4726856f, -0.3090130f, -0.8252780f), 
            new Vector3(-0.7366823f, -0.4999950f, 0.4552995f),
            new Vector3(0.0000000f, -0.4999950f, 0.8660245f),
            new Vector3(0.7366823f, -0.4999970f, 0.4552995f),
            new Vector3(0.7366823f, -0.4999950f, -0.4552995f),
            new Vector3(0.0000000f, -0.4999950f, -0.8660245f),
            new Vector3(-0.7366823f, -0.4999970f, -0.4552995f), 
            new Vector3(-0.5877860f, -0.8090170f, 0.0000000f),
            new Vector3(-0.2978455f, -0.8090170f, -0.5067257f), 
            new Vector3(0.2978455f, -0.8090170f, -0.5067257f),
            new Vector3(0.5877860f, -0.8090170f, 0.0000000f),
            new Vector3(0.2978455f, -0.8090170f, 0.5067257f), 
            new Vector3(-0.2978455f, -0.8090170f, 0.5067257f),
            new Vector3(-0.0000000f, -1.0000000f, 0.0000000f)
        };

        /// <summary>
        /// The smallest extent wins. With a strict less-than, the first of equal directions is
        /// kept, and minDist starting at float.MaxValue means the first direction is taken unless
        /// its extent is NaN or infinite.
        /// </summary>
        public static void GetCollisionData(CollisionShape a, CollisionShape b, ref CollisionData data) {
            int dirCount = _searchDirections.Length;
            float dist = 0f;
            float minDist = float.MaxValue;
            for (int i = 0; i < dirCount; ++i) {
                // Support of a along the direction minus support of b against it gives the
                // farthest point of a minus b that way.
                Vector3 v = a.SupportMapping(_searchDirections[i]) - b.SupportMapping(-_searchDirections[i]);
                // Each direction is scored on its own.
                dist = Vector3.Dot(v, _searchDirections[i]);
                // Extents of 0.8 along the first direction and 0.3 along a later one leave the
                // later one as the normal.
                if (dist < minDist) {
                    minDist = dist;
                    data.contactNormal = _searchDirections[i];
                }
            }
        }

        /// <summary>
        /// Picks the normal the same way as the overload above, scoring each direction by the
        /// extent of a minus b along it.
        /// </summary>
        public static void GetCollisionData(CollisionShape a, CollisionShape b, Vector3 relativeVelo, ref CollisionData data) {
            int dirCount = _searchDirections.Length;
            float dist = 0f;
            float minDist = float.MaxValue;
            for (int i = 0; i < dirCount; ++i) {
                Vector3 v = a.SupportMapping(_searchDirections[i]) - b.SupportMapping(-_searchDirections[i]);
                dist = Vector3.Dot(v, _searchDirections[i]);
                if (dist < minDist) {
                    minDist = dist;
                    data.contactNormal = _searchDirections[i];
                }
            }
        }
    }
}
