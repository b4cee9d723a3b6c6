/*
 * Finds pairs of broadphase entities that may overlap, using a list of uniform hash grids whose
 * cell sizes are powers of two apart. Each entity goes into a grid whose cell size exceeds its
 * bounding-sphere diameter. AddEntity and RemoveEntity only queue requests, which are applied at
 * the start of Execute. Execute then refreshes moved entities and queues one task that compares
 * entities across grids, plus one task per grid that compares entities within it. Pairs whose
 * bounding spheres touch or overlap go to ContactHandler.ValidatePair as further tasks. The world
 * is a cube centred on the origin with edge _maxCellSize, and every grid is rescaled whenever that
 * edge grows.
 */
using System;
using System.Collections.Generic;
using uPhysics.Dynamics;
using uPhysics.Math;
using UnityEngine;
using UnityEngine.Profiling;

namespace uPhysics.Collision
{
    // - Automatic grid generation based on diameter
    // - Adding and removing of entities at runtime
    class HierarchicalHashGrid : IBroadphase
    {
        /// <summary>
        /// Kept in ascending order of cell size: GetHashgrid inserts finer grids before the first
        /// coarser one and appends coarser grids at the end.
        /// </summary>
        List<HashGrid> _hashGrids;
        /// <summary>
        /// Every registered wrapper; Remove finds entries here by HashgridEntity equality.
        /// </summary>
        List<HashgridEntity> _objects;

        /// <summary>
        /// Pending requests filled by AddEntity and RemoveEntity under their own locks, drained by
        /// Execute.
        /// </summary>
        List<IBroadphaseEntity> _added;
        List<IBroadphaseEntity> _removed;

        /// <summary>
        /// Also the edge length of the world cube, so the coarsest grids are sized against it.
        /// </summary>
        float      _maxCellSize;
        Vector3    _lowerBound;
        Vector3    _size;

        /// <summary>
        /// Passed unchanged to every HashGrid this class creates.
        /// </summary>
        int        _occupiedCellCapacity;

        /// <summary>
        /// Starts with a world cube of edge maxCellSize, spanning -maxCellSize/2 to +maxCellSize/2
        /// on each axis, and no grids until the first entity arrives.
        /// </summary>
        public HierarchicalHashGrid(float maxCellSize, int occupiedCellCapacity)
        {
            _added = new List<IBroadphaseEntity>();
            _removed = new List<IBroadphaseEntity>();

            _hashGrids = new List<HashGrid>();
            _objects = new List<HashgridEntity>();

            _maxCellSize = maxCellSize;
            _size = new Vector3(_maxCellSize, _maxCellSize, _maxCellSize);
            _lowerBound = -_size * 0.5f;

            _occupiedCellCapacity = occupiedCellCapacity;
        }

        public void AddEntity(IBroadphaseEntity entity)
        {
            lock (_added)
            {
                _added.Add(entity);
            }
        }

        public void RemoveEntity(IBroadphaseEntity entity)
        {
            lock (_removed)
            {
                _removed.Add(entity);
            }
        }

        /// <summary>
        /// Caches bounds, radius and center on the wrapper. The world is expanded to contain the
        /// center before a grid is chosen, because GetHashgrid sizes new grids from _maxCellSize.
        /// </summary>
        void Add(IBroadphaseEntity entity)
        {
            HashgridEntity hashEntity = new HashgridEntity(entity);

            hashEntity.bounds   = entity.bounds;
            hashEntity.radius   = hashEntity.bounds.radius;          // The circumradius of the AABB
            hashEntity.center   = hashEntity.bounds.center;

            ExpandGrids(hashEntity.center);

            HashGrid grid = GetHashgrid(hashEntity.radius * 2);

            grid.Register(hashEntity, _lowerBound);
            _objects.Add(hashEntity);
        }

        void Remove(IBroadphaseEntity entity)
        {
            // A fresh wrapper is used only as a search key. If nothing compares equal, the request
            // is ignored.
            int index = _objects.IndexOf(new HashgridEntity(entity));
            if (index != -1)
            {
                HashgridEntity hashEntity = _objects[index];
                hashEntity.grid.Unregister(hashEntity);
                _objects.RemoveAt(index);
            }
        }

        public void Execute(ContactHandler contacts)
        {
            // Count is read outside the lock as a cheap skip; the list is only walked while
            // locked. Removals run before additions, so an entity both added and removed in the
            // same step ends up registered.
            if (_removed.Count > 0)
            {
                lock (_removed)
                {
                    for (int count = _removed.Count, idx = 0; idx < count; idx++)
                    {
                        Remove(_removed[idx]);
                    }
                    _removed.Clear();
                }
            }

            if (_added.Count > 0)
            {
                lock (_added)
                {
                    for (int count = _added.Count, idx = 0; idx < count; idx++)
                    {
                        Add(_added[idx]);
                    }
                    _added.Clear();
                }
            }

            // Update grid for moved objects
            UpdateObjects();

            // Cross-grid checks run as one task and each grid's internal checks as its own task.
            TaskManager.AddTask(() => GridHierarchy(contacts));

            foreach (HashGrid grid in _hashGrids)
            {
                TaskManager.AddTask(() => GridInternal(contacts, grid));
            }

            // The grid tasks queue ValidatePair tasks through ThreadsafeAddTask while they run,
            // which is what the second Execute call is here for.
            TaskManager.Execute();
            TaskManager.Execute();
        }

        /// <summary>
        /// Only entities reporting hasMoved are touched. An entity whose diameter grows past its
        /// grid's cell size moves to a coarser grid, but a shrinking entity stays where it is.
        /// </summary>
        void UpdateObjects()
        {
            foreach (HashgridEntity entity in _objects)
            {
                if (entity.entity.hasMoved)
                {
                    entity.center = entity.bounds.center;
                    entity.radius = entity.bounds.radius;

                    ExpandGrids(entity.center);

                    // Move to a larger grid if the object no longer fits its cells
                    if (entity.radius * 2 > entity.grid._cellSize)
                    {
                        entity.grid.Unregister(entity);
                        HashGrid grid = GetHashgrid(entity.radius * 2);
                        grid.Register(entity, _lowerBound);
                    }

                    // Calculate new hash
                    Tuple3<int> hash = entity.GetHash(_lowerBound);

                    // Only update grid if neighbour cell has changed
                    if (hash.x != entity.cell._index.x || hash.y != entity.cell._index.y || hash.z != entity.cell._index.z)
                    {
                        entity.grid.CellHandover(entity, hash);
                    }
                }
            }
        }

        /// <summary>
        /// Grids are ascending by cell size, so each entity is compared only against coarser grids.
        /// Each cross-grid pair is therefore tested once, from the finer side. The entity's center
        /// is hashed into the coarser grid, and all 27 surrounding cell slots are scanned there.
        /// </summary>
        void GridHierarchy(ContactHandler contacts)
        {
            // For each grid
            for(int grid1 = 0; grid1 < _hashGrids.Count; grid1++)
            { 
                // For each object in the grid
                foreach(HashgridEntity entity in _hashGrids[grid1]._objects)
                {
                    // For each grid except the grid1-th grid (which we've already checked)
                    for (int grid2 = grid1 + 1; grid2 < _hashGrids.Count; grid2++)
                    {
                        HashGrid currentGrid = _hashGrids[grid2];
                        Tuple3<int> hash = entity.GetHash(_lowerBound, currentGrid);

                        // For each cell neighbour
                        for (int neighbour = 0; neighbour < 27; neighbour++)
                        {
                            HashCell cell = currentGrid[hash, neighbour];
                            if (cell == null || cell._objects == null)
                                continue;

                            for (int object2 = 0; object2 < cell._objectsCount; object2++)
                            {
                                HashgridEntity other = cell._objects[object2];

                                // Sphere-sphere intersection
                                float reach = entity.radius + other.radius;
                                float dx = entity.center.x - other.center.x;
                                float dy = entity.center.y - other.center.y;
                                float dz = entity.center.z - other.center.z;

                                // Squared distance is compared with squared reach, so no square
                                // root is needed and touching counts as overlap. For example,
                                // radii 1 and 2 with centers 3 apart give 9 > 9 false, so the pair
                                // is kept.
                                if (dx * dx + dy * dy + dz * dz > reach * reach)
                                    continue;

                                IBroadphaseEntity e1 = entity.entity;
                                IBroadphaseEntity e2 = other.entity;

                                TaskManager.ThreadsafeAddTask(() => contacts.ValidatePair(e1, e2));
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Compares entities that share one grid. For each entity, only the first 14 of the 27
        /// neighbour slots used in GridHierarchy are scanned.
        /// </summary>
        void GridInternal(ContactHandler contacts, HashGrid grid)
        {
            // For each cell
            foreach (HashCell cell in grid._cells.Values)
            {
                // For each object inside the cell
                for (int object1 = 0; object1 < cell._objectsCount; object1++)
                {
                    HashgridEntity entity = cell._objects[object1];

                    // For cell neighbours not listed
                    for (int neighbour = 0; neighbour < 14; neighbour++)
                    {
                        HashCell neighbourCell = grid[cell._index, neighbour];
                        if (neighbourCell == null || neighbourCell._objects == null)
                            continue;

                        // Since we go over the objects in the neighbourghood, we need to start from the next one to avoid endless duplicates. 
                        for (int object2 = neighbour == 4? object1 + 1 : 0; object2 < neighbourCell._objectsCount; object2++)
                        {
                            HashgridEntity other = neighbourCell._objects[object2];

                            // Sphere-sphere intersection
                            float reach = entity.radius + other.radius;
                            float dx = entity.center.x - other.center.x;
                            float dy = entity.center.y - other.center.y;
                            float dz = entity.center.z - other.center.z;

                            if (dx * dx + dy * dy + dz * dz > reach * reach)
                                continue;

                            IBroadphaseEntity e1 = entity.entity;
                            IBroadphaseEntity e2 = other.entity;

                            TaskManager.ThreadsafeAddTask(() => contacts.ValidatePair(e1, e2));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns a grid whose cell size lies in (diameter, 2 × diameter], creating one if none
        /// fits. For example, with no grids, _maxCellSize 8 and diameter 3, halving stops at 2 and
        /// doubling gives 4, so the grid has 8/4 = 2 cells per axis.
        /// </summary>
        HashGrid GetHashgrid(float diameter)
        {
            float cellSize = 0f;

            // Find grid if it exists
            HashGrid grid;
            // The first grid starts from _maxCellSize. Diameter 5 halves to 4, then doubles back
            // to 8, which equals the world edge, so the world grows to 16. Diameter 8 or more
            // doubles until it exceeds the diameter, and the world becomes twice that.
            if (_hashGrids.Count == 0)
            {
                cellSize = _maxCellSize;

                // If diameter is less than max cell size, the new grid should have half the size
                if ( diameter < cellSize)
                { 
                    for (; diameter < cellSize; cellSize /= 2) ;
                    cellSize *= 2;

                    // Expand world if needed
                    if (cellSize == _maxCellSize)
                    {
                        _maxCellSize *= 2;
                        _size = new Vector3(_maxCellSize, _maxCellSize, _maxCellSize);
                        _lowerBound = -_size * 0.5f;
                    }
                }
                // else if the diameter is larger than the new grid size, we need another grid
                else if ( diameter >= cellSize)
                {
                    for (; diameter >= cellSize; cellSize *= 2) ;
                    _maxCellSize = cellSize * 2;
                    _size = new Vector3(_maxCellSize, _maxCellSize, _maxCellSize);
                    _lowerBound = -_size * 0.5f;
                }

                grid = new HashGrid((int)(_maxCellSize / cellSize), cellSize, _occupiedCellCapacity);
                _hashGrids.Add(grid);
                return grid;
            }

            // Else find the grid with where this object fits
            for(int idx = 0; idx < _hashGrids.Count; idx++)
            {
                cellSize = _hashGrids[idx]._cellSize;

                // The first grid larger than the diameter is reused if the diameter is at least
                // half its cell size. Otherwise a finer grid is inserted before it, which keeps
                // the list ascending.
                if (diameter < cellSize)
                {
                    cellSize /= 2;

                    // If diameter is below half cell size, create a new grid with this cell size
                    if (diameter < cellSize)
                    {
                        for (; diameter < cellSize; cellSize /= 2) ;
                        cellSize *= 2;

                        grid = new HashGrid((int)(_maxCellSize / cellSize), cellSize, _occupiedCellCapacity);
                        _hashGrids.Insert(idx, grid);

                        return grid;
                    }
                    // Else use this grid
                    else return _hashGrids[idx];
                }
            }

            // Else create a new grid of the next size, but x2
            for (; diameter >= cellSize; cellSize *= 2) ;

            // A new coarsest grid must not equal or exceed the world edge. The world doubles past
            // it, and every existing grid gets a new resolution of _maxCellSize / cellSize.
            if (cellSize >= _maxCellSize)
            {
                _maxCellSize = cellSize * 2;
                _size = new Vector3(_maxCellSize, _maxCellSize, _maxCellSize);
                _lowerBound = -_size * 0.5f;

                foreach (HashGrid existing in _hashGrids)
                {
                    existing.RescaleGrid((int)(_maxCellSize / existing._cellSize));
                }
            }

            grid = new HashGrid((int)(_maxCellSize / cellSize), cellSize, _occupiedCellCapacity);
            _hashGrids.Add(grid);

            return grid;
        }

        /// <summary>
        /// Doubles the world edge until pos lies strictly inside the origin-centred cube on every
        /// axis, then rescales every grid. For example, with edge 8, x = 5 is outside [-4, 4], so
        /// the edge becomes 16.
        /// </summary>
        void ExpandGrids(Vector3 pos)
        {
            if (pos.x <= _lowerBound.x || pos.y <= _lowerBound.y || pos.z <= _lowerBound.z ||
                pos.x >= _lowerBound.x + _size.x || pos.y >= _lowerBound.y + _size.y || pos.z >= _lowerBound.z + _size.z)
            {
                while (pos.x <= _lowerBound.x || pos.y <= _lowerBound.y || pos.z <= _lowerBound.z ||
                       pos.x >= _lowerBound.x + _size.x || pos.y >= _lowerBound.y + _size.y || pos.z >= _lowerBound.z + _size.z)
                {
                    _maxCellSize *= 2;
                    _size = new Vector3(_maxCellSize, _maxCellSize, _maxCellSize);
                    _lowerBound = -_size * 0.5f;
                }

                foreach (HashGrid grid in _hashGrids)
                {
                    grid.RescaleGrid((int)(_maxCellSize / grid._cellSize));
                }
            }
        }
    }
}
