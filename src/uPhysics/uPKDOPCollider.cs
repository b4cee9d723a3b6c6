using System;
using System.Collections;
using uPhysics.Convex;
using uPhysics.Shapes;
using UnityEngine;

namespace uPhysics {
    /// <summary>
    /// Represents a k-DOP collider built from a convex hull. 
    /// </summary>
    [Serializable]
    public sealed class uPkDOPCollider : uPCollider {

        [HideInInspector]
        [SerializeField]
        uPCollisionMesh _convexHull;

        kDOPShape _shape;

        [HideInInspector]
        [SerializeField]
        kDOPType _kDOPType = kDOPType.DOP6;

        #region - Private Methods -
        /// <summary>
        /// The k-DOP shape needs a hull. Without one, the hull is built from the mesh later, and
        /// base.Awake runs then.
        /// </summary>
        protected override void Awake() {
            if(_convexHull != null) {
                _shape = new kDOPShape(_convexHull, _kDOPType, _center, _margin);
                base.Awake();
            }
            else {
                StartCoroutine(WaitForMesh());
            }
        }

        /// <summary>
        /// Polls each frame for a MeshFilter or a SkinnedMeshRenderer mesh, computes its convex
        /// hull and builds the k-DOP shape from it.
        /// </summary>
        IEnumerator WaitForMesh() {
            while(_convexHull == null) {
                MeshFilter mf = GetComponent<MeshFilter>();
                if(mf != null && mf.sharedMesh != null) {
                    _convexHull = uPCollisionMesh.Create(mf.sharedMesh).ComputeConvexHull();
                    _shape = new kDOPShape(_convexHull, _kDOPType, _center, _margin);
                }
                else {
                    SkinnedMeshRenderer smr = GetComponent<SkinnedMeshRenderer>();
                    if(smr != null && smr.sharedMesh != null) {
                        _convexHull = uPCollisionMesh.Create(smr.sharedMesh).ComputeConvexHull();
                        _shape = new kDOPShape(_convexHull, _kDOPType, _center, _margin);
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
        #region - Getters & Setters -

        public override uPhysics.Shapes.CollisionShape shape {
            get {
                return _shape;
            }
        }

        public kDOPShape kDOPShape {
            get {
                return _shape;
            }
        }

        public uPCollisionMesh baseMesh {
            get {
                return _convexHull;
            }
        }

        public kDOPType kDOPType {
            get {
                return _kDOPType;
            }
        }
        #endregion
    }
}
