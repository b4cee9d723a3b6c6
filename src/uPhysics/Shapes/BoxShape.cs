/*
 * A box shape sized by an unscaled local size that the shape's transformation scales and rotates.
 * The axis properties give the box's rotated axes, with a shortcut for identity orientation, and
 * min, max, support mapping and bounds are built from half the scaled size along those axes.
 * isAABB picks the unrotated paths.
 */
using UnityEngine;
using uPhysics.Math;
using uPhysics.Collision.Convex;

namespace uPhysics.Shapes
{
	public class BoxShape : CollisionShape
	{
		/// <summary>
		/// Unscaled edge lengths; size multiplies them by the transformation's scale.
		/// </summary>
		protected Vector3 _localSize;

		public BoxShape( Vector3 size, Vector3 center, float margin )
			: base( center, margin )
		{
			localSize = size;
		}

		public BoxShape( Vector3 size, Vector3 center )
			: this( size, center, 0f )
		{}

		public BoxShape( BoxShape box )
			: base( box._localCenter, box._margin )
		{
			localSize = box._localSize;
		}

		public virtual Vector3 localSize
		{
			get { return _localSize; }
			set { _localSize = value; }
		}

		public bool isAABB
		{
			get { return _transformation.orientation == Quaternion.identity; }
		}

		public virtual Vector3 size
		{
			get { return _localSize.Scaled( _transformation.scale ); }
		}

		public virtual Vector3 halfsize
		{
			// E.g. localSize (2,4,6) with scale (1,1,2) gives halfsize (1,2,6).
			get { return _localSize.Scaled( _transformation.scale ) * 0.5f; }
		}

		public virtual Vector3 min
		{
			// The corner opposite max along the box's own axes; for a rotated box it is not the
			// per-axis world minimum.
			get { return center - ( xAxis * halfsize.x + yAxis * halfsize.y + zAxis * halfsize.z ); }
		}

		public virtual Vector3 max
		{
			get { return center + ( xAxis * halfsize.x + yAxis * halfsize.y + zAxis * halfsize.z ); }
		}

		public virtual Vector3 xAxis
		{
			get { return ( _transformation.orientation == Quaternion.identity ) ? Vector3.right : _transformation.orientation * Vector3.right; }
		}

		public virtual Vector3 yAxis
		{
			get { return ( _transformation.orientation == Quaternion.identity ) ? Vector3.up : _transformation.orientation * Vector3.up; }
		}

		public virtual Vector3 zAxis
		{
			get { return ( _transformation.orientation == Quaternion.identity ) ? Vector3.forward : _transformation.orientation * Vector3.forward; }
		}

		public virtual Vector3 this[int index]
		{
			get
			{
				switch( index )
				{
					case 0: return xAxis;
					case 1: return yAxis;
					case 2: return zAxis;
					// Any index outside 0 to 2 gives a zero vector instead of throwing.
					default: return Vector3.zero;
				}
			}
		}

		/// <summary>
		/// Picks the corner whose signs match dir, with every half extent grown by the margin; a
		/// rotated box turns dir into local space, picks the corner there and turns it back.
		/// </summary>
		public override Vector3 SupportMappingWithMargin( Vector3 dir )
		{
			if( isAABB )
				return center + ( dir.Sign() ).Scaled( ( halfsize.Added( _margin ) ) );

			dir = _transformation.orientation.Inverse() * dir;
			return center + _transformation.orientation * ( dir.Sign() ).Scaled( (halfsize.Added( _margin )) );
		}

		public override Vector3 SupportMapping( Vector3 dir )
		{
			if( isAABB )
				return center + ( dir.Sign() ).Scaled( halfsize );

			dir = _transformation.orientation.Inverse() * dir;
			return center + _transformation.orientation * ( dir.Sign() ).Scaled( halfsize );
		}

		public override void UpdateBounds( uPBounds bounds )
		{
			Vector3 extends = halfsize;
			// A rotated box reaches, on each world axis, the sum of its axes' reach there, so the
			// box holds its corners; the sphere radius is the extents magnitude.
			if( !isAABB )
			{
				// E.g. halfsize (1,2,3) turned 90 degrees about y: xAxis becomes (0,0,-1) and
				// zAxis (1,0,0), so extends is (3,2,1).
				extends = xAxis.Absolute() * extends.x + yAxis.Absolute() * extends.y + zAxis.Absolute() * extends.z;
			}

			// Position and the rotated, scaled center offset are passed separately.
			bounds.UpdateBounds( _transformation.position, transformedLocalCenter, extends.magnitude, extends );
		}

		public override Vector3 CalculateLocalInertiaTensor()
		{
			// Solid box moments without a mass factor, from the scaled size: size (1,2,2) gives
			// (8/12, 5/12, 5/12).
			float factor = 1f / 12f;
			Vector3 s = size;

			Vector3 localInertia = new Vector3( factor * ( s.y * s.y + s.z * s.z ),
												factor * ( s.x * s.x + s.z * s.z ),
												factor * ( s.x * s.x + s.y * s.y ) );

			return localInertia;
		}
	}
}
