/*
 * Caches a cylinder's world height, radius, squared radius and center, so the getters return
 * fields instead of recomputing them through CylinderShape. Support mapping is inherited and reads
 * these values through the overridden getters. Setters and SetTransformation refresh the cache
 * from the base computations, and SetPosition only translates the center. The CylinderShape
 * constructors assign through the virtual setters, so the cache is filled during construction.
 */
using System;
using UnityEngine;

using uPhysics.Math;

namespace uPhysics.Shapes
{
	[Serializable]
	public class CachedCylinderShape : CylinderShape
	{
		#region Private Fields

		protected float _height;
		protected float _radius;
		protected float _sqrRadius;

		#endregion

		#region Constructors

		public CachedCylinderShape(float height, float radius, int axis, Vector3 center, float margin)
			: base(height, radius, axis, center, margin) 
		{
		}

		public CachedCylinderShape(float height, float radius, int axis, Vector3 center)
			: this (height, radius, axis, center, 0f) 
		{
		}
		
		/// <summary>
		/// Copies local height, radius, axis, center and margin, but not the transformation.
		/// </summary>
		public CachedCylinderShape(CachedCylinderShape cs)
			: base(cs._localHeight, cs._localRadius, cs._axis, cs._localCenter, cs._margin)
		{
		}
		#endregion

		#region Public Fields

		public override Vector3 center { get { return this._center; } }
		public override float radius { get { return this._radius; } }
		public override float sqrRadius { get { return this._sqrRadius; } }
		public override float height { get { return this._height; } }

		public override float localHeight
		{
			get { return this._localHeight; }
			set
			{
				this._localHeight = value;
				// base.height scales the new _localHeight by the transform scale along the current
				// axis.
				this._height = base.height;
			}
		}
		
		public override float localRadius
		{
			get { return this._localRadius; }
			set
			{
				this._localRadius = value;
				this._radius = base.radius;
				this._sqrRadius = this._radius * this._radius;
			}
		}
		
		public override int axis
		{
			get { return this._axis; }
			set
			{
				// Values outside 0..2 are ignored and the previous axis stays. The scale along the
				// axis gives the height and the other two the radius.
				if (value >= 0 && value <= 2)
				{
					this._axis = value;
					// The height and radius both depend on which scale component the axis selects,
					// so both are refreshed together.
					this._height = base.height;
					this._radius = base.radius;
					this._sqrRadius = this._radius * this._radius;
				}
			}
		}
		#endregion

		#region Public Methods

		public override void SetTransformation(ref Transformation t)
		{
			this._transformation = t;
			// The transformation is already stored, so base.radius and base.height compute from
			// the new scale.
			this._radius = base.radius;
			this._sqrRadius = this._radius * this._radius;
			this._height = base.height;
			this._center = base.center;
		}
		
		public override void SetPosition(Vector3 position)
		{
			// Only the center depends on the position; height and radius depend only on scale and
			// stay valid.
			this._center -= this._transformation.position;

			this._center += position;
			
			this._transformation.position = position;
		}
		
		public override void UpdateBounds(uPBounds bounds)
		{
			// The rim's distance from the center serves as both the bounding radius and the extent
			// on every axis.
			var extentOffset = Mathf.Sqrt(this._height * this._height * 0.25f + this._sqrRadius); 
			bounds.UpdateBounds(this._transformation.position, this._center - this._transformation.position, extentOffset, Vector3.one * extentOffset);
		}
		#endregion
	}
}
