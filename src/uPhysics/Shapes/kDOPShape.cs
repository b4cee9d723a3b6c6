/*
 * Approximates a mesh by a k-DOP: slabs along the first k/2 of 13 fixed directions, where k comes
 * from the kDOPType value. For the current orientation it finds the rotated mesh vertex at each
 * end of every used direction, puts a plane through each, intersects every three planes, keeps the
 * corners inside the rest and builds a convex hull mesh from them. Support mapping scans that
 * hull, applying scale and position at query time. SetTransformation rebuilds the hull only when
 * the orientation changes and recomputes the slab intervals on every call.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using uPhysics.Convex;
using uPhysics.Math;

namespace uPhysics.Shapes
{
	public class kDOPShape : CollisionShape
	{
		/// <summary>
		/// Three coordinate axes, four cube diagonals and six edge diagonals, not normalized, so
		/// projections scale with axis length; ComputeConvexHull normalizes them for its planes.
		/// </summary>
		private static readonly Vector3[] _axis = new Vector3[] { new Vector3( 1, 0, 0 ), new Vector3( 0, 1, 0 ), new Vector3( 0, 0, 1 ),
																  new Vector3( 1, 1, 1 ), new Vector3( -1, 1, 1), new Vector3( 1, -1, 1), new Vector3( 1, 1, -1),
																  new Vector3( 1, 1, 0 ), new Vector3( 1, -1, 0 ), new Vector3( 1, 0, 1 ), new Vector3( 1, 0, -1 ), new Vector3( 0, 1, 1 ), new Vector3( 0, 1, -1 ) };

		private uPCollisionMesh _mesh;
		/// <summary>
		/// k rotated mesh vertices: entry i under k/2 has the smallest projection on axis i, entry
		/// i+k/2 the largest.
		/// </summary>
		private Vector3[] _vertices;
		private uPCollisionMesh _convexHull;

		/// <summary>
		/// Per-axis world-space intervals written by ComputeSlabs.
		/// </summary>
		private float[] _min;
		private float[] _max;

		private int _k;

		private float _radius;
		private Vector3 _barycenter;

		public kDOPShape( uPCollisionMesh mesh, kDOPType type, Vector3 center, float margin )
			: base( center, margin )
		{
			_mesh = mesh;
			_k = (int)type;

			// Order matters: ComputeConvexHull reads the _vertices that ComputeVertices fills.
			Compute();
			ComputeVertices( mesh.vertices );
			_convexHull = ComputeConvexHull();
			_convexHull.ComputeNormals();
		}

		public kDOPShape( uPCollisionMesh mesh, kDOPType type, Vector3 center )
			: this( mesh, type, center, 0f )
		{}

		public uPCollisionMesh convexHull
		{
			get { return _convexHull; }
		}

		/// <summary>
		/// Barycenter and radius of the source mesh, as in ConvexHullShape.
		/// </summary>
		private void Compute()
		{
			_barycenter = Vector3.zero;

			uPVertex[] verts = _mesh.vertices;
			int len = verts.Length;

			for( int i = 0; i < len; ++i )
				_barycenter += verts[i].position;

			_barycenter /= len;
			_radius = 0f;

			for( int i = 0; i < len; ++i )
			{
				float sqrDist = ( verts[i].position - _barycenter ).sqrMagnitude;
				if( sqrDist > _radius )
					_radius = sqrDist;
			}

			_radius = Mathf.Sqrt( _radius );
		}

		private void ComputeVertices( uPVertex[] verts )
		{
			int length = _k;
			float[] ds = new float[length];
			_vertices = new Vector3[length];

			// The upper half tracks maxima from float.MinValue; after halving, the lower half
			// tracks minima from float.MaxValue.
			for( int i = length / 2; i < length; ++i )
				ds[i] = float.MinValue;

			length /= 2;

			for( int i = 0; i < length; ++i )
				ds[i] = float.MaxValue;

			foreach( uPVertex v in verts )
			{
				// Only rotated, not scaled or moved, so the fixed axes stay fixed while the mesh
				// turns under them; this is why an orientation change needs a rebuild.
				Vector3 transformed = _transformation.orientation * v.position;
				for( int i = 0; i < length; ++i )
				{
					// Componentwise product summed, a dot product: with axis 0, vertex (1,2,3)
					// gives 1.
					float dp = ( _axis[i] ).Scaled( transformed ).Sum();
					if( dp < ds[i] )
					{
						ds[i] = dp;
						_vertices[i] = transformed;
					}
					if( dp > ds[i + length] )
					{
						ds[i + length] = dp;
						_vertices[i + length] = transformed;
					}
				}
			}
		}

		public uPCollisionMesh ComputeConvexHull()
		{
			if( _vertices == null || _vertices.Length == 0 )
				return null;

			int length = _k;
			int slabs = length / 2;

			List<Plane> planes = new List<Plane>();
			// Minimum sides use the negated axis so each plane faces outward; with k=6, planes 0
			// to 2 face -x, -y, -z and planes 3 to 5 face +x, +y, +z.
			for( int i = 0; i < length; ++i )
				planes.Add( new Plane( ( ( i < slabs ) ? -_axis[i] : _axis[i - slabs] ).normalized, _vertices[i] ) );

			uPCollisionMesh convHull = uPCollisionMesh.Create();
			for( int i = 0; i < length; ++i )
			{
				for( int j = 0; j < length; ++j )
				{
					// Each unordered triple is visited in all six orders, so the same corner is
					// added several times.
					for( int k = 0; k < length; ++k )
					{
						if( i == j || i == k || j == k )
							continue;

						Vector3 p;
						if( uPCollisionMath.Planes.Discrete.Plane_Plane_Plane( planes[i], planes[j], planes[k], out p ) )
						{
							bool isInside = true;
							for( int l = 0; l < length; ++l )
							{
								if( i == l || j == l || k == l )
									continue;

								// A corner is kept only if it lies on the rotated barycenter's side
								// of every other plane.
								if( !planes[l].SameSide( _transformation.orientation * _barycenter, p ) )
								{
									isInside = false;
									break;
								}
							}

							if( isInside )
								convHull.AddVertex( p );
						}
					}
				}
			}

			// The hull built from the collected corners, not the builder itself, is returned.
			return convHull.ComputeConvexHull();
		}

		/// <summary>
		/// World-space interval of the k-DOP vertices on each used axis after scaling, moving by
		/// position and adding the transformed local center.
		/// </summary>
		public void ComputeSlabs()
		{
			int slabs = _k / 2;
			_min = new float[slabs];
			_max = new float[slabs];

			for( int i = 0; i < slabs; ++i )
			{
				_max[i] = float.MinValue;
				_min[i] = float.MaxValue;
			}

			foreach( Vector3 v in _vertices )
			{
				for( int i = 0; i < slabs; ++i )
				{
					float dp = ( _axis[i] ).Scaled( ( v.Scaled( _transformation.scale ) + _transformation.position + transformedLocalCenter ) ).Sum();

					if( dp < _min[i] )
						_min[i] = dp;
					if( dp > _max[i] )
						_max[i] = dp;
				}
			}
		}

		/// <summary>
		/// Unlike ConvexHullShape, dir is not turned into local space, because the hull vertices
		/// are already rotated.
		/// </summary>
		public override Vector3 SupportMappingWithMargin( Vector3 dir )
		{
			if( !dir.IsNormalized() )
				dir.Normalize();

			// The hull is scaled at query time, so the direction is scaled to pick its vertex.
			dir = dir.Scaled( _transformation.scale );
			uPVertex[] verts = _convexHull.vertices;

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

			// Margin offset along the hull vertex normal, which is already in rotated space.
			return _transformation.position + ( maxVert.position ).Scaled( _transformation.scale ) + transformedLocalCenter + maxVert.normal * _margin;
		}

		public override Vector3 SupportMapping( Vector3 dir )
		{
			if( !dir.IsNormalized() )
				dir.Normalize();

			dir = dir.Scaled( _transformation.scale );
			uPVertex[] verts = _convexHull.vertices;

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

			return _transformation.position + ( maxVert.position ).Scaled( _transformation.scale ) + transformedLocalCenter;
		}

		public override void SetTransformation( ref Transformation t )
		{
			Quaternion oldRot = _transformation.orientation;

			_transformation = t;

			// Any orientation change triggers the full rebuild of vertices, hull and normals.
			if( oldRot != t.orientation )
			{
				ComputeVertices( _mesh.vertices );
				_convexHull = ComputeConvexHull();
				_convexHull.ComputeNormals();
			}
			// Slabs depend on position and scale too, so they are refreshed on every call.
			ComputeSlabs();
		}

		public override void SetPosition( Vector3 position )
		{
			// A position change keeps the hull and refreshes only the slabs.
			_transformation.position = position;
			ComputeSlabs();
		}

		public override void UpdateBounds( uPBounds bounds )
		{
			float radius = _radius * _transformation.scale.Max();
			// Same cube bounds as ConvexHullShape, around the rotated, scaled barycenter of the
			// source mesh.
			bounds.UpdateBounds( _transformation.position, _transformation.orientation * ( _localCenter + _barycenter ).Scaled( _transformation.scale ), radius, Vector3.one * radius );
		}

		public override Vector3 CalculateLocalInertiaTensor()
		{
			float factor = 1f / 12f;
			// Treats the cube bounds as a box, as ConvexHullShape does.
			uPBounds bounds = CalculateBounds();

			Vector3 extension = bounds.extends;

			Vector3 localInertia = new Vector3( factor * ( extension.y * extension.y + extension.z * extension.z ),
												factor * ( extension.x * extension.x + extension.z * extension.z ),
												factor * ( extension.x * extension.x + extension.y * extension.y ) );

			return localInertia;
		}
	}
}
