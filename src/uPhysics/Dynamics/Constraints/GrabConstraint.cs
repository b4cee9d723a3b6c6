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
		/// Solved for all three axes at once with the body's 3x3 effective mass at the anchor.
		/// </summary>
		public override void ProcessVelocity( float deltaTime )
		{
			Vector3 target = _error * _stiffness / deltaTime;
			_rigidbodyA.ApplyImpulse( Impulse( _r, target - _rigidbodyA.GetVelocityAtRelativePoint( _r ) ), _r );
		}

		/// <summary>
		/// The impulse at r that changes the velocity of the body's point there by dv: the 3x3
		/// effective mass K (K p = p/m + I^-1 (r x p) x r), inverted through its columns. A body
		/// that impulses do not move gets none.
		/// </summary>
		protected Vector3 Impulse( Vector3 r, Vector3 dv )
		{
			Vector3 x = Response( r, Vector3.right ), y = Response( r, Vector3.up ), z = Response( r, Vector3.forward );
			float det = x.Dot( y.Cross( z ) );
			return det > 0f ? new Vector3( y.Cross( z ).Dot( dv ), z.Cross( x ).Dot( dv ), x.Cross( y ).Dot( dv ) ) / det : Vector3.zero;
		}

		private Vector3 Response( Vector3 r, Vector3 p )
		{
			return p * _rigidbodyA._mass.massInverse + _rigidbodyA._mass.WorldInertiaInverse( r.Cross( p ) ).Cross( r );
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

			_rigidbodyA.ApplyFlashImpulse( Impulse( r, Gap( out r ) ), r );
			return false;
		}
	}
}
