using System;
using System.Collections.Generic;
using UnityEngine;

namespace uPhysics {
    /// <summary>
    /// The physics-side pose of a GameObject. The simulation and the load balancer's handlers move
    /// it, from any thread and without touching Unity; the "Default" load balancer writes the
    /// changes back to the Unity transform. A uPTransform on the parent object carries this one
    /// along; without one the parent counts as fixed where it was at Awake.
    /// </summary>
    public sealed class uPTransform : MonoBehaviour {
        #region - Variables -
        internal Transformation _world;
        internal Transformation _local;
        internal Transform _transform;
        internal bool _hasChanged;
        /// <summary>
        /// Index 0 is position, 1 is scale and 2 is rotation.
        /// </summary>
        internal bool[] _changedProperties = new bool[3];
        internal bool _isLocked;
        internal uPTransform _root;
        internal uPTransform _parent;

        uPTransform[] _parents;
        List<uPTransform> _children = new List<uPTransform>();
        /// <summary>
        /// The world pose of the parent, that _local is relative to.
        /// </summary>
        Transformation _frame;
        uPLoadBalancer _loadBalancer;
        #endregion
        #region - Events -
        public event Action<uPTransform, uPTransform, uPTransform> onParentChanged;
        #endregion
        #region - Private Methods -
        void Awake() {
            _transform = transform;
            _local = new Transformation(_transform.localPosition, _transform.localRotation, _transform.localScale);
            _world = new Transformation(_transform.position, _transform.rotation, _transform.lossyScale);

            Transform parent = _transform.parent;
            _frame = parent == null ? Transformation.identity : new Transformation(parent.position, parent.rotation, parent.lossyScale);
            _parent = parent == null ? null : parent.GetComponent<uPTransform>();
            if(_parent != null) {
                _parent._children.Add(this);
            }
            _root = _parent != null ? _parent._root : this;

            List<uPTransform> parents = new List<uPTransform>();
            for(Transform t = parent; t != null; t = t.parent) {
                uPTransform p = t.GetComponent<uPTransform>();
                if(p != null) {
                    parents.Add(p);
                }
            }
            _parents = parents.ToArray();

            _loadBalancer = uPLoadBalancer.GetLoadBalancer("Default");
            _loadBalancer.AddTransform(this);
        }

        void OnDestroy() {
            _loadBalancer.RemoveTransform(this);
        }

        /// <summary>
        /// Follows a moved parent: the local pose stays, the world pose is rebuilt.
        /// </summary>
        void Follow(Transformation frame) {
            _frame = frame;
            _world.position = frame.position + frame.orientation * Vector3.Scale(_local.position, frame.scale);
            _world.orientation = frame.orientation * _local.orientation;
            _world.scale = Vector3.Scale(frame.scale, _local.scale);
            foreach(uPTransform child in _children) {
                child.Follow(_world);
            }
        }
        #endregion
        #region - Public Methods -
        /// <summary>
        /// Sets the world pose, works out the local one and marks them for the write-back.
        /// </summary>
        internal void SetWorld(Vector3 position, Quaternion orientation) {
            Quaternion inverse = Quaternion.Inverse(_frame.orientation);
            Vector3 local = inverse * (position - _frame.position);
            _changedProperties[2] |= !orientation.Equals(_world.orientation);
            _world.position = position;
            _world.orientation = orientation;
            _local.position = new Vector3(local.x / _frame.scale.x, local.y / _frame.scale.y, local.z / _frame.scale.z);
            _local.orientation = inverse * orientation;
            _changedProperties[0] = _hasChanged = true;
            foreach(uPTransform child in _children) {
                child.Follow(_world);
            }
        }

        /// <summary>
        /// The world position. Setting it touches no Unity object, so any thread may.
        /// </summary>
        public Vector3 position {
            get {
                return _world.position;
            }
            set {
                SetWorld(value, _world.orientation);
            }
        }

        /// <summary>
        /// The uPTransforms of the ancestors, nearest first.
        /// </summary>
        public uPTransform[] parents {
            get {
                return _parents;
            }
        }
        #endregion
    }
}
