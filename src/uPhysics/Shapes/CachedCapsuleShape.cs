/*
 * Caches a capsule's world height, radius, squared radius, center and cap segment, so getters and
 * support mapping read fields instead of recomputing them through CapsuleShape. Each local setter
 * stores its input and re-reads the affected base values. SetTransformation refreshes everything
 * after storing the transformation, and SetPosition translates the center and segment. The
 * CapsuleShape constructors assign axis, localHeight and localRadius through the virtual setters,
 * so these overrides fill the cache during construction.
 */
using System;
using UnityEngine;

using uPhysics.Math;

namespace uPhysics.Shapes
{
	[Serializable]
	public class CachedCapsuleShape : CapsuleShape
	{
		#region Private Fields

		protected float _height;
		protected float _radius;
		protected float _sqrRadius;
		/// <summary>
		/// Segment between the two cap-sphere centers; support mapping picks a or b from it, so it
		/// has to move together with _center.
		/// </summary>
		protected uPSegment _endcaps;
		
		#endregion

		#region Constructors

		public CachedCapsuleShape(float height, float radius, int axis, Vector3 center, float margin)
			: base(height, radius, axis, center, margin)
		{ 
		}

		public CachedCapsuleShape(float height, float radius, int axis, Vector3 center)
			: this (height, radius, axis, center, 0f) 
		{
		}

		/// <summary>
		/// Copies local height, radius, axis, center and margin; the transformation is not copied.
		/// </summary>
		public CachedCapsuleShape(CachedCapsuleShape cs)
			: base(cs._localHeight, cs._localRadius, cs._axis, cs._localCenter, cs._margin)
		{
		}

		#endregion

		#region Public Fields

		public override Vector3 center { get { return this._center; } }
		public override float radius { get { return this._radius; } }
		public override float sqrRadius { get { return this._sqrRadius; } }
		public override float height { get { return this._height; } }
		public override uPSegment endcaps { get { return this._endcaps; } }

		public override float localHeight
		{
			get { return this._localHeight; }
			set
			{
				this._localHeight = value;
				this._height = base.height;
				// base.endcaps calls the overridden center, radius and height, which return the
				// cached fields, so _height must be refreshed before it.
				this._endcaps = base.endcaps;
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
				this._endcaps = base.endcaps;
			}
		}

		public override int axis
		{
			get { return this._axis; }
			set
			{
				// Values outside 0..2 are ignored, keeping the previous axis and endcaps. The scale
				// along the axis gives the height and the other two the radius.
				if (value >= 0 && value <= 2)
				{
					this._axis = value;
					this._height = base.height;
					this._radius = base.radius;
					this._sqrRadius = this._radius * this._radius;
					this._endcaps = base.endcaps;
				}
			}
		}
		#endregion

		#region Public Methods

		public override Vector3 SupportMappingWithMargin (Vector3 dir)
		{
			// dir is a copied struct, so normalizing it leaves the caller's vector untouched and
			// makes the offset exactly radius long.
			if (!dir.IsNormalized())
				dir.Normalize();

			// A projection onto the segment above 1e-8 picks cap b and one below -1e-8 picks cap
			// a. Anything in between is perpendicular, so the point lies on the side level with
			// the center.
			float dotProd = Vector3.Dot(dir, this._endcaps.ab.normalized);
			
			if (dotProd > 1e-8)
				return this._endcaps.b + dir * (this._radius - (this._margin < this._radius ? this._margin : 0f));
			else if (dotProd < -1e-8)
				return this._endcaps.a + dir * (this._radius - (this._margin < this._radius ? this._margin : 0f));
			else
				return this._center + dir * (this._radius - (this._margin < this._radius ? this._margin : 0f));
		}
		
		public override Vector3 SupportMapping(Vector3 dir)
		{
			if (!dir.IsNormalized())
				dir.Normalize();

			float dotProd = Vector3.Dot(dir, this._endcaps.ab.normalized);
			
			if (dotProd > 1e-8)
				return this._endcaps.b + dir * this._radius;
			else if (dotProd < -1e-8)
				return this._endcaps.a + dir * this._radius;
			else
				return this._center + dir * this._radius;
		}
		
		public override void SetTransformation(ref Transformation t)
		{
			// The transformation is stored first, and radius, height and center are refreshed
			// before base.endcaps because it reads them through the overrides.
			this._transformation = t;
			this._radius = base.radius;
			this._sqrRadius = this._radius * this._radius;
			this._height = base.height;
			this._center = base.center;
			this._endcaps = base.endcaps;
		}

		public override void SetPosition(Vector3 position)
		{
			this._center -= this._transformation.position;
			// The segment is shifted by the same position change as the center.
			this._endcaps -= this._transformation.position;
			
			this._center += position;
			this._endcaps += position;
			
			this._transformation.position = position;
		}
		
		public override void UpdateBounds(uPBounds bounds)
		{
			// Half the full height, caps included, is used both as the radius and on every axis;
			// for example, height 2 gives 1.
			var extentOffset = this._height * 0.5f; 
			bounds.UpdateBounds(this._transformation.position, this._center - this._transformation.position, extentOffset, Vector3.one * extentOffset);
		}
		#endregion
	}
}
