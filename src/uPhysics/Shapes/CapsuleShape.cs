/*
 * Describes a capsule, a segment swept by a sphere, whose height includes both caps. Its world
 * radius, height and cap segment are recomputed from the transformation on each read, and support
 * mapping, bounds and inertia build on them. The setters are virtual, and the constructors assign
 * through them, so a derived type can refresh cached values as soon as they change.
 */
using UnityEngine;

using uPhysics.Math;

namespace uPhysics.Shapes
{
	public class CapsuleShape : CollisionShape
	{
		#region Protected Fields

		protected int _axis;
		protected float _localHeight;
		protected float _localRadius;

		#endregion

		#region Constructors

		/// <summary>
		/// Assigns axis first, then height and radius, through the virtual setters, so derived
		/// overrides run during construction.
		/// </summary>
		public CapsuleShape(float height, float radius, int axis, Vector3 center, float margin)
			: base(center, margin)
		{
			this.axis = axis;
			this.localHeight = height;
			this.localRadius = radius;
		}
		
		public CapsuleShape(float height, float radius, int axis, Vector3 center)
			: this(height, radius, axis, center, 0f)
		{
		}

		public CapsuleShape(CapsuleShape cs) 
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
			// A margin is kept only when 0 ≤ value < radius; otherwise it becomes 0. For example,
			// radius 0.5 with margin 0.6 gives 0.
			set { this._margin = value >= 0f && value < this.radius ? value : 0f; }
		}

		public virtual int axis
		{
			get { return this._axis; }
			set
			{
				// Values outside 0..2 are ignored, because axis indexes the scale and other
				// three-component vectors.
				if (value >= 0 && value <= 2)
				{
					this._axis = value;
				}
			}
		}

		public virtual float localRadius { get { return this._localRadius; } set { this._localRadius = value; } }
		public virtual float localHeight { get { return this._localHeight; } set { this._localHeight = value; } }
		/// <summary>
		/// The height uses the scale along the axis, and the radius the larger of the other two.
		/// </summary>
		public virtual float radius { get { return this._localRadius * Mathf.Max(this._transformation.scale[(this._axis + 1) % 3], this._transformation.scale[(this._axis + 2) % 3]); } }
		public virtual float sqrRadius { get { return Mathf.Pow(this.radius, 2f); } }
		public virtual float height { get { return this._localHeight * this._transformation.scale[this._axis]; } }

		public virtual uPSegment endcaps
		{
			get
			{
				var axis = new Vector3();
				// Builds the unit vector along the local axis, which is then rotated into world
				// orientation.
				axis[this._axis] = 1f;
				axis = this._transformation.orientation * axis;
				var radius = this.radius;
				var height = this.height;
				// The segment runs between the cap centers. For example, height 3, radius 0.5,
				// axis 1 and no rotation give a = center − (0,1,0) and an offset of (0,2,0).
				return new uPSegment(center - axis * (height * 0.5f - radius), true, axis * (height - radius * 2f));
			}
		}

		#endregion

		#region Public Methods
		
		public override Vector3 SupportMappingWithMargin(Vector3 dir)
		{
			if (!dir.IsNormalized())
				dir.Normalize();
			
			// endcaps and radius are computed on each access, so they are read once here.
			var endcaps = this.endcaps; var radius = this.radius;
			var dotProd = Vector3.Dot(dir, endcaps.ab.normalized);
			
			// The sign of the projection on the segment picks the b cap, the a cap, or, for a
			// perpendicular dir, the side level with the center.
			if (dotProd > 1e-8)
				return endcaps.b + dir * (radius - (this._margin < radius ? this._margin : 0f));
			else if (dotProd < -1e-8)
				return endcaps.a + dir * (radius - (this._margin < radius ? this._margin : 0f));
			else
				return this.center + dir * (radius - (this._margin < radius ? this._margin : 0f));
		}

		public override Vector3	SupportMapping(Vector3 dir)
		{
			if (!dir.IsNormalized())
				dir.Normalize();

			var endcaps = this.endcaps; var radius = this.radius;
			var dotProd = Vector3.Dot(dir, endcaps.ab.normalized);

			if (dotProd > 1e-8)
				return endcaps.b + dir * radius;
			else if (dotProd < -1e-8)
				return endcaps.a + dir * radius;
			else
				return this.center + dir * radius;
		}
		
		public override void UpdateBounds(uPBounds bounds)
		{
			var extentOffset = this.height * 0.5f; 
			// Half the height is used as the radius and on every axis around the transformed
			// center.
			bounds.UpdateBounds(this._transformation.position, this.transformedLocalCenter, extentOffset, Vector3.one * extentOffset);
		}
		
		/// <summary>
		/// Returns the diagonal tensor per unit mass, the axial moment on the capsule's axis. The
		/// cylinder between the caps and the two caps share the mass by volume. For example, radius
		/// 1 and height 2 (a sphere) give 0.4 on every axis.
		/// </summary>
		public override Vector3	CalculateLocalInertiaTensor()
		{
			var radius = this.radius;
			var length = this.height - 2f * radius;
			var inertia = Vector3.zero;
			// Gives the cylinder's share of the volume, πr²L over πr²L + 4/3πr³; for example,
			// radius 1 and height 4 give length 2 and a share of 0.6.
			var cylinder = length / (length + 4f / 3f * radius);
			
			// The transverse moment adds the cylinder's own term to the caps' term, which includes
			// their offset from the center.
			inertia.x = inertia.y = inertia.z = cylinder * (0.25f * radius * radius + 1.0f / 12.0f * length * length) + (1f - cylinder) * (0.4f * radius * radius + 0.25f * length * length + 0.375f * length * radius);
			// On the axis, the cylinder contributes 0.5 r² and the caps, forming one sphere,
			// contribute 0.4 r².
			inertia[this._axis] = cylinder * 0.5f * radius * radius + (1f - cylinder) * 0.4f * radius * radius;
			return inertia;
		}
		#endregion
	}
}
