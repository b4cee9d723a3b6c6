using System;
using uPhysics.Convex;
using uPhysics.Shapes;
using UnityEngine;

namespace uPhysics {
    /// <summary>
    /// Represents a composed object of multiple convex hulls. 
    /// </summary>
    [Serializable]
    public sealed class uPConvexDecompositionCollider : uPCollider {
        [HideInInspector]
        [SerializeField]
        uPCollisionMesh[] _convexHulls;

        ComposedConvexShape _shape;
        #region - Private Methods -
        /// <summary>
        /// Without hulls there is no shape and base.Awake is skipped until hulls are set.
        /// </summary>
        protected override void Awake() {
            if(_convexHulls == null) {
                return;
            }

            _shape = new ComposedConvexShape(_convexHulls, _center, _margin);

            base.Awake();
        }
        #endregion
        #region - Public Methods -
        public override uPhysics.Shapes.CollisionShape shape {
            get {
                return _shape;
            }
        }

        public ComposedConvexShape composedConvexShape {
            get {
                return _shape;
            }
        }

        public uPCollisionMesh[] convexHulls {
            get {
                return _convexHulls;
            }
            set {
                _convexHulls = value;
                // Awake has run and found no hulls: build the shape and register now.
                if(_shape == null && transform.gameObject.activeInHierarchy) {
                    Awake();
                }
            }
        }
        #endregion
    }
}
