using UnityEngine;

namespace uPhysics.Collision.Convex {
    /// <summary>
    /// A convex shape as GJK and MPR see it: its center and its farthest point in a direction.
    /// </summary>
    public interface ISupportMappable {
        Vector3 center { get; }
        Vector3 SupportMapping(Vector3 dir);
        Vector3 SupportMappingWithMargin(Vector3 dir);
    }
}
