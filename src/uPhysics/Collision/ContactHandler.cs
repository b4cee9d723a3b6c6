using System.Collections.Generic;
using UnityEngine;
using uPhysics.Dynamics.Constraints;
using uPhysics.Math;
using uPhysics.Shapes;

namespace uPhysics.Collision
{
    /// <summary>
    /// Takes the broadphase's candidate pairs of one step. Trigger pairs go to the TriggerHandler;
    /// touching solid pairs with at least one rigidbody become contact constraints and collision
    /// results, which Flush reports once the step is solved.
    /// </summary>
    public class ContactHandler
    {
        internal readonly List<Constraint> _constraints = new List<Constraint>();
        readonly List<CollisionResult> _results = new List<CollisionResult>();
        readonly Stack<ContactConstraint> _pairPool = new Stack<ContactConstraint>();
        readonly Stack<SingleContactConstraint> _singlePool = new Stack<SingleContactConstraint>();
        /// <summary>
        /// Each touching pair of shapes (of hulls, for a decomposition, as each has its own normal)
        /// keeps its constraint, and the points it gathers, while it touches.
        /// </summary>
        readonly Dictionary<KeyValuePair<CollisionShape, CollisionShape>, ContactConstraint> _pairs = new Dictionary<KeyValuePair<CollisionShape, CollisionShape>, ContactConstraint>();

        public void ValidatePair(IBroadphaseEntity a, IBroadphaseEntity b)
        {
            uPCollider colA = (uPCollider)a, colB = (uPCollider)b;
            uPRigidbody bodyA = colA.uPRigidbody, bodyB = colB.uPRigidbody;

            // Colliders of one rigidbody never meet each other.
            if (colA == colB || (bodyA != null && bodyA == bodyB))
                return;

            if (!colA.enabled || !colB.enabled || !CollisionMatrix.CanCollide(colA.collisionLayer, colB.collisionLayer))
                return;

            if (colA.isTrigger || colB.isTrigger)
            {
                TriggerHandler.TestPair(colA.shape, colB.shape);
                return;
            }

            // Two colliders without a rigidbody never move each other. Otherwise A is the one with a
            // rigidbody.
            if (bodyA == null)
            {
                if (bodyB == null)
                    return;

                uPCollider col = colA; colA = colB; colB = col;
                bodyA = bodyB; bodyB = null;
            }

            // A decomposition meets the other shape with each of its hulls.
            foreach (CollisionShape partA in Parts(colA.shape))
                foreach (CollisionShape partB in Parts(colB.shape))
                    Touch(colA, bodyA, colB, bodyB, partA, partB, NarrowphaseDispatcher.Overlap(partA, partB));
        }

        static IEnumerable<CollisionShape> Parts(CollisionShape shape)
        {
            return shape as Composition ?? (IEnumerable<CollisionShape>)new[] { shape };
        }

        void Touch(uPCollider colA, uPRigidbody bodyA, uPCollider colB, uPRigidbody bodyB, CollisionShape partA, CollisionShape partB, ContactData data)
        {
            if (data == null)
                return;

            // A normal that points from A to B is turned round, with its points, to this pair. The
            // touched parts decide it, and their points are then made relative to the colliders'
            // shapes.
            if (data.normal.Dot(partA.center - partB.center) < 0f)
                data = new ContactData(data.contactB, data.contactA, -data.normal);
            data.contactA += partA.center - colA.shape.center;
            data.contactB += partB.center - colB.shape.center;

            KeyValuePair<CollisionShape, CollisionShape> key = new KeyValuePair<CollisionShape, CollisionShape>(partA, partB);
            ContactConstraint contact;
            if (_pairs.TryGetValue(key, out contact))
                contact.AddContact(data);
            else if (bodyB == null)
            {
                SingleContactConstraint single = _singlePool.Count > 0 ? _singlePool.Pop() : new SingleContactConstraint();
                single.BuildContact(data, colA.shape, colB.shape, bodyA);
                contact = single;
            }
            else
            {
                contact = _pairPool.Count > 0 ? _pairPool.Pop() : new ContactConstraint();
                contact.BuildContact(data, colA.shape, colB.shape, bodyA, bodyB);
            }
            _pairs[key] = contact;
            if (!_constraints.Contains(contact))
                _constraints.Add(contact);

            Vector3 pointA = colA.shape.center + data.contactA, pointB = colB.shape.center + data.contactB;
            float depth = data.normal.Dot(pointB - pointA);
            Report(colA, bodyA, colB, bodyB, data.normal, (pointA + pointB) * 0.5f, depth);
            Report(colB, bodyB, colA, bodyA, -data.normal, (pointA + pointB) * 0.5f, depth);
        }

        void Report(uPCollider source, uPRigidbody sourceBody, uPCollider target, uPRigidbody targetBody, Vector3 normal, Vector3 point, float depth)
        {
            if (!source.hasOnCollisionEvent)
                return;

            CollisionResult result = new CollisionResult();
            result.source = new CollisionObject { rigidbody = sourceBody, collider = source, shape = source.shape };
            result.target = new CollisionObject { rigidbody = targetBody, collider = target, shape = target.shape };
            result.collisionData = new CollisionData { contactNormal = normal, contactPoint = point, penetration = depth };
            _results.Add(result);
        }

        /// <summary>
        /// Recycles the contacts of pairs that no longer touch and fires the collision events.
        /// </summary>
        internal void Flush()
        {
            foreach (KeyValuePair<KeyValuePair<CollisionShape, CollisionShape>, ContactConstraint> pair in new List<KeyValuePair<KeyValuePair<CollisionShape, CollisionShape>, ContactConstraint>>(_pairs))
            {
                ContactConstraint c = pair.Value;
                if (_constraints.Contains(c))
                    continue;
                _pairs.Remove(pair.Key);
                c.Recycle();
                if (c is SingleContactConstraint)
                    _singlePool.Push((SingleContactConstraint)c);
                else
                    _pairPool.Push(c);
            }
            _constraints.Clear();

            CollisionResult[] results = _results.ToArray();
            _results.Clear();
            foreach (CollisionResult r in results)
                r.source.collider.FireOnCollision(r);
        }
    }
}
