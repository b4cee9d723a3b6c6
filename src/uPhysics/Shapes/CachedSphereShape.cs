/*
 * Caches a sphere's world radius, squared radius and center. Support mapping and the bounds update
 * read the fields rather than recomputing them through SphereShape. The localRadius setter and
 * SetTransformation refresh them, and SetPosition only translates the center. SphereShape's
 * constructors set localRadius through the virtual setter, so this override fills the cache during
 * construction.
 */
using System;
using UnityEngine;

using uPhysics.Math;

namespace uPhysics.Shapes
{
	[Serializable]
	public sealed class CachedSphereShape : SphereShape 
	{
		#region Private Fields
		
		private float _radius;
		private float _sqrRadius;
		
		#endregion

		#region Constructors

		public CachedSphereShape(float radius, Vector3 center, float margin) : base(radius, center, margin)	{ }

		public CachedSphereShape(float radius, Vector3 center) : this(radius, center, 0f) { }

		/// <summary>
		/// Copies local radius, center and margin, but not the transformation.
		/// </summary>
		public CachedSphereShape(CachedSphereShape s) : base(s._localRadius, s._localCenter, s._margin) { }

		#endregion

		#region Public Properties
		public override float localRadius
		{
			get { return this._localRadius; }
			set
			{
				this._localRadius = value;
				// base.radius scales the new _localRadius by the largest transform scale
				// component.
				this._radius = base.radius;
				this._sqrRadius = this._radius * this._radius;
			}
		}

		public override float radius { get { return this._radius; } }

		public override Vector3 center { get { return this._center; } }

		public override float sqrRadius { get { return this._sqrRadius; } }
		#endregion
		
		#region Public Methods

		public override Vector3 SupportMappingWithMargin (Vector3 dir)
		{
			if (!dir.IsNormalized())
				dir.Normalize();
			
			var radius = this._radius;
			// For example, radius 1 and margin 0.2 put the point 0.8 from the center; a margin not
			// below the radius is ignored.
			return this._center + dir * (this._margin < radius ? radius - this._margin : radius);
		}

		public override Vector3 SupportMapping(Vector3 dir)
		{
			if (!dir.IsNormalized())
				dir.Normalize();
			
			return this._center + dir * this._radius;
		}

		public override void SetTransformation(ref Transformation t)
		{
			this._transformation = t;
			// The transformation is stored first so base.radius and base.center compute from it.
			this._radius = base.radius;
			this._sqrRadius = this._radius * this._radius;
			this._center = base.center;
		}
		
		public override void SetPosition(Vector3 position)
		{
			// Only the center follows the position; the radius depends on scale alone.
			this._center -= this._transformation.position;
			
			this._center += position;
			
			this._transformation.position = position;
		}
		
		public override void UpdateBounds(uPhysics.uPBounds bounds)
		{
			// The radius is used both as the bounding-sphere radius and as the extent on each
			// axis.
			bounds.UpdateBounds(this._transformation.position, this._center - this._transformation.position, this._radius, Vector3.one * this._radius);
		}
		
		#endregion
	}
}
