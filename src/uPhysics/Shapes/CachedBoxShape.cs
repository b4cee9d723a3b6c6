/*
 * Keeps a box's world size, half size, min, max, axes and center in fields, so the getters,
 * support mapping and bounds update read stored values instead of recomputing them through
 * BoxShape. SetTransformation stores the transformation and then refreshes every cached value from
 * the base getters. The localSize setter refreshes size, half size, min and max. SetPosition only
 * translates center, min and max. The cached values therefore reflect the most recent of these
 * calls, and a transform change that bypasses them leaves them behind.
 */
using System;
using UnityEngine;

using uPhysics.Math;

namespace uPhysics.Shapes
{
	[Serializable]
	public class CachedBoxShape : BoxShape
	{
		#region Private Fields

		private Vector3 _size;
		private Vector3 _halfsize;
		private Vector3 _min;
		private Vector3 _max;

		/// <summary>
		/// The three axes start as world x, y and z and are overwritten in place by
		/// SetTransformation; each instance gets its own array.
		/// </summary>
		private Vector3[] _localAxis = { Vector3.right, Vector3.up, Vector3.forward };

		#endregion

		#region Constructors

		public CachedBoxShape(Vector3 size, Vector3 center, float margin)
			: base(size, center, margin)
		{
		}
		
		public CachedBoxShape(Vector3 size, Vector3 center)
			: base (size, center, 0f) 
		{
		}
		
		/// <summary>
		/// Copies only local size, local center and margin, not the transformation, so the copy's
		/// world values come from its own later SetTransformation.
		/// </summary>
		public CachedBoxShape(CachedBoxShape box)
			: base (box._localSize, box._localCenter, box._margin) 
		{
		}

		#endregion

		#region Public Fields

		public override Vector3 localSize
		{
			get { return this._localSize; }
			set
			{
				this._localSize = value;
				
				// The base getters read the new _localSize with the current transformation, so the
				// assignment has to come first.
				this._size = base.size;
				this._halfsize = this._size * 0.5f;
				this._max = base.max;
				this._min = base.min;
			}
		}
		
		public override Vector3 center
		{
			get { return this._center; }
		}
		
		public override Vector3 size
		{
			get { return this._size; }
		}
		
		public override Vector3 halfsize
		{
			get { return this._halfsize; }
		}
		
		public override Vector3 min
		{
			get { return this._min; }
		}
		
		public override Vector3 max
		{
			get { return this._max; }
		}
		
		public override Vector3 xAxis
		{
			get { return this._localAxis[0]; }
		}
		
		public override Vector3 yAxis
		{
			get { return this._localAxis[1]; }
		}
		
		public override Vector3 zAxis
		{
			get { return this._localAxis[2]; }
		}
		
		/// <summary>
		/// Indices 0 to 2 return the cached axes; any other index returns Vector3.zero rather than
		/// throwing.
		/// </summary>
		public override Vector3 this[int index]
		{
			get
			{
				switch(index)
				{
					case 0:
						return this._localAxis[0];
					case 1:
						return this._localAxis[1];
					case 2:
						return this._localAxis[2];
				}
				
				return Vector3.zero;
			}
		}

		#endregion

		#region Public Methods

		public override Vector3 SupportMappingWithMargin (Vector3 dir)
		{
			// An axis-aligned box's support point is the corner on dir's side of each axis, with
			// the half size grown by the margin.
			if (this.isAABB) return this._center + dir.Sign().Scaled(this._halfsize.Added(this._margin));
			
			// Otherwise dir is expressed in the box's axes, and the chosen corner is mapped back
			// to world space through the three cached axes.
			dir = uPSupportMath.WorldOffsetToOBBSpace(dir, this);
			return this._center + Vector3Extension.CoordinateScale(
				Vector3Extension.Scaled(Vector3Extension.Sign(dir), this._halfsize.Added(this._margin)),
				this._localAxis[0], this._localAxis[1], this._localAxis[2]);
		}
		
		public override Vector3 SupportMapping(Vector3 dir)
		{
			// With half size (1,2,3) and dir (-1,0.2,0.3), the result is center plus (-1,2,3).
			if (this.isAABB) return this._center + dir.Sign().Scaled(this._halfsize);
			
			dir = uPSupportMath.WorldOffsetToOBBSpace(dir, this);
			return this._center + Vector3Extension.CoordinateScale(
				Vector3Extension.Scaled(Vector3Extension.Sign(dir), this._halfsize),
				this._localAxis[0], this._localAxis[1], this._localAxis[2]);
		}
		
		public override void SetTransformation (ref Transformation t)
		{
			// The transformation is stored first because every base getter read below computes
			// from it.
			this._transformation = t;
			
			//Updating local axis
			this._size = base.size;
			this._halfsize = this._size * 0.5f;
			this._localAxis[0] = base.xAxis;
			this._localAxis[1] = base.yAxis;
			this._localAxis[2] = base.zAxis;
			this._center = base.center;
			this._min = base.min;
			this._max = base.max;
		}
		
		public override void SetPosition(Vector3 position)
		{
			// Center, min and max move by the difference between the old and new position; axes
			// and size stay valid under pure translation, so no full refresh is needed.
			this._center -= this._transformation.position;
			this._min -= this._transformation.position;
			this._max -= this._transformation.position;
			
			this._center += position;
			this._min += position;
			this._max += position;
			
			this._transformation.position = position;
		}
		
		public override void UpdateBounds(uPBounds bounds)
		{
			// An oriented box reaches, on each world axis, the sum of its axes' reach there. For
			// example, half size (1,1,1) turned 45 degrees about z gives offset (1.41,1.41,1).
			var extremOffset = this.isAABB ? this._halfsize : this._localAxis[0].Absolute() * this._halfsize.x + this._localAxis[1].Absolute() * this._halfsize.y + this._localAxis[2].Absolute() * this._halfsize.z; 
			// The center is passed relative to the position, and the offset's length serves as the
			// bounding-sphere radius.
			bounds.UpdateBounds(this._transformation.position, this._center - this._transformation.position, extremOffset.magnitude, extremOffset);
		}
		
		#endregion
	}
}
