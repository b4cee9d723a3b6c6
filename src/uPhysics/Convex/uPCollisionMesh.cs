using System;
using System.Collections.Generic;
using UnityEngine;
using uPhysics.Math;

namespace uPhysics.Convex
{
	/// <summary>
	/// A point of a collision mesh with its outward normal (filled by ComputeNormals).
	/// </summary>
	[Serializable]
	public class uPVertex
	{
		public Vector3 position;
		public Vector3 normal;

		public uPVertex( Vector3 position )
		{
			this.position = position;
		}
	}

	/// <summary>
	/// Vertices and triangles in mesh-local space. ComputeConvexHull makes the hull of the vertices
	/// (incremental: each point outside the hull so far replaces the faces it sees); a mesh of
	/// points that lie in one plane keeps them as its hull, with no triangles.
	/// </summary>
	[Serializable]
	public class uPCollisionMesh
	{
		private uPVertex[] _vertices = new uPVertex[0];
		private List<int> _triangles = new List<int>();

		public static uPCollisionMesh Create()
		{
			return new uPCollisionMesh();
		}

		public static uPCollisionMesh Create( Mesh mesh )
		{
			uPCollisionMesh m = new uPCollisionMesh();
			foreach( Vector3 v in mesh.vertices )
				m.AddVertex( v );

			m._triangles.AddRange( mesh.triangles );
			return m;
		}

		public uPVertex[] vertices
		{
			get { return _vertices; }
		}

		public void AddVertex( Vector3 p )
		{
			Array.Resize( ref _vertices, _vertices.Length + 1 );
			_vertices[_vertices.Length - 1] = new uPVertex( p );
		}

		public uPCollisionMesh ComputeConvexHull()
		{
			uPCollisionMesh hull = new uPCollisionMesh();
			int len = _vertices.Length;
			if( len == 0 )
				return hull;

			Vector3[] p = new Vector3[len];
			float size = 0f;
			for( int i = 0; i < len; ++i )
			{
				p[i] = _vertices[i].position;
				size = Mathf.Max( size, p[i].Absolute().Max() );
			}

			float eps = 1e-5f * Mathf.Max( size, 1f );

			// The first tetrahedron: the point farthest from p[0], then the farthest from that line,
			// then the farthest from that plane.
			int i1 = Farthest( p, i => ( p[i] - p[0] ).sqrMagnitude );
			int i2 = Farthest( p, i => ( p[i] - p[0] ).Cross( p[i1] - p[0] ).sqrMagnitude );
			Vector3 n = ( p[i1] - p[0] ).Cross( p[i2] - p[0] );
			int i3 = Farthest( p, i => Mathf.Abs( n.normalized.Dot( p[i] - p[0] ) ) );
			if( Mathf.Abs( n.normalized.Dot( p[i3] - p[0] ) ) <= eps )
			{
				// Flat: every distinct point is kept.
				foreach( Vector3 v in p )
					if( hull.IndexOf( v, eps ) < 0 )
						hull.AddVertex( v );
				return hull;
			}

			List<int[]> faces = new List<int[]>();
			bool below = n.Dot( p[i3] - p[0] ) < 0f;
			int[][] start = below
				? new[] { new[] { 0, i1, i2 }, new[] { 0, i3, i1 }, new[] { i1, i3, i2 }, new[] { i2, i3, 0 } }
				: new[] { new[] { 0, i2, i1 }, new[] { 0, i1, i3 }, new[] { i1, i2, i3 }, new[] { i2, 0, i3 } };
			faces.AddRange( start );

			for( int i = 0; i < len; ++i )
			{
				// The faces this point sees go; the edges they share with faces it does not see form
				// the horizon, and each horizon edge gets a new face to the point.
				List<int[]> visible = faces.FindAll( f => Distance( p, f, p[i] ) > eps );
				if( visible.Count == 0 )
					continue;

				HashSet<long> edges = new HashSet<long>();
				foreach( int[] f in visible )
					for( int e = 0; e < 3; ++e )
						edges.Add( Edge( f[e], f[( e + 1 ) % 3] ) );

				faces.RemoveAll( visible.Contains );
				foreach( int[] f in visible )
					for( int e = 0; e < 3; ++e )
						if( !edges.Contains( Edge( f[( e + 1 ) % 3], f[e] ) ) )
							faces.Add( new[] { f[e], f[( e + 1 ) % 3], i } );
			}

			// The hull keeps only the points its faces use.
			Dictionary<int, int> index = new Dictionary<int, int>();
			foreach( int[] f in faces )
				foreach( int v in f )
				{
					if( !index.ContainsKey( v ) )
					{
						index.Add( v, hull._vertices.Length );
						hull.AddVertex( p[v] );
					}
					hull._triangles.Add( index[v] );
				}

			return hull;
		}

		/// <summary>
		/// Each vertex normal is the sum of its triangles' normals weighted by the triangle's angle
		/// at the vertex, so a box corner gets the diagonal however its faces are split.
		/// </summary>
		public void ComputeNormals()
		{
			foreach( uPVertex v in _vertices )
				v.normal = Vector3.zero;

			for( int t = 0; t + 2 < _triangles.Count; t += 3 )
			{
				for( int k = 0; k < 3; ++k )
				{
					uPVertex v = _vertices[_triangles[t + k]];
					Vector3 e1 = _vertices[_triangles[t + ( k + 1 ) % 3]].position - v.position;
					Vector3 e2 = _vertices[_triangles[t + ( k + 2 ) % 3]].position - v.position;
					Vector3 faceNormal = e1.Cross( e2 ).normalized;
					v.normal += faceNormal * Vector3.Angle( e1, e2 ) * Mathf.Deg2Rad;
				}
			}

			foreach( uPVertex v in _vertices )
				v.normal.Normalize();
		}

		private int IndexOf( Vector3 v, float eps )
		{
			for( int i = 0; i < _vertices.Length; ++i )
				if( ( _vertices[i].position - v ).sqrMagnitude <= eps * eps )
					return i;
			return -1;
		}

		private static int Farthest( Vector3[] p, Func<int, float> measure )
		{
			int best = 0;
			for( int i = 1; i < p.Length; ++i )
				if( measure( i ) > measure( best ) )
					best = i;
			return best;
		}

		/// <summary>
		/// Signed distance of the point from the face's plane, positive outside.
		/// </summary>
		private static float Distance( Vector3[] p, int[] f, Vector3 point )
		{
			Vector3 n = ( p[f[1]] - p[f[0]] ).Cross( p[f[2]] - p[f[0]] );
			float len = n.magnitude;
			return len < 1e-12f ? 0f : n.Dot( point - p[f[0]] ) / len;
		}

		private static long Edge( int a, int b )
		{
			return ( (long)a << 32 ) | (uint)b;
		}
	}
}
