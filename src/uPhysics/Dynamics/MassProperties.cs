using UnityEngine;
using uPhysics.Math;

namespace uPhysics.Dynamics
{
	/// <summary>
	/// Inverse mass and inverse inertia of a body (diagonal, in its own axes, turned by
	/// orientation). Zero inverses make a body that impulses do not move.
	/// </summary>
	public struct MassProperties
	{
		public float massInverse;
		public Vector3 inertiaInverse;
		public Quaternion orientation;

		/// <summary>
		/// The inverse inertia applied to a world vector.
		/// </summary>
		public Vector3 WorldInertiaInverse( Vector3 v )
		{
			return orientation * inertiaInverse.Scaled( orientation.Inverse() * v );
		}

		/// <summary>
		/// The mass that an impulse along n at offset r meets: 1 / (1/m + (r x n) . I^-1 (r x n)).
		/// </summary>
		public float EffectiveWorldMass( Vector3 r, Vector3 n )
		{
			return Inverted( massInverse + Angular( r, n ) );
		}

		public static float EffectiveWorldMass( ref MassProperties a, ref MassProperties b, Vector3 rA, Vector3 rB, Vector3 n )
		{
			return Inverted( a.massInverse + b.massInverse + a.Angular( rA, n ) + b.Angular( rB, n ) );
		}

		private float Angular( Vector3 r, Vector3 n )
		{
			Vector3 rn = r.Cross( n );
			return rn.Dot( WorldInertiaInverse( rn ) );
		}

		private static float Inverted( float k )
		{
			return k > 1e-12f ? 1f / k : 0f;
		}
	}
}
