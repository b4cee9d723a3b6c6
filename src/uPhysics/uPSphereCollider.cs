/*
 * Sphere collider: Awake creates a sphere shape, the cached kind if _isCached is set, from the
 * serialized radius, center and margin. It then calls the base Awake, which relies on that shape.
 */
using System;
using uPhysics.Shapes;
using UnityEngine;

namespace uPhysics {
    /// <summary>
    /// Represents a spherical primitive collider. 
    /// </summary>
    [Serializable]
    public sealed class uPSphereCollider : uPCollider {
        SphereShape _shape;

        [HideInInspector]
        [SerializeField]
        float _radius = 1;

        #region - Private Methods -
        protected override void Awake() {
            if(_isCached) {
                _shape = new CachedSphereShape(_radius, _center, _margin);
            }
            else {
                _shape = new SphereShape(_radius, _center, _margin);
            }

            base.Awake();
        }
        #endregion
        #region - Public Methods -
        public float radius {
            get {
                return _radius;
            }
            // Works only after Awake, when _shape exists; the field and the shape receive the same
            // radius.
            set {
                _radius = _shape.localRadius = value;
            }
        }

        public override uPhysics.Shapes.CollisionShape shape {
            get {
                return _shape;
            }
        }

        public SphereShape sphereShape {
            get {
                return _shape;
            }
        }
        #endregion
    }
}
