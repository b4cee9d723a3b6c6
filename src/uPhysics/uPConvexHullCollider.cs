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
        /// base.Awake runs even when the mesh is missing. With a null shape it skips registration,
        /// then fails at shape.collider.
        /// </summary>
        protected override void Awake() {
            if(_convexHull != null) {
                _shape = new ConvexHullShape(_convexHull, _center, _margin);
            }
            else {
                StartCoroutine(WaitForMesh());
            }

            base.Awake();
        }

        /// <summary>
        /// Polls once per frame until a MeshFilter or SkinnedMeshRenderer supplies a mesh, then
        /// builds the hull and the shape from it.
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
                yield return null;
            }

            // Registers with the simulation only when no rigidbody was found in Awake. A collider
            // under a rigidbody is never added to that rigidbody here.
            if(_rigidbody == null) {
                uPSimulation.AddCollider(this);
            }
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
