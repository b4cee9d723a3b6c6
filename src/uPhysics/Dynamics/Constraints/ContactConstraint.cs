/*
 * Resolves contact between two rigid bodies for the solver. BuildContact must come first, since it
 * sets the bodies and colliders that every later call reads; AddContact then adds points and keeps
 * at most four, each stored as offsets from its shape's center with a depth along one shared
 * normal. PreProcess turns each kept point with its shapes, computes effective masses, a friction
 * direction and a target normal speed from restitution and penetration, and zeroes the impulse
 * totals. ProcessVelocity applies normal and friction impulses toward those targets, and
 * ProcessPosition pushes overlapping points apart, returning true once every point is within twice
 * the linear tolerance. Recycle clears the instance for reuse.
 */
using UnityEngine;
using System.Collections.Generic;
using uPhysics.Math;

namespace uPhysics.Dynamics.Constraints
{
	public class ContactConstraint : Constraint
	{
		protected uPCollider _colliderA;
		protected uPCollider _colliderB;
		
		protected float _restitution;
		protected float _friction;
		
		/// <summary>
		/// Kept equal to the length of _points by every method here that changes the list;
		/// AddContact caps it at four.
		/// </summary>
		protected int _count;
		protected List<ContactPoint> _points;
		
		protected Vector3 _normal;
		
		/// <summary>
		/// These tolerances and bias factors are static, so one setting applies to every contact
		/// constraint; their setters are internal.
		/// </summary>
		protected static float _linearErrorTolerance = 1e-3f;
		protected static float _angularErrorTolerance = 1e-2f;
		
		protected static float _minRestitution = 0.5f;
		protected static float _penetrationBias = 5;
		protected static float _positionCorrectionFactor = 0.2f;
		
		/// <summary>
		/// Bodies start as null and are set by BuildContact; the list's capacity of four matches
		/// the cap in AddContact.
		/// </summary>
		public ContactConstraint() : base(null, null)
		{
			_points = new List<ContactPoint>(4);
		}
		
		public bool isCollisionSuppressed { get; set; }
		
		public uPCollider colliderA { get { return _colliderA; } }
		public uPCollider colliderB { get { return _colliderB; } }
		
		public int count { get { return _count; } }
		/// <summary>
		/// ToArray builds a new array on each call, but its elements are the same ContactPoint
		/// objects the solver updates.
		/// </summary>
		public ContactPoint[] points { get { return _points.ToArray(); } }
		
		public Vector3 normal { get { return _normal; } }
		
		public static float linearErrorTolerance { get { return _linearErrorTolerance; } internal set { _linearErrorTolerance = value; } }
		public static float angularErrorTolerance { get { return _angularErrorTolerance; } internal set { _angularErrorTolerance = value; } }
		
		public static float minRestitution { get { return _minRestitution; } internal set { _minRestitution = value; } }
		public static float penetrationBias { get { return _penetrationBias; } internal set { _penetrationBias = value; } }
		public static float positionCorrectionFactor { get { return _positionCorrectionFactor; } internal set { _positionCorrectionFactor = value; } }
		
		protected void UpdateMaterialData(PhysicsMaterial aMat, PhysicsMaterial bMat)
		{
			// With no material both coefficients are zero; with one, its own values are used
			// unchanged; with two, each coefficient is combined by whichever of the two modes has
			// the larger enum value.
			if (ReferenceEquals(aMat, null) && ReferenceEquals(bMat, null))
				_restitution = _friction = 0;
			else if (!ReferenceEquals(aMat, null) && !ReferenceEquals(bMat, null))
			{
				PhysicMaterialCombine frictionCombine = (PhysicMaterialCombine)Mathf.Max((int)aMat.frictionCombine, (int)bMat.frictionCombine);
				// Restitution and friction pick their modes independently: elasticities 0.4 and
				// 0.8 give 0.6 under Average and 0.32 under Multiply.
				switch ((PhysicMaterialCombine)Mathf.Max((int)aMat.elasticityCombine, (int)bMat.elasticityCombine))
				{
					case PhysicMaterialCombine.Average:
						_restitution = (aMat.elasticity + bMat.elasticity) * 0.5f;
						break;
					case PhysicMaterialCombine.Minimum:
						_restitution = Mathf.Min(aMat.elasticity, bMat.elasticity);
						break;
					case PhysicMaterialCombine.Maximum:
						_restitution = Mathf.Max(aMat.elasticity, bMat.elasticity);
						break;
					case PhysicMaterialCombine.Multiply:
						_restitution = aMat.elasticity * bMat.elasticity;
						break;
				}
				switch (frictionCombine)
				{
					case PhysicMaterialCombine.Average:
						_friction = (aMat.friction + bMat.friction) * 0.5f;
						break;
					case PhysicMaterialCombine.Minimum:
						_friction = Mathf.Min(aMat.friction, bMat.friction);
						break;
					case PhysicMaterialCombine.Maximum:
						_friction = Mathf.Max(aMat.friction, bMat.friction);
						break;
					case PhysicMaterialCombine.Multiply:
						_friction = aMat.friction * bMat.friction;
						break;
				}
			}
			else
			{
				PhysicsMaterial mat = aMat != null ? aMat : bMat;
				_restitution = mat.elasticity;
				_friction = mat.friction;
			}
		}
		
		/// <summary>
		/// Keeps the newest four points. A held point within 2 cm of the new one gives way to it;
		/// otherwise, at four, the oldest is dropped before the new one is added, so _count stays 4.
		/// </summary>
		public void AddContact(uPhysics.Collision.ContactData contact)
		{
			// 4e-4 is 0.02 squared; only the A-side offset is compared, and _count drops by
			// however many points were removed.
			_count -= _points.RemoveAll(p => (p.offsetA - contact.contactA).sqrMagnitude < 4e-4f);
			if (_count == 4)
				_points.RemoveAt(0);
			else
				_count++;
			
			_points.Add(new ContactPoint(contact.contactA, contact.contactB, contact.normal));
			// The new point is last, at index _count - 1, and needs its shape-local offsets stored
			// before any Turn reads them.
			Hold(_points[_count - 1]);
			
			// The shared normal becomes the normalized sum of the kept points' normals, e.g.
			// (0,1,0) and (1,0,0) give about (0.707,0.707,0).
			_normal = Vector3.zero;
			for (int i = 0; i < _count; i++)
				_normal += _points[i].normal;
			
			if (!_normal.IsNormalized())
				_normal.Normalize();
		}
		
		public void BuildContact(uPhysics.Collision.ContactData contactData, uPhysics.Shapes.CollisionShape a,
			uPhysics.Shapes.CollisionShape b, uPRigidbody bodyA, uPRigidbody bodyB)
		{
			// Bodies and colliders must be set before Hold, which reads the colliders' shape
			// rotations; both bodies are also marked active.
			_rigidbodyA = bodyA;
			_rigidbodyB = bodyB;
			_colliderA = a.collider;
			_colliderB = b.collider;
			
			bodyA.isActive = bodyB.isActive = true;
			
			_normal = contactData.normal;
			
			ContactPoint point = new ContactPoint(contactData.contactA, contactData.contactB, contactData.normal);
			// Depth is the distance along the normal between the two world contact points, each
			// being shape center plus offset; the solver treats a positive value as overlap.
			point.depth = _normal.Dot((_colliderB.shape.center + point.offsetB) - (_colliderA.shape.center + point.offsetA));
			
			_points.Add(point);
			_count++;
			Hold(point);
		}
		
		/// <summary>
		/// Keeps the point's offsets in the shapes' own axes as well.
		/// </summary>
		protected void Hold(ContactPoint point)
		{
			point.localA = _colliderA.shape.rotation.Inverse() * point.offsetA;
			point.localB = _colliderB.shape.rotation.Inverse() * point.offsetB;
		}
		
		/// <summary>
		/// A point kept from earlier steps turns with its shapes and takes their present depth. A
		/// round shape touches at its deepest point however it turns, so each side then goes to
		/// its shape's deepest point near where it turned to.
		/// </summary>
		protected void Turn(ContactPoint point)
		{
			point.offsetA = Deepest(_colliderA.shape, -_normal, _colliderA.shape.rotation * point.localA);
			point.offsetB = Deepest(_colliderB.shape, _normal, _colliderB.shape.rotation * point.localB);
			point.depth = _normal.Dot((_colliderB.shape.center + point.offsetB) - (_colliderA.shape.center + point.offsetA));
		}
		
		/// <summary>
		/// The shape's deepest point along direction, leaning a thousandth toward offset (so a
		/// corner stays that corner), as an offset from its center; offset itself when that point
		/// lies 2 cm or more away, as on a face.
		/// </summary>
		static Vector3 Deepest(uPhysics.Shapes.CollisionShape shape, Vector3 direction, Vector3 offset)
		{
			Vector3 deepest = shape.SupportMapping(direction + offset.normalized * 1e-3f) - shape.center;
			return (deepest - offset).sqrMagnitude < 4e-4f ? deepest : offset;
		}
		
		public override void PreProcess(float deltaTime)
		{
			if (isCollisionSuppressed) return;
			
			UpdateMaterialData(_colliderA.physicsMaterial, _colliderB.physicsMaterial);
			// Relative velocity that applied forces alone add this step. Only its approaching part
			// is subtracted below, so force-driven approach does not produce a bounce.
			Vector3 velocityBias = (_rigidbodyA.isMovable ? _rigidbodyA._force * deltaTime * _rigidbodyA._mass.massInverse : Vector3.zero) - 
								   (_rigidbodyB.isMovable ? _rigidbodyB._force * deltaTime * _rigidbodyB._mass.massInverse : Vector3.zero);
			// initialVn is zero or negative; with a force-driven approach of -0.2 along the
			// normal, a point moving at normalV -3 is treated as approaching at -2.8 for bouncing.
			float initialVn = Mathf.Min(_normal.Dot(velocityBias), 0);
			
			for (int i = 0; i < _count; i++)
			{
				ContactPoint point = _points[i];
				Turn(point);
				// Body offsets are taken after Turn, so impulses act at the point's present
				// position relative to each center of mass.
				point.bodyOffsetA = GetTransformedPoint(point.offsetA, _rigidbodyA, _colliderA);
				point.bodyOffsetB = GetTransformedPoint(point.offsetB, _rigidbodyB, _colliderB);
				
				Vector3 relativeVelocity = _rigidbodyA.GetVelocityAtRelativePoint(point.bodyOffsetA) - _rigidbodyB.GetVelocityAtRelativePoint(point.bodyOffsetB);
				float normalV = _normal.Dot(relativeVelocity);
				
				point.tangent = relativeVelocity - _normal * normalV;
				// The tangent points against the sliding direction and is zero when the squared
				// sliding speed is under 1e-5, which makes tangentMass zero and skips friction for
				// the point.
				point.tangent = point.tangent.sqrMagnitude >= 1e-5f ? -point.tangent.normalized : Vector3.zero;
				point.normalMass = MassProperties.EffectiveWorldMass(ref _rigidbodyA._mass, ref _rigidbodyB._mass, point.bodyOffsetA, point.bodyOffsetB, _normal);
				point.tangentMass = point.tangent != Vector3.zero ? MassProperties.EffectiveWorldMass(ref _rigidbodyA._mass, ref _rigidbodyB._mass, point.bodyOffsetA, point.bodyOffsetB, point.tangent) : 0;
				
				// vbias is restitution times the approach speed and is never negative: restitution
				// 0.5, normalV -3 and initialVn -0.2 give 1.4.
				float vbias = Mathf.Max(_restitution * -(normalV - initialVn), 0);
				float effectivePenetration = point.depth - _linearErrorTolerance;
				
				// Below minRestitution the bounce is ignored and the target comes from penetration
				// alone; at or above it, the target is the larger of the bounce speed and the
				// penetration push.
				if (vbias < _minRestitution)
				{
					// Overlap beyond tolerance asks for a separating speed of penetrationBias
					// times the excess: with defaults, depth 0.011 gives (0.011 - 0.001) * 5 =
					// 0.05.
					if (effectivePenetration > 0)
						point.target = effectivePenetration * _penetrationBias;
					else
					{
						// Within tolerance the target is negative, letting the points close part
						// of the gap this step: depth 0 gives bias 0.1 and, with deltaTime 0.02,
						// target 0.1 * -0.001 / 0.02 = -0.005; bias reaches 1 at depth -0.009.
						float bias = Mathf.Clamp(-0.1f * effectivePenetration / _linearErrorTolerance, 1e-5f, 1);
						point.target = bias * (point.depth - _linearErrorTolerance) * (1f / deltaTime);
					}
				}
				else
				{
					point.target = Mathf.Max(Mathf.Max(effectivePenetration * _penetrationBias, 0), vbias);
				}
				
				// Impulse totals restart from zero each step; ProcessVelocity and ProcessPosition
				// accumulate into them.
				point.impulse = 0;
				point.tangentImpulse = 0;
				point.positionImpulse = 0;
			}
		}
		
		public override void ProcessVelocity(float deltaTime)
		{
			if (isCollisionSuppressed) return;
			uPRigidbody bodyA = _rigidbodyA, bodyB = _rigidbodyB;
			
			for (int i = 0; i < _count; i++)
			{
				ContactPoint point = _points[i];
				float normalV = _normal.Dot(_rigidbodyA.GetVelocityAtRelativePoint(point.bodyOffsetA) - 
									_rigidbodyB.GetVelocityAtRelativePoint(point.bodyOffsetB));
				
				// This is the normal impulse that would bring the point's normal speed to its
				// target; values of 1e-5 or less skip the normal step.
				float target = (point.target - normalV) * point.normalMass;
				if (Mathf.Abs(target) > 1e-5f)
				{
					float prev = point.impulse;
					// The running total is held at zero or above so the contact only pushes, and
					// only the change in the total is applied, equal and opposite on the two
					// bodies.
					point.impulse = Mathf.Max(point.impulse + target, 0);
					Vector3 impulse = _normal * (point.impulse - prev);
					bodyA.ApplyImpulse(impulse, point.bodyOffsetA);
					bodyB.ApplyImpulse(-impulse, point.bodyOffsetB);
				}
				
				if (point.tangentMass >= 1e-5f)
				{
					float tangentVelocity = point.tangent.Dot(_rigidbodyA.GetVelocityAtRelativePoint(point.bodyOffsetA) -
										_rigidbodyB.GetVelocityAtRelativePoint(point.bodyOffsetB));
					// Friction is bounded by the normal impulse gathered so far: friction 0.5 and
					// a total of 2 keep the friction total between -1 and 1.
					float maxTangent = _friction * point.impulse;
					float tangentLambda = -tangentVelocity * point.tangentMass;
					
					float prev = point.tangentImpulse;
					point.tangentImpulse = Mathf.Clamp(point.tangentImpulse + tangentLambda, -maxTangent, maxTangent);
					target = point.tangentImpulse - prev;
					
					Vector3 tangentImpulse = point.tangent * target;
					bodyA.ApplyImpulse(tangentImpulse, point.bodyOffsetA);
					bodyB.ApplyImpulse(-tangentImpulse, point.bodyOffsetB);
				}
			}
		}
		
		public override bool ProcessPosition(float deltaTime) {
			if (isCollisionSuppressed) return true;
			
			uPRigidbody bodyA = rigidbodyA, bodyB = rigidbodyB;
			bool corrected = true;
			for (int i = _count - 1; i >= 0; i--)
			{
				ContactPoint point = _points[i];
				// Depth is recomputed from the shapes' present centers with the offsets set in
				// PreProcess, not turned again.
				float depth = _normal.Dot((_colliderB.shape.center + point.offsetB) - (_colliderA.shape.center + point.offsetA));
				
				// A point deeper than twice the tolerance makes the result false; one between one
				// and two tolerances is still pushed but counts as corrected; one at or under one
				// tolerance is skipped.
				if (depth > 2 * _linearErrorTolerance)
					corrected = false;
				else if (depth <= _linearErrorTolerance)
					continue;
				
				// With defaults, depth 0.006 gives (0.006 - 0.001) * 0.2 * normalMass = 0.001 *
				// normalMass, added to the point's running position impulse.
				float posCorrection = Mathf.Max(depth - _linearErrorTolerance, 0) * _positionCorrectionFactor * point.normalMass;
				float prev = point.positionImpulse;
				point.positionImpulse = Mathf.Max(prev + posCorrection, 0);
				posCorrection = point.positionImpulse - prev;
				
				Vector3 impulse = _normal * posCorrection;
				bodyA.ApplyFlashImpulse(impulse, point.bodyOffsetA);
				bodyB.ApplyFlashImpulse(-impulse, point.bodyOffsetB);
			}
			
			return corrected;
		}
		
		/// <summary>
		/// Contact offset (from the shape's center) re-expressed relative to the body's center of
		/// mass, using the shape's present center and the body's position.
		/// </summary>
		protected Vector3 GetTransformedPoint(Vector3 offset, uPRigidbody rigidbody, uPCollider collider)
		{
			return (collider.shape.center - (rigidbody._transformation.position + rigidbody.centerOfMass)) + offset;
		}
		
		public override void Recycle()
		{
			// Clears points, normal, coefficients, colliders and the suppression flag so the
			// instance starts like a new one; the static tolerances keep their values.
			base.Recycle();
			_normal = Vector3.zero;
			
			_count = 0;
			_points.Clear();
			
			_restitution = _friction = 0;
			_colliderA = _colliderB = null;
			isCollisionSuppressed = false;
		}
	}
}
