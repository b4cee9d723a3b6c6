/*
 * Point-in-collider tests built on Collider.Raycast, which only reports hits on the given
 * collider. IsPointInsideCollider picks a method by collider kind and hands non-convex meshes to
 * the six-ray IsPointInsideMeshCollider. IsPointAtColliderEdge checks whether the surface lies
 * just outside a point, along the line toward the bounds center.
 */
using UnityEngine;
// ReSharper disable once CheckNamespace

namespace IxdaRen.DynamicWaterSystem {
    #region Disable Resharper Inspections
    // ReSharper disable InconsistentNaming
    // ReSharper disable UseNullPropagation
    // ReSharper disable LoopCanBeConvertedToQuery
    // ReSharper disable BuiltInTypeReferenceStyle
    #endregion
    public static class ColliderTools {
        public static bool IsPointInsideCollider(Collider collider, Vector3 point) {
            RaycastHit hit;
            // For terrain, a point counts as inside when an upward ray no longer than the bounds
            // height hits the terrain, meaning the surface is above it.
            if (collider is TerrainCollider) {
                if (
                    !collider.Raycast(
                        new Ray(point, Vector3.up),
                        out hit,
                        collider.bounds.size.y
                    )
                ) {
                    return false;
                } 
            } else if (collider is MeshCollider && !((MeshCollider)collider).convex) {
                if (!IsPointInsideMeshCollider(collider, point)) {
                    return false;
                }
            } else {
                // For convex shapes, a ray starting inside does not hit the surface it starts
                // within, so a hit on the way to the center means the point is outside. A point
                // within 0.01 of the center counts as inside without casting.
                Vector3 dir = collider.bounds.center - point;
                float dist = dir.magnitude;
                if (dist > 0.01f &&
                    collider.Raycast(
                        new Ray(point, dir.normalized),
                        out hit,
                        dist
                    )
                ) {
                    return false;
                }
            }

            return true;
        }

        public static bool IsPointInsideMeshCollider(Collider collider, Vector3 point) {
            Vector3[] dirs = {
                Vector3.up,
                Vector3.down,
                Vector3.left,
                Vector3.right,
                Vector3.forward,
                Vector3.back
            };

            // Each ray starts 1000 units behind the point and ends at it. One axis with no surface
            // crossing marks the point outside, so all six must hit.
            foreach (Vector3 dir in dirs) {
                RaycastHit hit;
                if (!collider.Raycast(
                        new Ray(
                            point - (dir * 1000f),
                            dir
                        ),
                        out hit,
                        1000
                    )
                ) {
                    return false;
                }
            }

            return true;
        }

        public static bool IsPointAtColliderEdge(Collider collider, Vector3 point, float tolerance) {
            // For example, a tolerance of 1 gives a ray length of 0.71.
            tolerance *= 0.71f;
            RaycastHit hit;
            // The ray starts a tolerance farther out, runs toward the center and ends at the
            // point; a hit means the surface is within that distance outward. At the bounds center
            // dir is zero and the result is false.
            Vector3 dir = collider.bounds.center - point;
            Vector3 dirNormal = dir.normalized;
            return
                dir != Vector3.zero && 
                collider.Raycast(
                    new Ray(
                        point - (dirNormal * tolerance),
                        dirNormal
                    ),
                    out hit,
                    tolerance
                );
        }
    }
}
