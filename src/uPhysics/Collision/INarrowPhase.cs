using UnityEngine;
using uPhysics.Shapes;

namespace uPhysics.Collision {
    /// <summary>
    /// A special-case contact test for one ordered pair of shape types; null means no contact.
    /// </summary>
    public interface INarrowPhase {
        ContactData Overlap(CollisionShape a, CollisionShape b);
        ContactData Sweep(CollisionShape a, CollisionShape b, Vector3 delta);
    }
}
