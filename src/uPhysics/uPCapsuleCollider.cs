/*
 * Capsule collider: Awake builds a capsule shape, cached or plain by _isCached, from the
 * serialized height, radius, axis, center and margin. Only then does it call the base Awake, which
 * needs the shape to exist. The radius, height and axis setters keep the serialized field and the
 * shape equal.
 */
using System;
using uPhysics.Shapes;
using UnityEngine;

namespace uPhysics {
    /// <summary>
    /// Represents a capsule-shaped primitive collider. 
    /// </summary>
    [Serializable]
    public sealed class uPCapsuleCollider : uPCollider {
        CapsuleShape _shape;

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
                _shape = new CachedCapsuleShape(_height, _radius, _axis, _center, _margin);
            }
            else {
                _shape = new CapsuleShape(_height, _radius, _axis, _center, _margin);
            }

            base.Awake();
        }
        #endregion
        #region - Public Methods -
        public float radius {
            get {
                return _radius;
            }
            // Like height and axis, this can only be used after Awake has built _shape.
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
                // Axis indices 0 to 2 are accepted; any other value, such as 3 or -1, is dropped
                // silently, and both the field and the shape keep the old axis.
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

        public CapsuleShape capsuleShape {
            get {
                return _shape;
            }
        }
        #endregion
    }
}
