/*
 * Two compound shapes. Composition keeps an ordered list of child shapes, merges the children's
 * bounds into one box and adds up their inertia values; its support mapping returns zero.
 * ComposedConvexShape builds one ConvexHullShape per mesh, all with the same center and margin,
 * precomputes a barycenter and radius over every vertex for cube bounds, and passes each
 * transformation or position change on to its children.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using uPhysics.Convex;
using uPhysics.Math;

namespace uPhysics.Shapes
{
	public class Composition : CollisionShape, IEnumerable<CollisionShape>
	{
		/// <summary>
		/// Insertion order; the indexer and enumerator follow it.
		/// </summary>
		protected List<CollisionShape> _shapes = new List<CollisionShape>();

		public Composition()
		{
		}

		protected Composition( Vector3 center, float margin )
			: base( center, margin )
		{
		}

		public void AddShape( CollisionShape shape )
		{
			// Duplicates are allowed; RemoveShape removes only the first match.
			_shapes.Add( shape );
		}

		public void RemoveShape( CollisionShape shape )
		{
			_shapes.Remove( shape );
		}

		public int shapeCount
		{
			get { return _shapes.Count; }
		}

		public CollisionShape this[int index]
		{
			// An index out of range gives null instead of throwing.
			get { return ( index >= 0 && index < _shapes.Count ) ? _shapes[index] : null; }
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		public IEnumerator<CollisionShape> GetEnumerator()
		{
			// Count is read when enumeration starts, so shapes added during it are not visited.
			int len = _shapes.Count;
			for( int i = 0; i < len; ++i )
				yield return _shapes[i];
		}

		public override Vector3 SupportMapping( Vector3 dir )
		{
			return Vector3.zero;
		}

		public override Vector3 SupportMappingWithMargin( Vector3 dir )
		{
			return Vector3.zero;
		}

		public override void UpdateBounds( uPBounds bounds )
		{
			// Start at the opposite extremes so the first child replaces both.
			Vector3 minBB = new Vector3( float.MaxValue, float.MaxValue, float.MaxValue );
			Vector3 maxBB = new Vector3( float.MinValue, float.MinValue, float.MinValue );

			foreach( CollisionShape child in _shapes )
			{
				uPBounds childBounds = new uPBounds();
				// Each child's bounds come from the child's own transformation.
				child.UpdateBounds( childBounds );

				Vector3 childMin = childBounds.minBB;
				Vector3 childMax = childBounds.maxBB;

				for( int i = 0; i < 3; ++i )
				{
					if( childMin[i] < minBB[i] )
						minBB[i] = childMin[i];

					if( childMax[i] > maxBB[i] )
						maxBB[i] = childMax[i];
				}
			}

			// E.g. min (-1,0,2) and max (3,4,2) give extends (2,2,0) and center (1,2,2) before the
			// position is taken off.
			Vector3 extends = ( ( maxBB - minBB ) * 0.5f ).Absolute();
			Vector3 center = minBB + extends;
			// Made relative to the position, which bounds.UpdateBounds takes as a separate
			// argument.
			center -= _transformation.position;

			bounds.UpdateBounds( _transformation.position, center, extends.magnitude, extends );
		}

		public override Vector3 CalculateLocalInertiaTensor()
		{
			Vector3 inertia = Vector3.zero;
			// Adds the children's diagonal values axis by axis.
			foreach( CollisionShape child in _shapes )
				inertia += child.CalculateLocalInertiaTensor();

			return inertia;
		}
	}

	public class ComposedConvexShape : Composition, IEnumerable<ConvexHullShape>
	{
		/// <summary>
		/// Largest distance from _barycenter to any vertex, in unscaled mesh space.
		/// </summary>
		private float _radius;
		private Vector3 _barycenter;

		public ComposedConvexShape( uPCollisionMesh[] convexHulls, Vector3 center, float margin )
			: base( center, margin )
		{
			int len = convexHulls.Length;
			for( int i = 0; i < len; ++i )
				_shapes.Add( new ConvexHullShape( convexHulls[i], center, margin ) );

			Compute( convexHulls );
		}

		public ComposedConvexShape( uPCollisionMesh[] convexHulls, Vector3 center )
			: this( convexHulls, center, 0f )
		{
		}

		/// <summary>
		/// The barycenter is the mean of every vertex of every hull and the radius the farthest one
		/// from it: vertices (0,0,0), (2,0,0), (4,0,0), (6,0,0) give (3,0,0) and 3.
		/// </summary>
		private void Compute( uPCollisionMesh[] hulls )
		{
			_barycenter = Vector3.zero;
			_radius = 0f;

			int len = 0;
			foreach( uPCollisionMesh m in hulls )
			{
				uPVertex[] verts = m.vertices;
				int vertsLen = verts.Length;
				for( int i = 0; i < vertsLen; ++i )
					_barycenter += verts[i].position;

				len += vertsLen;
			}

			_barycenter /= len;

			foreach( uPCollisionMesh m in hulls )
			{
				uPVertex[] verts = m.vertices;
				int vertsLen = verts.Length;
				for( int i = 0; i < vertsLen; ++i )
				{
					float sqrDist = ( verts[i].position - _barycenter ).sqrMagnitude;
					// Holds squared distances until the square root below.
					if( sqrDist > _radius )
						_radius = sqrDist;
				}
			}

			_radius = Mathf.Sqrt( _radius );
		}

		public new ConvexHullShape this[int index]
		{
			// Out of range gives null, as does a child that is not a ConvexHullShape.
			get { return ( index >= 0 && index < _shapes.Count ) ? _shapes[index] as ConvexHullShape : null; }
		}

		public override Vector3 SupportMappingWithMargin( Vector3 dir )
		{
			return Vector3.zero;
		}

		public override Vector3 SupportMapping( Vector3 dir )
		{
			return Vector3.zero;
		}

		/// <summary>
		/// Moves this shape, whose transformation UpdateBounds reads, and its children.
		/// </summary>
		public override void SetTransformation( ref Transformation t )
		{
			base.SetTransformation( ref t );
			foreach( ConvexHullShape child in _shapes )
				child.SetTransformation( ref t );
		}

		public override void SetPosition( Vector3 position )
		{
			// Children get the same position.
			base.SetPosition( position );
			foreach( ConvexHullShape child in _shapes )
				child.SetPosition( position );
		}

		public override void UpdateBounds( uPBounds bounds )
		{
			// Bounds are a cube of half-size radius around the rotated, scaled barycenter offset.
			float radius = _radius * _transformation.scale.Max();
			bounds.UpdateBounds( _transformation.position, _transformation.orientation * ( _localCenter + _barycenter ).Scaled( _transformation.scale ), radius, Vector3.one * radius );
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		/// <summary>
		/// Hides the base enumerator, so foreach through a ComposedConvexShape variable yields
		/// ConvexHullShape children.
		/// </summary>
		public new IEnumerator<ConvexHullShape> GetEnumerator()
		{
			int len = _shapes.Count;
			for( int i = 0; i < len; ++i )
				yield return _shapes[i] as ConvexHullShape;
		}

		public override Vector3 CalculateLocalInertiaTensor()
		{
			Vector3 inertia = Vector3.zero;
			foreach( CollisionShape child in _shapes )
				inertia += child.CalculateLocalInertiaTensor();

			return inertia;
		}
	}
}
