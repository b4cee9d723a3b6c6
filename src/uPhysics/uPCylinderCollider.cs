/*
 * Cylinder collider: Awake picks the cached or plain cylinder shape by _isCached and fills it from
 * the serialized height, radius, axis, center and margin. Only then does it call the base Awake,
 * which reads shape. Its property setters write each value to both the field and the shape.
 */
using System;
using uPhysics.Shapes;
using UnityEngine;

namespace uPhysics {
    /// <summary>
    /// Represents a cylinder-shaped primitive collider. 
    /// </summary>
    [Serializable]
    public sealed class uPCylinderCollider : uPCollider {
        CylinderShape _shape;

        [HideInInspector]
        [SerializeField]
        float _radius = 0.5f;

        [HideInInspector]
        [SerializeField]
        float _height = 2.0f;

        [HideInInspector]
        [SerializeField]
        int _axis = 1;

        #region - Private Methods -
        protected override void Awake() {
            if(_isCached) {
                _shape = new CachedCylinderShape(_height, _radius, _axis, _center, _margin);
            }
            else {
                _shape = new CylinderShape(_height, _radius, _axis, _center, _margin);
            }

            base.Awake();
        }
        #endregion
        #region - Public Methods -
        public float radius {
            get {
                return _radius;
            }
            // _shape is assigned in Awake, so this setter and the others need Awake to have run
            // first.
            set {
                _radius = _shape.localRadius = value;
            }
        }

        public float height {
            get {
                return _height;
            }
            set {
                _height = _shape.localHeight = value;
            }
        }

        public int axis {
            get {
                return _axis;
            }
            set {
                // Only 0, 1 or 2 pass; a value like 5 is ignored, leaving the previous axis in the
                // field and the shape.
                if(value >= 0 && value <= 2) {
                    _axis = _shape.axis = value;
                }
            }
        }

        public override uPhysics.Shapes.CollisionShape shape {
            get {
                return _shape;
            }
        }

        public CylinderShape cylinderShape {
            get {
                return _shape;
            }
        }
        #endregion
    }
}
