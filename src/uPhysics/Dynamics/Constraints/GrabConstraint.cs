using UnityEngine;
using uPhysics.Math;

namespace uPhysics.Dynamics.Constraints
{
	/// <summary>
	/// Pulls an anchor of a body (offset, in the body's own space) toward a world point like a soft
	/// spring: each step the anchor gets the velocity that closes a fraction of the gap.
	/// </summary>
	public class GrabConstraint : Constraint
	{
		protected Vector3 _worldPoint;
		protected Vector3 _offset;
		/// <summary>
		/// Fraction of the gap closed per step.
		/// </summary>
		protected float _stiffness = 0.1f;

		private Vector3 _r;
		private Vector3 _error;

		public GrabConstraint( uPRigidbody body, Vector3 worldPoint, Vector3 offset )
			: base( body, null )
		{
			_worldPoint = worldPoint;
			_offset = offset;
		}

		public override void PreProcess( float deltaTime )
		{
			_rigidbodyA.isActive = true;
			_error = Gap( out _r );
		}

		/// <summary>
		/// Solved along each world axis in turn; the passes settle the coupling through rotation.
		/// </summary>
		public override void ProcessVelocity( float deltaTime )
		{
			for( int i = 0; i < 3; ++i )
			{
				Vector3 n = Vector3.zero;
				n[i] = 1f;
				float target = n.Dot( _error ) * _stiffness / deltaTime;
				float lambda = ( target - n.Dot( _rigidbodyA.GetVelocityAtRelativePoint( _r ) ) ) * _rigidbodyA._mass.EffectiveWorldMass( _r, n );
				_rigidbodyA.ApplyImpulse( n * lambda, _r );
			}
		}

		/// <summary>
		/// The world point less the anchor; r is the anchor's offset from the center of mass.
		/// </summary>
		protected Vector3 Gap( out Vector3 r )
		{
			Transformation t = _rigidbodyA._transformation;
			Vector3 anchor = t.position + t.orientation * _offset.Scaled( t.scale );
			r = anchor - ( t.position + _rigidbodyA.centerOfMass );
			return _worldPoint - anchor;
		}
	}

	/// <summary>
	/// Pins an anchor of a body to a world point, a ball joint to the world: the velocity passes
	/// hold the anchor still, and the position passes move the body until the anchor is back on the
	/// point.
	/// </summary>
	public sealed class WorldPointConstraint : GrabConstraint
	{
		private const float _tolerance = 1e-3f;

		public WorldPointConstraint( uPRigidbody body, Vector3 worldPoint, Vector3 offset )
			: base( body, worldPoint, offset )
		{
			_stiffness = 0f;
		}

		public override bool ProcessPosition( float deltaTime )
		{
			Vector3 r;
			if( Gap( out r ).sqrMagnitude <= _tolerance * _tolerance )
				return true;

			for( int i = 0; i < 3; ++i )
			{
				Vector3 n = Vector3.zero;
				n[i] = 1f;
				float gap = n.Dot( Gap( out r ) );
				_rigidbodyA.ApplyFlashImpulse( n * ( gap * _rigidbodyA._mass.EffectiveWorldMass( r, n ) ), r );
			}
			return false;
		}
	}
}
