/*
 * Two MonoBehaviour handlers attach a point constraint to a body from the scene: on Start each
 * builds a GrabConstraint or WorldPointConstraint from its serialized body, world point and
 * offset, adds it to the body's constraint list and turns collision off for it. Their properties
 * read and write only the serialized fields. SingleContactConstraint reuses the contact solving of
 * ContactConstraint for one body against a collider with no body: only body A is read and receives
 * impulses, so the B side is treated as still.
 */
using UnityEngine;
using uPhysics.Math;

namespace uPhysics.Dynamics.Constraints
{	
	public sealed class GrabConstraintHandler : MonoBehaviour
	{
		[SerializeField, HideInInspector] private uPRigidbody _rigidbody;
		[SerializeField, HideInInspector] private Vector3 _offset;
		[SerializeField, HideInInspector] private Vector3 _worldPoint;
		
		[SerializeField, HideInInspector] private float _anchorGizmoRadius = 1.0f;
		
		private GrabConstraint _constraint;
		
		void Start()
		{
			// Without a body Start does nothing and _constraint stays null.
			if (!_rigidbody) return;
			
			// The constraint receives copies of the world point and offset, so setting worldPoint
			// or anchor afterwards changes only these fields, not the constraint built here.
			_constraint = new GrabConstraint(_rigidbody, _worldPoint, _offset);
			_rigidbody._constraints.Add(_constraint);
			_constraint.isCollisionEnabled = false;
		}
		
		public uPRigidbody rigidbody
		{
			get { return _rigidbody; }
			set { _rigidbody = value; }
		}
		
		public Vector3 anchor
		{
			get { return _offset; }
			set { _offset = value; }
		}
		
		public Vector3 worldPoint
		{
			get { return _worldPoint; }
			set { _worldPoint = value; }
		}
		
		public float anchorGizmoRadius
		{
			get { return _anchorGizmoRadius; }
			set { _anchorGizmoRadius = value; }
		}
	}

	/// <summary>
	/// Same setup as GrabConstraintHandler, but builds a WorldPointConstraint.
	/// </summary>
	public sealed class WorldPointConstraintHandler : MonoBehaviour
	{
		[SerializeField, HideInInspector] private uPRigidbody _rigidbody;
		[SerializeField, HideInInspector] private Vector3 _offset;
		[SerializeField, HideInInspector] private Vector3 _worldPoint;
		
		[SerializeField, HideInInspector] private float _anchorGizmoRadius = 1.0f;
		
		private WorldPointConstraint _constraint;
		
		void Start()
		{
			if (!_rigidbody) return;
			
			_constraint = new WorldPointConstraint(_rigidbody, _worldPoint, _offset);
			_rigidbody._constraints.Add(_constraint);
			_constraint.isCollisionEnabled = false;
		}
		
		public uPRigidbody rigidbody
		{
			get { return _rigidbody; }
			set { _rigidbody = value; }
		}
		
		public Vector3 anchor
		{
			get { return _offset; }
			set { _offset = value; }
		}
		
		public Vector3 worldPoint
		{
			get { return _worldPoint; }
			set { _worldPoint = value; }
		}
		
		public float anchorGizmoRadius
		{
			get { return _anchorGizmoRadius; }
			set { _anchorGizmoRadius = value; }
		}
	}
	
	/// <summary>
	/// Uses the base point storage, Turn and Hold, but replaces building and all three solver
	/// passes with one-body versions.
	/// </summary>
	public sealed class SingleContactConstraint : ContactConstraint
	{
		public SingleContactConstraint() : base() { }
		
		public void BuildContact(uPhysics.Collision.ContactData contactData, uPhysics.Shapes.CollisionShape rigidShape,
			uPhysics.Shapes.CollisionShape shape, uPRigidbody body)
		{
			// _rigidbodyB is not set here; the shape still supplies _colliderB, whose center and
			// rotation give the B-side point and depth.
			_rigidbodyA = body;
			_colliderA = rigidShape.collider;
			_colliderB = shape.collider;
			
			body.isActive = true;
			
			_normal = contactData.normal;
			
			ContactPoint point = new ContactPoint(contactData.contactA, contactData.contactB, contactData.normal);
			point.depth = _normal.Dot((_colliderB.shape.center + point.offsetB) - (_colliderA.shape.center + point.offsetA));
			
			_points.Add(point);
			_count++;
			Hold(point);
		}
		
		public override void PreProcess(float deltaTime)
		{
			if (isCollisionSuppressed) return;
			
			UpdateMaterialData(_colliderA.physicsMaterial, _colliderB.physicsMaterial);
			// Only A's applied force counts toward the force-driven approach, since the other side
			// has no body.
			Vector3 velocityBias = (_rigidbodyA.isMovable ? _rigidbodyA._force * deltaTime * _rigidbodyA._mass.massInverse : Vector3.zero);
			float initialVn = Mathf.Min(_normal.Dot(velocityBias), 0);
			
			for (int i = 0; i < _count; i++)
			{
				ContactPoint point = _points[i];
				Turn(point);
				point.bodyOffsetA = GetTransformedPoint(point.offsetA, _rigidbodyA, _colliderA);
				// velocityBias is reused to hold A's velocity at the point, which stands for the
				// relative velocity because the B side is treated as still.
				velocityBias = _rigidbodyA.GetVelocityAtRelativePoint(point.bodyOffsetA);
				
				float normalV = _normal.Dot(velocityBias);
				
				point.tangent = velocityBias - _normal * normalV;
				point.tangent = point.tangent.sqrMagnitude >= 1e-5f ? -point.tangent.normalized : Vector3.zero;
				// Effective masses come from A's mass data alone.
				point.normalMass = _rigidbodyA._mass.EffectiveWorldMass(point.bodyOffsetA, _normal);
				point.tangentMass = point.tangent != Vector3.zero ? _rigidbodyA._mass.EffectiveWorldMass(point.bodyOffsetA, point.tangent) : 0;
				
				float vbias = Mathf.Max(_restitution * -(normalV - initialVn), 0);
				float effectivePenetration = point.depth - _linearErrorTolerance;
				
				if (vbias < _minRestitution)
				{
					if (effectivePenetration > 0)
						point.target = effectivePenetration * _penetrationBias;
					else
					{
						float bias = Mathf.Clamp(-0.1f * effectivePenetration / _linearErrorTolerance, 1e-5f, 1);
						point.target = bias * (point.depth - _linearErrorTolerance) * (1f / deltaTime);
					}
				}
				else
				{
					point.target = Mathf.Max(Mathf.Max(effectivePenetration * _penetrationBias, 0), vbias);
				}
				
				point.impulse = 0;
				point.tangentImpulse = 0;
				point.positionImpulse = 0;
			}
		}
		
		public override void ProcessVelocity(float deltaTime)
		{
			if (isCollisionSuppressed) return;
			uPRigidbody bodyA = _rigidbodyA;
			
			for (int i = 0; i < _count; i++)
			{
				ContactPoint point = _points[i];
				// Same normal and friction steps as the two-body version, with impulses applied to
				// A only; the running normal total is still held at zero or above.
				float normalV = _normal.Dot(_rigidbodyA.GetVelocityAtRelativePoint(point.bodyOffsetA));
				
				float target = (point.target - normalV) * point.normalMass;
				if (Mathf.Abs(target) >= 1e-5f)
				{
					float prev = point.impulse;
					point.impulse = Mathf.Max(point.impulse + target, 0);
					Vector3 impulse = _normal * (point.impulse - prev);
					bodyA.ApplyImpulse(impulse, point.bodyOffsetA);
				}
				
				if (point.tangentMass >= 1e-5f)
				{
					float tangentVelocity = point.tangent.Dot(_rigidbodyA.GetVelocityAtRelativePoint(point.bodyOffsetA));
					// As in the base class, the friction total stays within friction times the
					// running normal impulse.
					float maxTangent = _friction * point.impulse;
					float tangentLambda = -tangentVelocity * point.tangentMass;
					
					float prev = point.tangentImpulse;
					point.tangentImpulse = Mathf.Clamp(point.tangentImpulse + tangentLambda, -maxTangent, maxTangent);
					target = point.tangentImpulse - prev;
					
					Vector3 tangentImpulse = point.tangent * target;
					bodyA.ApplyImpulse(tangentImpulse, point.bodyOffsetA);
				}
			}
		}
		
		public override bool ProcessPosition(float deltaTime) {
			if (isCollisionSuppressed) return true;
			
			uPRigidbody bodyA = rigidbodyA;
			bool corrected = true;
			for (int i = _count - 1; i >= 0; i--)
			{
				ContactPoint point = _points[i];
				// Depth reads both shapes' present centers, but only A receives the correction
				// impulse.
				float depth = _normal.Dot((_colliderB.shape.center + point.offsetB) - (_colliderA.shape.center + point.offsetA));
				
				if (depth > 2 * _linearErrorTolerance)
					corrected = false;
				else if (depth <= _linearErrorTolerance)
					continue;
				
				float posCorrection = Mathf.Max(depth - _linearErrorTolerance, 0) * _positionCorrectionFactor * point.normalMass;
				float prev = point.positionImpulse;
				point.positionImpulse = Mathf.Max(prev + posCorrection, 0);
				posCorrection = point.positionImpulse - prev;
				
				Vector3 impulse = _normal * posCorrection;
				bodyA.ApplyFlashImpulse(impulse, point.bodyOffsetA);
			}
			return corrected;
		}
	}
}
