/*
 * Base for collision shapes: it holds a local center, a margin and a transformation of position,
 * orientation and scale, and from them derives the world center that subclasses build on.
 * Subclasses supply support mapping, bounds and inertia; CalculateBounds wraps their UpdateBounds.
 * Layer and trigger properties forward to the owning collider and need it assigned.
 */
using UnityEngine;
using uPhysics.Collision.Convex;
using uPhysics.Dynamics;
using uPhysics.Math;

namespace uPhysics.Shapes
{
	public abstract class CollisionShape : IBoundable, ISupportMappable, IMass
	{
		/// <summary>
		/// Offset from the transformation's position, scaled and then rotated before use.
		/// </summary>
		protected Vector3 _localCenter;
		protected Vector3 _center;
		protected float _margin;

		/// <summary>
		/// Replaced whole by SetTransformation; SetPosition changes only its position.
		/// </summary>
		internal Transformation _transformation;

		private uPCollider _collider;

		public abstract Vector3 SupportMapping( Vector3 dir );
		public abstract Vector3 SupportMappingWithMargin( Vector3 dir );
		public abstract void UpdateBounds( uPBounds bounds );

		public abstract Vector3 CalculateLocalInertiaTensor();

		/// <summary>
		/// Sets nothing, so _transformation keeps its field default instead of
		/// Transformation.identity.
		/// </summary>
		protected CollisionShape()
		{}

		protected CollisionShape( Vector3 center )
			: this( center, 0f )
		{}

		protected CollisionShape( Vector3 center, float margin )
		{
			_localCenter = center;
			_margin = margin;
			_transformation = Transformation.identity;
		}

		public Vector3 localCenter
		{
			get { return _localCenter; }
			set { _localCenter = value; }
		}

		public Vector3 transformedLocalCenter
		{
			// Scale first, then rotate: localCenter (1,0,0), scale 2 and 90 degrees about y give
			// (0,0,-2).
			get { return _transformation.orientation * _localCenter.Scaled( _transformation.scale ); }
		}

		public virtual Vector3 center
		{
			get { return _transformation.position + transformedLocalCenter; }
		}

		public uPCollider collider
		{
			get { return _collider; }
			internal set { _collider = value; }
		}

		public LayerMask collisionLayer
		{
			// Reads through collider, which must be assigned first.
			get { return collider.collisionLayer; }
			set { collider.collisionLayer = value; }
		}

		public bool isTriggerShape
		{
			get { return collider.isTrigger; }
			set { collider.isTrigger = value; }
		}

		public Vector3 position
		{
			get { return _transformation.position; }
		}

		public Vector3 scale
		{
			get { return _transformation.scale; }
		}

		public Quaternion rotation
		{
			get { return _transformation.orientation; }
		}

		public virtual float margin
		{
			get { return _margin; }
			// Negative values become 0, e.g. -0.1 sets 0; the constructors write _margin directly.
			set { _margin = (value >= 0f) ? value : 0f; }
		}

		/// <summary>
		/// Subclasses override this to pass the change to children or rebuild cached data.
		/// </summary>
		public virtual void SetTransformation( ref Transformation t )
		{
			_transformation = t;
		}

		public virtual void SetPosition( Vector3 position )
		{
			_transformation.position = position;
		}

		public uPBounds CalculateBounds()
		{
			// A new bounds object each call, filled by the subclass.
			uPBounds bounds = new uPBounds();
			UpdateBounds( bounds );

			return bounds;
		}
	}
}
