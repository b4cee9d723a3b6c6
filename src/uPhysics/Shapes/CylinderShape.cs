using System;
using UnityEngine;

using uPhysics.Math;

namespace uPhysics.Shapes
{
	[Serializable]
	public class CylinderShape : CollisionShape
	{
		#region Protected Fields

		protected int _axis;
		protected float _localHeight;
		protected float _localRadius;
		#endregion

		#region Constructors

		public CylinderShape(float height, float radius, int axis, Vector3 center, float margin)
			: base(center, margin)
		{
			this.axis = axis;
			this.localHeight = height;
			this.localRadius = radius;
		}
		
		public CylinderShape(float height, float radius, int axis, Vector3 center)
			: this(height, radius, axis, center, 0f)
		{
		}

		public CylinderShape(CylinderShape cs)
		: base (cs._localCenter, cs._margin)
		{
			this.axis = cs._axis;
			this.localHeight = cs._localHeight;
			this.localRadius = cs._localRadius;
		}
		#endregion

		#region Public Fields
		public override float margin
		{
			get { return this._margin; }
			// A margin is kept only in the range [0, radius), using the scaled radius; anything
			// else resets it to 0.
			set { this._margin = value >= 0f && value < this.radius ? value : 0f; }
		}

		public virtual int axis
		{
			get { return this._axis; }
			set
			{
				if (value >= 0 && value <= 2)
				{
					this._axis = value;
				}
			}
		}

		public virtual float localRadius { get { return this._localRadius; } set { this._localRadius = value; } }
		public virtual float localHeight { get { return this._localHeight; } set { this._localHeight = value; } }
		// The height uses the scale along the axis, and the radius the larger of the other two.
		public virtual float radius { get { return this._localRadius * Mathf.Max(this._transformation.scale[(this._axis + 1) % 3], this._transformation.scale[(this._axis + 2) % 3]); } }
		public virtual float sqrRadius { get { return Mathf.Pow(this.radius, 2f); } }
		public virtual float height { get { return this._localHeight * this._transformation.scale[this._axis]; } }
		#endregion

		#region Runtime Methods

		public override Vector3 SupportMappingWithMargin (Vector3 dir)
		{
			if (!dir.IsNormalized())
				dir.Normalize();

			// dir is turned into the shape's local frame; the point's offset from the center is
			// rotated back.
			dir = this._transformation.orientation.Inverse() * dir;

			var axis = this.axis;
			var radius = this.radius;
			var height = this.height;
			var center = this.center;
			// radial is dir with its axial part removed, the direction of the rim point.
			// Unity's normalized returns zero for a near-zero vector, so a dir along the axis
			// yields the cap center.
			var radial = dir;
			radial[axis] = 0f;
			var baseCenter = center;
			// The sign of the axial component picks the cap. Mathf.Sign(0) is 1, so a
			// perpendicular dir picks the positive cap.
			baseCenter[axis] += Mathf.Sign(dir[axis]) * height * 0.5f;
			// The margin shrinks the radius, as it does a sphere's or a capsule's.
			baseCenter += radial.normalized * (radius - (this._margin < radius ? this._margin : 0f));
			return center + this._transformation.orientation * (baseCenter - center);
		}
		
		public override Vector3 SupportMapping(Vector3 dir)
		{
			if (!dir.IsNormalized())
				dir.Normalize();
			
			dir = this._transformation.orientation.Inverse() * dir;

			var axis = this.axis;
			var radius = this.radius;
			var height = this.height;
			var center = this.center;
			var radial = dir;
			radial[axis] = 0f;
			var baseCenter = center;
			baseCenter[axis] += Mathf.Sign(dir[axis]) * height * 0.5f;
			baseCenter += radial.normalized * radius;
			return center + this._transformation.orientation * (baseCenter - center);
		}
		
		public override void UpdateBounds(uPBounds bounds)
		{
			var extentOffset = Mathf.Sqrt(this.height * this.height * 0.25f + this.sqrRadius);
			bounds.UpdateBounds(this._transformation.position, this.transformedLocalCenter, extentOffset, Vector3.one * extentOffset);
		}
		
		/// <summary>
		/// Returns the diagonal tensor per unit mass, the axial moment on the cylinder's axis. For
		/// example, radius 1, height 2 and axis 1 give x = z ≈ 0.583 and y = 0.5.
		/// </summary>
		public override Vector3 CalculateLocalInertiaTensor()
		{
			var height = this.height;
			var radius = this.radius;
			var inertia = Vector3.zero;
			
			inertia.x = inertia.y = inertia.z = 0.25f * radius * radius + 1.0f / 12.0f * height * height;
			inertia[this._axis] = 0.5f * radius * radius;
			return inertia;
		}
		#endregion
	}
}
