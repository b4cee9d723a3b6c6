/*
 * Box collider: Awake builds a box shape from the serialized size, center and margin, using the
 * cached variant when _isCached is set. Only then does it call the base Awake, which needs the
 * shape, and size edits write through to that shape.
 */
using System;
using uPhysics.Convex;
using uPhysics.Shapes;
using UnityEngine;

namespace uPhysics {
    /// <summary>
    /// Represents a box-shaped primitive collider. 
    /// </summary>
    [Serializable]
    public class uPBoxCollider : uPCollider {
        uPhysics.Shapes.BoxShape _shape;

        [HideInInspector]
        [SerializeField]
        Vector3 _size = new Vector3(1,1,1);

        #region - Uncached Methods -
        protected override void Awake() {
            if(_isCached) {
                _shape = new CachedBoxShape(_size, _center, _margin);
            }
            else {
                _shape = new BoxShape(_size, _center, _margin);
            }

            base.Awake();
        }

        public Vector3 size {
            get {
                return _size;
            }
            // Needs Awake to have run, since _shape is null before it; the field and the shape get
            // the same value.
            set {
                _size = _shape.localSize = value;
            }
        }

        public override uPhysics.Shapes.CollisionShape shape {
            get {
                return _shape;
            }
        }

        public BoxShape boxShape {
            get {
                return _shape;
            }
        }
        #endregion
    }
}
