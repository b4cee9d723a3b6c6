/*
 * A convex shape given by one collision mesh. The constructor precomputes the vertex barycenter
 * and bounding radius and has the mesh compute the normals that the margin support mapping uses.
 * Support mapping turns the direction into local scaled space, scans every vertex for the largest
 * dot product, and maps the winner back to world space. Bounds are a cube around the barycenter,
 * and inertia treats those bounds as a box.
 */
using System;

using UnityEngine;

using uPhysics.Convex;
using uPhysics.Math;

namespace uPhysics.Shapes
{
	public class ConvexHullShape : CollisionShape
	{
		private uPCollisionMesh _convexHull;

		private Vector3 _barycenter;
		private float _radius;

		public ConvexHullShape( uPCollisionMesh convexHull, Vector3 center, float margin )
			: base( center, margin )
		{
			_convexHull = convexHull;
			Compute();
			// Normals are needed by SupportMappingWithMargin, which offsets the picked vertex
			// along its normal.
			_convexHull.ComputeNormals();
		}

		public ConvexHullShape( uPCollisionMesh convexHull, Vector3 center )
			: this( convexHull, center, 0f )
		{
		}

		/// <summary>
		/// The hull's own middle, which GJK and MPR start from: the hulls of a decomposition share
		/// one local center, which can lie outside each of them.
		/// </summary>
		public override Vector3 center
		{
			get { return base.center + _transformation.orientation * _barycenter.Scaled( _transformation.scale ); }
		}

		public uPCollisionMesh convexHull
		{
			get { return _convexHull; }
		}

		/// <summary>
		/// Mean of the vertices, then the farthest vertex from it: the eight corners of a cube of
		/// half-size 1 give barycenter zero and radius the square root of 3.
		/// </summary>
		private void Compute()
		{
			_barycenter = Vector3.zero;

			uPVertex[] verts = _convexHull.vertices;
			int len = verts.Length;

			for( int i = 0; i < len; ++i )
				_barycenter += verts[i].position;

			_barycenter /= len;
			_radius = 0f;

			for( int i = 0; i < len; ++i )
			{
				float sqrDist = ( verts[i].position - _barycenter ).sqrMagnitude;
				// Squared until the square root below.
				if( sqrDist > _radius )
					_radius = sqrDist;
			}

			_radius = Mathf.Sqrt( _radius );
		}

		public override Vector3 SupportMappingWithMargin( Vector3 dir )
		{
			// dir is a copied Vector3, so normalizing it leaves the caller's vector unchanged.
			if( !dir.IsNormalized() )
				dir.Normalize();

			// The direction is brought into local space and scaled, so it can be dotted with the
			// unscaled local vertices.
			dir = ( _transformation.orientation.Inverse() * dir ).Scaled( _transformation.scale );

			var verts = _convexHull.vertices;

			uPVertex maxVert = null;
			// Starting at float.MinValue lets the first vertex win; with a tie the strict
			// comparison keeps the earlier vertex.
			float maxDist = float.MinValue;
			foreach( uPVertex v in verts )
			{
				float d = v.position.Dot( dir );
				if( d > maxDist )
				{
					maxDist = d;
					maxVert = v;
				}
			}

			// World point is position plus the rotated, scaled vertex plus the transformed local
			// center, pushed out by the margin along the rotated vertex normal.
			return _transformation.position + _transformation.orientation * ( maxVert.position ).Scaled( _transformation.scale ) + transformedLocalCenter + _transformation.orientation * maxVert.normal * _margin;
		}

		public override Vector3 SupportMapping( Vector3 dir )
		{
			if( !dir.IsNormalized() )
				dir.Normalize();

			dir = ( _transformation.orientation.Inverse() * dir ).Scaled( _transformation.scale );

			var verts = _convexHull.vertices;

			uPVertex maxVert = null;
			float maxDist = float.MinValue;
			foreach( uPVertex v in verts )
			{
				float d = v.position.Dot( dir );
				if( d > maxDist )
				{
					maxDist = d;
					maxVert = v;
				}
			}

			// Same world mapping as above, without the margin.
			return _transformation.position + _transformation.orientation * ( maxVert.position ).Scaled( _transformation.scale ) + transformedLocalCenter;
		}

		public override void UpdateBounds( uPBounds bounds )
		{
			// Bounds are a cube of half-size radius around the rotated, scaled barycenter; the
			// radius is scaled by the largest scale.
			float radius = _radius * _transformation.scale.Max();
			bounds.UpdateBounds( _transformation.position, _transformation.orientation * ( _localCenter + _barycenter ).Scaled( _transformation.scale ), radius, Vector3.one * radius );
		}

		public override Vector3 CalculateLocalInertiaTensor()
		{
			float factor = 1f / 12f;
			// Applies BoxShape's formula to the extents of this shape's own cube bounds.
			uPBounds bounds = CalculateBounds();

			Vector3 extension = bounds.extends;

			Vector3 localInertia = new Vector3( factor * ( extension.y * extension.y + extension.z * extension.z ),
												factor * ( extension.x * extension.x + extension.z * extension.z ),
												factor * ( extension.x * extension.x + extension.y * extension.y ) );

			return localInertia;
		}
	}
}
