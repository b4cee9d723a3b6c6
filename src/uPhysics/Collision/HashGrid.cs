/*
 * Keeps one level of a spatial hash for broadphase entities. Each registered entity is filed in
 * the cubic cell holding its centre, found by flooring (center - lower bound) / cell size. Cells
 * live in a dictionary keyed by Tuple3<int> index; they are made on first use and dropped when
 * their last entity leaves, so memory follows occupancy, not the world's span. CellHandover moves
 * an entity between cells, and RescaleGrid recentres the span and rehashes every member. The
 * indexer takes a cell index and one of 27 offsets and returns that neighbouring cell, or null
 * when nothing occupies it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace uPhysics.Collision
{
    /// <summary>
    /// One level of the hierarchical grid: cubic cells of one size, keyed by their integer index.
    /// Only occupied cells exist.
    /// </summary>
    public class HashGrid
    {
        /// <summary>
        /// Offsets of the 27-neighbourhood. 0..13 are the cell itself (at 4) and one cell of each
        /// opposite pair, so walking them from every cell meets each neighbouring pair once;
        /// 14..26 are the other halves of the pairs.
        /// </summary>
        static readonly Tuple3<int>[] _neighbours = Neighbours();

        internal int _cellsPerSide;
        internal float _cellSize;
        internal List<HashgridEntity> _objects = new List<HashgridEntity>();
        internal Dictionary<Tuple3<int>, HashCell> _cells;

        Vector3 _lowerBound;

        public HashGrid(int cellsPerSide, float cellSize, int occupiedCellCapacity)
        {
            _cellSize = cellSize;
            _cells = new Dictionary<Tuple3<int>, HashCell>(occupiedCellCapacity);
            SetSize(cellsPerSide);
        }

        /// <summary>
        /// Returns null when no entity occupies the neighbouring index. neighbour must be 0 to 26:
        /// 4 gives the cell itself, 0 gives index + (0,0,1), and 14 gives its opposite, index +
        /// (0,0,-1).
        /// </summary>
        public HashCell this[Tuple3<int> cellIndex, int neighbour]
        {
            get
            {
                Tuple3<int> offset = _neighbours[neighbour];
                HashCell cell;
                _cells.TryGetValue(new Tuple3<int>(cellIndex.x + offset.x, cellIndex.y + offset.y, cellIndex.z + offset.z), out cell);
                return cell;
            }
        }

        public void Register(HashgridEntity entity, Vector3 lowerBound)
        {
            // grid must be set before Place, because GetHash reads the cell size through
            // entity.grid. The lower bound comes from the caller, not from _lowerBound.
            entity.grid = this;
            _objects.Add(entity);
            Place(entity, entity.GetHash(lowerBound));
        }

        public void Unregister(HashgridEntity entity)
        {
            // List.Remove matches through HashgridEntity.Equals, so any wrapper of the same entity
            // removes the first match.
            _objects.Remove(entity);
            Leave(entity);
            entity.grid = null;
        }

        public void CellHandover(HashgridEntity entity, Tuple3<int> newIndex)
        {
            // Leaving first may delete the old cell if it empties; Place then reuses or creates
            // the new one.
            Leave(entity);
            Place(entity, newIndex);
        }

        /// <summary>
        /// The world spans cellsPerSide cells around the origin; every member is hashed again.
        /// </summary>
        public void RescaleGrid(int cellsPerSide)
        {
            SetSize(cellsPerSide);
            // Clearing drops every cell, and Place then points each entity.cell at a fresh one.
            // The cell size stays; only the span changes. For example, cellsPerSide 16 with cell
            // size 2 puts the lower bound at (-16,-16,-16).
            _cells.Clear();
            foreach (HashgridEntity entity in _objects)
            {
                Place(entity, entity.GetHash(_lowerBound));
            }
        }

        void SetSize(int cellsPerSide)
        {
            _cellsPerSide = cellsPerSide;
            // The span is centred on the origin: cellsPerSide 8 and cell size 2 give half = -8 and
            // a lower bound of (-8,-8,-8).
            float half = -0.5f * cellsPerSide * _cellSize;
            _lowerBound = new Vector3(half, half, half);
        }

        void Place(HashgridEntity entity, Tuple3<int> index)
        {
            HashCell cell;
            // The cell is created only on first use, so _cells holds occupied indices only.
            if (!_cells.TryGetValue(index, out cell))
            {
                cell = new HashCell(index);
                _cells.Add(index, cell);
            }
            cell.Add(entity);
            entity.cell = cell;
        }

        void Leave(HashgridEntity entity)
        {
            HashCell cell = entity.cell;
            // An entity that sits in no cell is left unchanged.
            if (cell == null)
                return;

            cell.Remove(entity);
            // Dropping the cell once it is empty keeps _cells limited to occupied indices.
            if (cell._objectsCount == 0)
                _cells.Remove(cell._index);
            entity.cell = null;
        }

        static Tuple3<int>[] Neighbours()
        {
            // Keeps the 13 offsets that are positive in x, or zero in x and positive in y, or zero
            // in both and positive in z. Exactly one of each opposite pair passes this test.
            List<Tuple3<int>> forward = new List<Tuple3<int>>();
            for (int x = -1; x <= 1; x++)
                for (int y = -1; y <= 1; y++)
                    for (int z = -1; z <= 1; z++)
                        if (x > 0 || (x == 0 && (y > 0 || (y == 0 && z > 0))))
                            forward.Add(new Tuple3<int>(x, y, z));

            List<Tuple3<int>> all = new List<Tuple3<int>>(forward);
            // With the self offset inserted at index 4, indices 0 to 3 are (0,0,1), (0,1,-1),
            // (0,1,0) and (0,1,1), and indices 5 to 13 are the nine offsets with x = 1.
            all.Insert(4, new Tuple3<int>(0, 0, 0));
            // Appends the 13 negations in forward order, at indices 14 to 26.
            foreach (Tuple3<int> o in forward)
                all.Add(new Tuple3<int>(-o.x, -o.y, -o.z));
            return all.ToArray();
        }
    }

    public class HashCell
    {
        internal HashgridEntity[] _objects;
        internal int _objectsCount;
        internal Tuple3<int> _index;

        public HashCell(Tuple3<int> index)
        {
            _index = index;
        }

        internal void Add(HashgridEntity entity)
        {
            // Storage starts at four slots and doubles when full, going 4, 8, 16, with
            // _objectsCount as the live length.
            if (_objects == null)
                _objects = new HashgridEntity[4];
            else if (_objectsCount == _objects.Length)
                Array.Resize(ref _objects, _objectsCount * 2);

            _objects[_objectsCount++] = entity;
        }

        internal void Remove(HashgridEntity entity)
        {
            int index = Array.IndexOf(_objects, entity, 0, _objectsCount);
            if (index < 0)
                return;

            // The last entity fills the gap, so order is not kept, and its old slot is nulled so
            // the array keeps no stale reference. An entity that is not in the cell is ignored.
            _objects[index] = _objects[--_objectsCount];
            _objects[_objectsCount] = null;
        }
    }

    /// <summary>
    /// A broadphase entity as the grid holds it: its bounding sphere as of its last move, and the
    /// grid and cell it sits in. Two wrappers of one entity are equal.
    /// </summary>
    public class HashgridEntity : IEquatable<HashgridEntity>
    {
        public uPBounds bounds;
        public float radius;
        public Vector3 center;
        public HashGrid grid;
        public HashCell cell;
        public IBroadphaseEntity entity;

        public HashgridEntity(IBroadphaseEntity entity)
        {
            this.entity = entity;
        }

        public Tuple3<int> GetHash(Vector3 lowerBound)
        {
            // Hashes against the entity's own grid, so grid must already be set.
            return GetHash(lowerBound, grid);
        }

        public Tuple3<int> GetHash(Vector3 lowerBound, HashGrid grid)
        {
            // For example, lower bound (-8,-8,-8), cell size 2 and centre (1,-3,0.5) give p =
            // (4.5, 2.5, 4.25) and index (4,2,4). Nothing is clamped, so a centre outside the span
            // gets a negative or too-large index and is still filed.
            Vector3 p = (center - lowerBound) / grid._cellSize;
            return new Tuple3<int>(Mathf.FloorToInt(p.x), Mathf.FloorToInt(p.y), Mathf.FloorToInt(p.z));
        }

        public bool Equals(HashgridEntity other)
        {
            // Two wrappers are equal when they wrap the same entity object, whatever their bounds,
            // grid or cell.
            return other != null && ReferenceEquals(entity, other.entity);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as HashgridEntity);
        }

        public override int GetHashCode()
        {
            // Agrees with Equals, since equal wrappers hold the same entity. entity must not be
            // null here.
            return entity.GetHashCode();
        }
    }

    public struct Tuple3<T> : IEquatable<Tuple3<T>>
    {
        public T x, y, z;

        public Tuple3(T x, T y, T z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public bool Equals(Tuple3<T> other)
        {
            EqualityComparer<T> c = EqualityComparer<T>.Default;
            return c.Equals(x, other.x) && c.Equals(y, other.y) && c.Equals(z, other.z);
        }

        public override bool Equals(object obj)
        {
            return obj is Tuple3<T> && Equals((Tuple3<T>)obj);
        }

        public override int GetHashCode()
        {
            EqualityComparer<T> c = EqualityComparer<T>.Default;
            // Each component's hash is scaled by its own large constant and the three results are
            // XORed; the products wrap in the default unchecked context. For ints, (1,0,0) hashes
            // to 73856093 and (0,0,0) hashes to 0.
            return (c.GetHashCode(x) * 73856093) ^ (c.GetHashCode(y) * 19349663) ^ (c.GetHashCode(z) * 83492791);
        }
    }
}
