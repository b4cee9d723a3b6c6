/*
 * Describes a sphere whose world radius is the local radius times the largest transform scale
 * component. It supplies support points, with or without margin, for shape queries, along with a
 * bounding sphere and box and a solid-sphere inertia tensor. The radius is recomputed on each
 * read, and the constructors set localRadius through the virtual setter.
 */
using System;
using UnityEngine;

using uPhysics.Math;

namespace uPhysics.Shapes
{
	[Serializable]
	public class SphereShape : CollisionShape
	{
		#region Protected Fields

		protected float _localRadius;
		#endregion

		#region Constructors
		
		public SphereShape(float radius,  Vector3 center,  float margin)
			: base (center, margin)
		{
			// Goes through the virtual setter, so a derived override can refresh its cache here.
			this.localRadius = radius;
		}
		
		public SphereShape(float radius, Vector3 center)
			: this(radius, center, 0f) { }
		
		public SphereShape(SphereShape s) 
			: base (s._localCenter, s._margin)
		{
			this.localRadius = s._localRadius;
		}
		
		#endregion

		#region Public Properties

		/// <summary>
		/// The margin is checked against the unscaled local radius, not the world radius; values
		/// outside 0 ≤ value &lt; local radius become 0.
		/// </summary>
		public override float margin { get { return this._margin; } set { this._margin = (value >= 0f && value < this._localRadius) ? value : 0f; }}

		public virtual float localRadius { get { return this._localRadius; } set { this._localRadius = value; } }

		/// <summary>
		/// For example, scale (1,2,0.5) and local radius 0.5 give a world radius of 1.
		/// </summary>
		public virtual float radius { get { return this._localRadius * this._transformation.scale.Max(); } }
		public virtual float sqrRadius { get { return Mathf.Pow(this.radius, 2f); } }
		#endregion

		#region Public Methods

		public override Vector3 SupportMappingWithMargin (Vector3 dir)
		{
			if (!dir.IsNormalized())
				dir.Normalize();

			var radius = this.radius;
			// The margin pulls the support point inward, unless it is not smaller than the radius.
			return this.center + dir * (this._margin < radius ? radius - this._margin : radius);
		}
		
		public override Vector3 SupportMapping(Vector3 dir)
		{
			if(!dir.IsNormalized())
				dir.Normalize();
			
			return this.center + dir * this.radius;
		}
		
		public override void UpdateBounds(uPBounds bounds)
		{
			var radius = this.radius;
			// The radius is used both for the bounding sphere and on every axis of the box.
			bounds.UpdateBounds(this._transformation.position, this.transformedLocalCenter, radius, Vector3.one * radius);
		}
		
		public override Vector3 CalculateLocalInertiaTensor()
		{
			// A solid sphere's moment per unit mass is 0.4 r² about any axis through its center.
			var inertia = 0.4f  * this.radius * this.radius;
			return new Vector3(inertia, inertia, inertia);
		}
		#endregion
	}
}
