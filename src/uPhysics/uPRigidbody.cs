using System.Collections.Generic;
using UnityEngine;
using uPhysics.Dynamics;
using uPhysics.Dynamics.Constraints;
using uPhysics.Math;

namespace uPhysics {
    /// <summary>
    /// A rigid body carrying the colliders on its object and below it. Each step the simulation adds
    /// gravity and the accumulated force to its velocity, the constraints change that velocity by
    /// impulses, and the new pose goes to its uPTransform and its colliders' shapes. The mass is
    /// centred on the body's position; the inertia is the sum of its shapes' per unit mass.
    /// </summary>
    [RequireComponent(typeof(uPTransform))]
    public sealed class uPRigidbody : MonoBehaviour {
        #region - Variables -
        [SerializeField]
        float _bodyMass = 1f;

        [SerializeField]
        bool _useGravity = true;

        [SerializeField]
        bool _isKinematic;

        internal Transformation _transformation;
        internal MassProperties _mass;
        internal Vector3 _force;
        internal List<Constraint> _constraints = new List<Constraint>();

        List<uPCollider> _colliders = new List<uPCollider>();
        uPTransform _transform;
        Vector3 _velocity;
        Vector3 _angularVelocity;
        bool _isActive = true;
        #endregion
        #region - Private Methods -
        void Awake() {
            _transform = GetComponent<uPTransform>();
            _transformation = _transform._world;
            uPSimulation.AddRigidbody(this);
        }

        void OnDestroy() {
            uPSimulation.RemoveRigidbody(this);
        }

        void UpdateMass() {
            Vector3 inertia = Vector3.zero;
            foreach(uPCollider c in _colliders) {
                inertia += c.shape.CalculateLocalInertiaTensor();
            }

            bool movable = isMovable && _colliders.Count > 0;
            _mass.massInverse = movable ? 1f / _bodyMass : 0f;
            _mass.inertiaInverse = movable ? new Vector3(Inverse(inertia.x), Inverse(inertia.y), Inverse(inertia.z)) / _bodyMass : Vector3.zero;
            _mass.orientation = _transformation.orientation;
        }

        static float Inverse(float f) {
            return f > 1e-12f ? 1f / f : 0f;
        }

        static Quaternion Rotated(Quaternion q, Vector3 rotation) {
            float angle = rotation.magnitude;
            return angle < 1e-9f ? q : Quaternion.AngleAxis(angle * Mathf.Rad2Deg, rotation / angle) * q;
        }

        /// <summary>
        /// Moves the body and takes its colliders' shapes along.
        /// </summary>
        void SetPose(Vector3 position, Quaternion orientation) {
            _transform.SetWorld(position, orientation);
            _transformation = _transform._world;
            _mass.orientation = orientation;
            foreach(uPCollider c in _colliders) {
                c.shape.SetTransformation(ref c.uPTransform._world);
            }
        }
        #endregion
        #region - Simulation Methods -
        /// <summary>
        /// Takes up moves made to the transform since the last step, then adds this step's gravity
        /// and force to the velocity. The force stays until EndStep for the contacts to read.
        /// </summary>
        internal void BeginStep(float deltaTime) {
            _colliders.RemoveAll(c => (Object)c == null);
            _transformation = _transform._world;
            UpdateMass();
            if(_useGravity && isMovable) {
                _force += uPSimulation.gravity * _bodyMass;
            }
            if(_isActive) {
                _velocity += _force * (_mass.massInverse * deltaTime);
            }
        }

        internal void Integrate(float deltaTime) {
            if(_isActive && isMovable) {
                SetPose(_transformation.position + _velocity * deltaTime, Rotated(_transformation.orientation, _angularVelocity * deltaTime));
            }
        }

        internal void EndStep() {
            _force = Vector3.zero;
        }
        #endregion
        #region - Public Methods -
        public void AddCollider(uPCollider c) {
            if(!_colliders.Contains(c)) {
                _colliders.Add(c);
            }
            uPSimulation.AddCollider(c);
        }

        public void RemoveCollider(uPCollider c) {
            _colliders.Remove(c);
            uPSimulation.RemoveCollider(c);
        }

        /// <summary>
        /// Velocity of the body's point at offset r from the center of mass.
        /// </summary>
        public Vector3 GetVelocityAtRelativePoint(Vector3 r) {
            return _velocity + _angularVelocity.Cross(r);
        }

        /// <summary>
        /// Changes the velocity as an impulse at offset r from the center of mass would.
        /// </summary>
        public void ApplyImpulse(Vector3 impulse, Vector3 r) {
            _velocity += impulse * _mass.massInverse;
            _angularVelocity += _mass.WorldInertiaInverse(r.Cross(impulse));
        }

        /// <summary>
        /// Moves the pose itself as far as the impulse would in one unit of time, and leaves the
        /// velocity alone.
        /// </summary>
        public void ApplyFlashImpulse(Vector3 impulse, Vector3 r) {
            if(isMovable) {
                SetPose(_transformation.position + impulse * _mass.massInverse, Rotated(_transformation.orientation, _mass.WorldInertiaInverse(r.Cross(impulse))));
            }
        }

        public Vector3 velocity {
            get {
                return _velocity;
            }
            set {
                _velocity = value;
            }
        }

        public float mass {
            get {
                return _bodyMass;
            }
            set {
                _bodyMass = value;
            }
        }

        public bool useGravity {
            get {
                return _useGravity;
            }
            set {
                _useGravity = value;
            }
        }

        /// <summary>
        /// A kinematic body moves only when its transform is moved; impulses leave it as it is.
        /// </summary>
        public bool isKinematic {
            get {
                return _isKinematic;
            }
            set {
                _isKinematic = value;
            }
        }

        public bool isMovable {
            get {
                return !_isKinematic;
            }
        }

        /// <summary>
        /// A body that is not active keeps its pose; a contact or constraint wakes it.
        /// </summary>
        public bool isActive {
            get {
                return _isActive;
            }
            set {
                _isActive = value;
            }
        }

        /// <summary>
        /// The center of mass as an offset from position, in world axes.
        /// </summary>
        public Vector3 centerOfMass {
            get {
                return Vector3.zero;
            }
        }
        #endregion
    }
}
