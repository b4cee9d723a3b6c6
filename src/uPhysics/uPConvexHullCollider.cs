using System;
using System.Collections;
using uPhysics.Convex;
using uPhysics.Shapes;
using UnityEngine;

namespace uPhysics {
    /// <summary>
    /// Represents a convex hull. 
    /// </summary>
    [Serializable]
    public sealed class uPConvexHullCollider : uPCollider {
        [HideInInspector]
        [SerializeField]
        uPCollisionMesh _convexHull;

        ConvexHullShape _shape;
        #region - Private Methods -
        /// <summary>
        /// base.Awake runs once the shape is built; without a serialized hull that is when the
        /// mesh is found.
        /// </summary>
        protected override void Awake() {
            if(_convexHull != null) {
                _shape = new ConvexHullShape(_convexHull, _center, _margin);
                base.Awake();
            }
            else {
                StartCoroutine(WaitForMesh());
            }
        }

        /// <summary>
        /// Polls once per frame until a MeshFilter or SkinnedMeshRenderer supplies a mesh, then
        /// builds the hull and the shape from it. A mesh that is there at Awake is used at once.
        /// </summary>
        IEnumerator WaitForMesh() {
            while(_convexHull == null) {
                MeshFilter mf = GetComponent<MeshFilter>();
                if(mf != null && mf.sharedMesh != null) {
                    _convexHull = uPCollisionMesh.Create(mf.sharedMesh).ComputeConvexHull();
                    _shape = new ConvexHullShape(_convexHull, _center, _margin);
                }
                else {
                    SkinnedMeshRenderer smr = GetComponent<SkinnedMeshRenderer>();
                    if(smr != null && smr.sharedMesh != null) {
                        _convexHull = uPCollisionMesh.Create(smr.sharedMesh).ComputeConvexHull();
                        _shape = new ConvexHullShape(_convexHull, _center, _margin);
                    }
                }
                if(_convexHull == null) {
                    yield return null;
                }
            }

            // Sets up the built shape and registers it with its rigidbody, or else the simulation.
            base.Awake();
        }

        #endregion
        #region - Public Methods -
        public uPCollisionMesh convexHull {
            get {
                return _convexHull;
            }
        }

        public override uPhysics.Shapes.CollisionShape shape {
            get {
                return _shape;
            }
        }

        public ConvexHullShape convexHullShape {
            get {
                return _shape;
            }
        }
        #endregion
    }
}
