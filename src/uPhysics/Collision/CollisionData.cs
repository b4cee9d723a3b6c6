using UnityEngine;

namespace uPhysics.Collision
{
    /// <summary>
    /// A contact as a collision event reports it: the normal points from the other collider toward
    /// the receiving one, the point is in world space.
    /// </summary>
    public class CollisionData
    {
        public Vector3 contactNormal;
        public Vector3 contactPoint;
        public float penetration;
    }
}
