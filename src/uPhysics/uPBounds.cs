/*
 * Holds a shape's bounding sphere and box, which a shape fills through UpdateBounds, and can
 * stretch them to cover a motion. Sweep and SweepBy store half the motion, move the stored
 * position to the midpoint, and grow the extents by half the motion on each side. This makes the
 * box and sphere span both the start and the end. UndoSweep returns to the start and ApplySweep to
 * the end, clearing the sweep either way.
 */
using UnityEngine;

using uPhysics.Math;

namespace uPhysics
{
	public sealed class uPBounds
	{
		#region Private Fields

		/// <summary>
		/// After a sweep this is the midpoint of the motion, not the start.
		/// </summary>
		private Vector3 _position;
		private Vector3 _sweep;
		private Vector3 _sweepOffset;
		private float _sweepRadius;
		
		private Vector3 _localCenter;
		private float _radius;
		private Vector3 _extremOffset;
		#endregion

		#region Public Fields
		/// <summary>
		/// Reads and writes the unswept position by removing or adding the current half sweep.
		/// </summary>
		public Vector3 position { get { return this._position - this._sweep; } set { this._position.x = value.x + this._sweep.x; this._position.y = value.y + this._sweep.y; this._position.z = value.z + this._sweep.z; } }
		public Vector3 sweptPosition { get { return this._position; } set { this._position = value; } }
		public Vector3 sweep { get { return this._sweep; } }

		public Vector3 localCenter { get { return this._localCenter; } set { this._localCenter = value; } }

		public Vector3 center { get { var returnValue = this._position; returnValue.x += this._localCenter.x; returnValue.y += this._localCenter.y; returnValue.z += this._localCenter.z; return returnValue; } }

		public Vector3 minBB
		{
			get
			{
				var min = new Vector3();
				// The box extent is the shape's extreme offset plus the absolute half sweep on
				// each axis.
				min.x = this._position.x + this._localCenter.x - (this._sweepOffset.x + this._extremOffset.x);
				min.y = this._position.y + this._localCenter.y - (this._sweepOffset.y + this._extremOffset.y);
				min.z = this._position.z + this._localCenter.z - (this._sweepOffset.z + this._extremOffset.z);
				return min;
			}
		}

		public Vector3 maxBB
		{
			get
			{
				var max = new Vector3();
				max.x = this._position.x + this._localCenter.x + (this._sweepOffset.x + this._extremOffset.x);
				max.y = this._position.y + this._localCenter.y + (this._sweepOffset.y + this._extremOffset.y);
				max.z = this._position.z + this._localCenter.z + (this._sweepOffset.z + this._extremOffset.z);
				return max;
			}
		}

		public Vector3 extends
		{
			get
			{
				// Full box size on each axis, twice the half extents used by minBB and maxBB.
				var extends = this._sweepOffset * 2f;
				extends.x += this._extremOffset.x * 2f;
				extends.y += this._extremOffset.y * 2f;
				extends.z += this._extremOffset.z * 2f;
				return extends;
			}
		}

		/// <summary>
		/// The sweep's length is added to the shape radius, so the sphere around the midpoint
		/// reaches both ends.
		/// </summary>
		public float radius { get { return this._radius + this._sweepRadius; } }
		public float sqrRadius { get { var radius = this._radius + this._sweepRadius; return radius * radius; } }

		#endregion

		#region Public Methods

		/// <summary>
		/// The sweep fields are not reset here; they keep the values from the last sweep until
		/// UndoSweep or ApplySweep.
		/// </summary>
		public void UpdateBounds(Vector3 position, Vector3 localCenter, float radius, Vector3 extremOffset)
		{
			this._position = position;
			this._localCenter = localCenter;
			this._radius = radius;
			this._extremOffset = extremOffset;
		}
		
		public void Sweep(Vector3 toPosition)
		{
			// The offset is measured from the current _position, which after an earlier unresolved
			// sweep is already a midpoint. For example, from (0,0,0), Sweep((4,0,0)) gives a sweep
			// of (2,0,0) and a midpoint of (2,0,0).
			this._sweep = (toPosition - this._position) * 0.5f;
			this._sweepOffset = this._sweep.Absolute();
			this._sweepRadius = this._sweep.magnitude;
			this._position += this._sweep;
		}
		
		public void SweepBy(Vector3 delta)
		{
			// Same as Sweep, but the caller gives the motion itself rather than the target.
			this._sweep = delta * 0.5f;
			this._sweepOffset = this._sweep.Absolute();
			this._sweepRadius = this._sweep.magnitude;
			this._position += this._sweep;
		}

		public void UndoSweep()
		{
			// Subtracting the half sweep returns the midpoint to the start, for example from
			// (2,0,0) back to (0,0,0).
			this._position -= this._sweep;
			this._sweep = this._sweepOffset = Vector3.zero;
			this._sweepRadius = 0f;
		}

		public void ApplySweep()
		{
			// Adding the half sweep again moves the midpoint to the end, for example from (2,0,0)
			// to (4,0,0).
			this._position += this._sweep;
			this._sweep = this._sweepOffset = Vector3.zero;
			this._sweepRadius = 0f;
		}

		#endregion
	}
}
