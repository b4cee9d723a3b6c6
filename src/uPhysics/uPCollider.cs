/*
 * Base for the geometry colliders: each subclass builds its shape and then calls Awake here, which
 * registers the collider with a uPRigidbody on its object, else one found up its parent chain,
 * else directly with uPSimulation. It listens for parent changes on its transform and on each
 * ancestor, and OnParentChanged moves the registration when the rigidbody above it changes.
 * PreProcess compares the last transformation pushed to the shape with the transform's world
 * state, and updates the shape and bounds only past a small threshold. Trigger and collision
 * handlers sit in delegates that the internal Fire methods invoke. Equality and null tests are by
 * reference.
 */
using System;
using uPhysics.Collision;
using uPhysics.Convex;
using uPhysics.Dynamics;
using uPhysics.Shapes;
using UnityEngine;

namespace uPhysics {
    /// <summary>
    /// Represents the abstract base collider for all geometry-based colliders. 
    /// </summary>
    [RequireComponent(typeof(uPTransform))]
    public abstract class uPCollider : MonoBehaviour, IBroadphaseEntity, IEquatable<uPCollider> {
        #region - Variables -
        /// <summary>
        /// Read by the subclasses' Awake to choose the cached shape type.
        /// </summary>
        [HideInInspector]
        [SerializeField]
        protected bool _isCached;

        [HideInInspector]
        [SerializeField]
        bool _isTrigger;

        [HideInInspector]
        [SerializeField]
        TriggerMode _triggerMode;

        [HideInInspector]
        [SerializeField]
        bool _sendTriggerStayEvents;

        [HideInInspector]
        [SerializeField]
        bool _executeEventOnMainthread;

        [HideInInspector]
        [SerializeField]
        protected Vector3 _center;

        [HideInInspector]
        [SerializeField]
        protected float _margin;

        [HideInInspector]
        [SerializeField]
        uPhysics.Dynamics.PhysicsMaterial _material;

        [HideInInspector]
        [SerializeField]
        RecognitionMode _recognitionMode = RecognitionMode.Both;

        /// <summary>
        /// Last transformation pushed into the shape; PreProcess measures change against this, not
        /// against the previous frame.
        /// </summary>
        internal Transformation _transformation;

        /// <summary>
        /// Result of the most recent PreProcess.
        /// </summary>
        bool _hasMoved;
        protected uPTransform _transform;
        protected uPRigidbody _rigidbody;
        protected GameObject _gameObject;
        /// <summary>
        /// Ancestors subscribed to in Awake or OnParentChanged, kept so that the same array is
        /// unsubscribed later.
        /// </summary>
        uPTransform[] _parents;
        /// <summary>
        /// Built once by CalculateBounds in Awake; later moves update it through position or
        /// UpdateBounds.
        /// </summary>
        uPBounds _bounds;
        #region Inspector Variables
        /// <summary>
        /// Cached copy of base.enabled, set in Awake and by the enabled setter.
        /// </summary>
        bool _enabled;
        LayerMask _collisionLayer;
        #endregion
        internal Action<uPCollider, TriggerEvent> _onTrigger;
        internal Action<CollisionResult> _onCollision;
        #endregion
        #region - Events -
        /// <summary>
        /// Null until the subclass has built its shape; Awake here and most setters dereference it.
        /// </summary>
        public abstract CollisionShape shape {
            get;
        }

        public event Action<uPCollider, TriggerEvent> OnTrigger {
            add {
                _onTrigger += value;
            }
            remove {
                _onTrigger -= value;
            }
        }

        public event Action<CollisionResult> OnCollision {
            add {
                _onCollision += value;
            }
            remove {
                _onCollision -= value;
            }
        }
        #endregion
        #region - Private Methods -
        /// <summary>
        /// Subclasses must assign their shape before calling this: registration is skipped for a
        /// null shape, and the collider, bounds and layer steps below dereference it. The collider
        /// joins exactly one owner: its own rigidbody first, then one found through
        /// GetComponentInParents, and the simulation only when neither exists.
        /// </summary>
        protected virtual void Awake() {
            _transform = GetComponent<uPTransform>();
            _gameObject = base.gameObject;

            _rigidbody = GetComponent<uPRigidbody>();
            if(_rigidbody && shape != null) {
                _rigidbody.AddCollider(this);
            }
            else {
                _rigidbody = this.GetComponentInParents<uPRigidbody>();
                if(_rigidbody && shape != null) {
                    _rigidbody.AddCollider(this);
                }
                else if(shape != null) {
                    uPSimulation.AddCollider(this);
                }
            }

            // Subscribing to each ancestor as well means that a reparent anywhere up the chain,
            // not just of this transform, reruns OnParentChanged.
            _transform.onParentChanged += OnParentChanged;
            _parents = _transform.parents;
            if(_parents != null) {
                int len = _parents.Length;
                for(int i = 0; i < len; ++i) {
                    _parents[i].onParentChanged += OnParentChanged;
                }
            }

            shape.collider = this;
            _bounds = shape.CalculateBounds();

            _collisionLayer = shape.collisionLayer = _gameObject.layer;

            _enabled = base.enabled;
        }

        /// <summary>
        /// Leaves the simulation and the parent-changed events, so a later reparent of a transform
        /// that lives on does not register this collider again.
        /// </summary>
        void OnDestroy() {
            uPSimulation.RemoveCollider(this);

            // The null checks cover colliders whose base Awake never ran, such as a decomposition
            // collider without hulls or a hull collider still waiting for a mesh.
            if(_transform != null) {
                _transform.onParentChanged -= OnParentChanged;
            }
            if(_parents != null) {
                int len = _parents.Length;
                for(int i = 0; i < len; ++i) {
                    _parents[i].onParentChanged -= OnParentChanged;
                }
            }
        }

        #endregion
        #region - Public Methods -
        #region Transform Methods
        /// <summary>
        /// Squared differences are compared with eps, so a translation must exceed about 0.00316
        /// units (the square root of 0.00001) to count. Because _transformation only updates when a
        /// change counts, small steps add up. Two moves of 0.002 along x give 0.000004 and then
        /// 0.000016, and the second one triggers the update.
        /// </summary>
        internal void PreProcess() {
            const float eps = 0.00001f;

            bool positionChanged, orientationChanged, scaleChanged;
            float x = _transformation.position.x - _transform._world.position.x;
            float y = _transformation.position.y - _transform._world.position.y;
            float z = _transformation.position.z - _transform._world.position.z;
            positionChanged = x*x + y*y + z*z > eps;
            x = _transformation.orientation.x - _transform._world.orientation.x;
            y = _transformation.orientation.y - _transform._world.orientation.y;
            z = _transformation.orientation.z - _transform._world.orientation.z;
            float w = _transformation.orientation.w - _transform._world.orientation.w;
            orientationChanged = x*x + y*y + z*z + w*w > eps;
            x = _transformation.scale.x - _transform._world.scale.x;
            y = _transformation.scale.y - _transform._world.scale.y;
            z = _transformation.scale.z - _transform._world.scale.z;
            scaleChanged = x*x + y*y + z*z > eps;
            _hasMoved = positionChanged || orientationChanged || scaleChanged;

            if(_hasMoved) {
                // Pure translation keeps the shape's extents, so the shape and the bounds only
                // need their position moved instead of a full recompute.
                if(positionChanged && !orientationChanged && !scaleChanged) {
                    shape.SetPosition(_transform._world.position);
                    _transformation.position = _transform._world.position;
                    _bounds.position = _transform._world.position;
                }
                else {
                    // Any rotation or scale change needs the full transformation and a bounds
                    // recalculation.
                    shape.SetTransformation(ref _transform._world);
                    _transformation = _transform._world;
                    shape.UpdateBounds(_bounds);
                }
            }
        }

        /// <summary>
        /// Pushes t straight into the shape and bounds with no threshold test, and leaves hasMoved
        /// as it was.
        /// </summary>
        public void SetTransformation(ref Transformation t) {
            shape.SetTransformation(ref t);
            _transformation = t;
            shape.UpdateBounds(_bounds);
        }

        /// <summary>
        /// Runs for any reparent in the chain. When a rigidbody is found above, a collider held by
        /// a different rigidbody moves over to it; in every other case it leaves the simulation
        /// list and is added to the found one. When none is found, a collider that had a rigidbody
        /// returns to the simulation, and one that had none stays as it was.
        /// </summary>
        void OnParentChanged(uPTransform target, uPTransform oldParent, uPTransform newParent) {
            uPRigidbody newRigidbody = this.GetComponentInParents<uPRigidbody>();
            if(newRigidbody) {
                if(_rigidbody && newRigidbody != _rigidbody) {
                    _rigidbody.RemoveCollider(this);
                    _rigidbody = newRigidbody;
                    _rigidbody.AddCollider(this);
                }
                else {
                    uPSimulation.RemoveCollider(this);
                    _rigidbody = newRigidbody;
                    _rigidbody.AddCollider(this);
                }
            }
            else if(_rigidbody) {
                _rigidbody.RemoveCollider(this);
                _rigidbody = null;
                uPSimulation.AddCollider(this);
            }

            // The old ancestor list is unsubscribed before the new one is read, so removed
            // ancestors stop notifying and kept ones are not subscribed twice.
            if(_parents != null) {
                int len = _parents.Length;
                for(int i = 0; i < len; ++i) {
                    _parents[i].onParentChanged -= OnParentChanged;
                }
            }

            _parents = _transform.parents;
            if(_parents != null) {
                int len = _parents.Length;
                for(int i = 0; i < len; ++i) {
                    _parents[i].onParentChanged += OnParentChanged;
                }
            }
        }
        #endregion
        #region Event Methods

        /// <summary>
        /// Invokes every handler added through OnTrigger; hasOnTriggerEvent tells whether any are
        /// attached.
        /// </summary>
        internal void FireOnTrigger(uPCollider col, TriggerEvent evnt) {
            _onTrigger(col, evnt);
        }

        internal void FireOnCollision(CollisionResult col) {
            _onCollision(col);
        }
        #endregion
        #region Properties
        #region Inspector Properties
        /// <summary>
        /// Hides MonoBehaviour.enabled so the value is read from the cached field, while the setter
        /// still toggles the component.
        /// </summary>
        public new bool enabled {
            get {
                return _enabled;
            }
            set {
                base.enabled = _enabled = value;
            }
        }

        public LayerMask collisionLayer {
            get {
                return _collisionLayer;
            }
            set {
                // Stores the cached mask and writes it to the GameObject layer; shape.collisionLayer
                // reads this value.
                gameObject.layer = _collisionLayer = value;
            }
        }

        /// <summary>
        /// Writes through to the shape, so it needs the shape built by Awake.
        /// </summary>
        public Vector3 center {
            get {
                return _center;
            }
            set {
                _center = shape.localCenter = value;
            }
        }

        public bool isTrigger {
            get {
                return _isTrigger;
            }
            set {
                _isTrigger = value;
            }
        }

        public TriggerMode triggerMode {
            get {
                return _triggerMode;
            }
            set {
                _triggerMode = value;
            }
        }

        public bool sendTriggerStayEvents {
            get {
                return _sendTriggerStayEvents;
            }
            set {
                _sendTriggerStayEvents = value;
            }
        }

        public bool executeEventOnMainthread {
            get {
                return _executeEventOnMainthread;
            }
            set {
                _executeEventOnMainthread = value;
            }
        }
        #endregion

        /// <summary>
        /// Climbs parents while the transform is locked, stopping at the root even if the root is
        /// locked too; a locked child under an unlocked parent yields the parent.
        /// </summary>
        public uPTransform unlockedTransform {
            get {
                uPTransform t = _transform;
                while(t._isLocked && t._root != t) {
                    t = t._parent;
                }
                return t;
            }
        }

        public uPBounds bounds {
            get {
                return _bounds;
            }
        }

        /// <summary>
        /// A collider always reports false here.
        /// </summary>
        public bool isRigidbody {
            get {
                return false;
            }
        }

        public uPhysics.Dynamics.PhysicsMaterial physicsMaterial {
            get {
                return _material;
            }
            set {
                _material = value;
            }
        }

        public bool hasMoved {
            get {
                return _hasMoved;
            }
        }

        public bool hasOnCollisionEvent {
            get {
                return _onCollision != null;
            }
        }

        public bool hasOnTriggerEvent {
            get {
                return _onTrigger != null;
            }
        }

        public uPRigidbody uPRigidbody {
            get {
                return _rigidbody;
            }
        }

        /// <summary>
        /// Returns the GameObject cached in Awake, which is null before Awake runs; the
        /// collisionLayer setter goes through this property.
        /// </summary>
        public new GameObject gameObject {
            get {
                return _gameObject;
            }
        }

        public uPTransform uPTransform {
            get {
                return _transform;
            }
        }

        public RecognitionMode recognitionMode {
            get {
                return _recognitionMode;
            }
            set {
                _recognitionMode = value;
            }
        }
        #endregion
        #region Operators
        /// <summary>
        /// Checks to see if the given collider is null.
        /// </summary>
        /// <param name="collider">The object to check if is not null.</param>
        /// <returns>Returns true if the value is valid.</returns>
        public static implicit operator bool(uPCollider collider) {
            // The cast to object skips UnityEngine.Object's overloaded null test, so a destroyed
            // collider that is still referenced converts to true.
            return (System.Object)collider != null;
        }
        /// <summary>
        /// Checks to see if the first operand is the same instance as the second.
        /// </summary>
        /// <param name="lhs">The first instance.</param>
        /// <param name="rhs">The second instance.</param>
        /// <returns>Returns true if both instances are the same object.</returns>
        public static bool operator ==(uPCollider lhs, uPCollider rhs) {
            // Reference comparison only: two nulls are equal, and a destroyed collider is not
            // equal to null.
            return object.ReferenceEquals(lhs, rhs);
        }
        /// <summary>
        /// Checks to see if the first operand is not the same instance as the second.
        /// </summary>
        /// <param name="lhs">The first instance.</param>
        /// <param name="rhs">The second instance.</param>
        /// <returns>Returns true if both instances are not the same object.</returns>
        public static bool operator !=(uPCollider lhs, uPCollider rhs) {
            return !object.ReferenceEquals(lhs, rhs);
        }
        #endregion
        #region - Equals -

        public bool Equals(uPCollider collider) {
            return (System.Object)this == (System.Object)collider;
        }

        public override bool Equals(System.Object obj) {
            return (System.Object)this == obj;
        }

        /// <summary>
        /// Reference identity in Equals matches the per-object hash from the base class.
        /// </summary>
        public override int GetHashCode() {
            return base.GetHashCode();
        }
        #endregion
        #endregion
    }
}
