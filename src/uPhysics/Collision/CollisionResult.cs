/*
 * Groups a rigidbody, collider and shape into one collision participant, and pairs a source and a
 * target participant with their CollisionData.
 */
using uPhysics.Shapes;

namespace uPhysics.Collision
{
    public class CollisionObject
    {
        public uPRigidbody rigidbody;
        public uPCollider collider;
        public CollisionShape shape;
    }

    public class CollisionResult
    {
        public CollisionObject source;
        public CollisionObject target;
        public CollisionData collisionData;
    }
}
