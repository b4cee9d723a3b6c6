using System.Collections.Generic;
using UnityEngine;
using uPhysics.Collision;
using uPhysics.Dynamics.Constraints;

namespace uPhysics {
    /// <summary>
    /// The physics world. It hosts itself: the first collider or rigidbody creates a runner object
    /// that steps it each FixedUpdate, and after that object is gone (Engine.Reset destroys it) the
    /// next one starts a new, empty world. The layer matrix is read when the world starts.
    /// </summary>
    public static class uPSimulation {
        #region - Variables -
        public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

        const int VELOCITY_ITERATIONS = 10;
        const int POSITION_ITERATIONS = 4;

        static Runner _runner;
        static List<uPCollider> _colliders;
        static List<uPRigidbody> _rigidbodies;
        static IBroadphase _broadphase;
        static ContactHandler _contacts;
        #endregion
        #region - Private Methods -
        sealed class Runner : MonoBehaviour {
            void FixedUpdate() {
                Step(Time.fixedDeltaTime);
            }
        }

        static void Host() {
            if(_runner) {
                return;
            }

            CollisionMatrix.Initialize();
            _colliders = new List<uPCollider>();
            _rigidbodies = new List<uPRigidbody>();
            _broadphase = new HierarchicalHashGrid(16f, 1024);
            _contacts = new ContactHandler();

            GameObject go = new GameObject("uPSimulation");
            Object.DontDestroyOnLoad(go);
            _runner = go.AddComponent<Runner>();
        }

        /// <summary>
        /// One step: forces, shapes to their transforms, pairs, velocity passes, moves, position
        /// passes, then the trigger and collision events.
        /// </summary>
        static void Step(float deltaTime) {
            uPRigidbody[] bodies = _rigidbodies.ToArray();
            foreach(uPRigidbody rb in bodies) {
                rb.BeginStep(deltaTime);
            }
            foreach(uPCollider c in _colliders.ToArray()) {
                c.PreProcess();
            }

            _broadphase.Execute(_contacts);

            List<Constraint> constraints = new List<Constraint>(_contacts._constraints);
            foreach(uPRigidbody rb in bodies) {
                constraints.AddRange(rb._constraints);
            }
            foreach(Constraint c in constraints) {
                c.PreProcess(deltaTime);
            }
            for(int i = 0; i < VELOCITY_ITERATIONS; ++i) {
                foreach(Constraint c in constraints) {
                    c.ProcessVelocity(deltaTime);
                }
            }

            foreach(uPRigidbody rb in bodies) {
                rb.Integrate(deltaTime);
            }

            for(int i = 0; i < POSITION_ITERATIONS; ++i) {
                bool settled = true;
                foreach(Constraint c in constraints) {
                    settled &= c.ProcessPosition(deltaTime);
                }
                if(settled) {
                    break;
                }
            }

            foreach(uPRigidbody rb in bodies) {
                rb.EndStep();
            }

            TriggerHandler.ProcessLeaveEvents();
            TriggerHandler.FireEvents();
            TriggerHandler.FireMainthreadEvents();
            _contacts.Flush();
        }
        #endregion
        #region - Public Methods -
        /// <summary>
        /// Adding a collider twice keeps one entry.
        /// </summary>
        public static void AddCollider(uPCollider collider) {
            Host();
            if(!_colliders.Contains(collider)) {
                _colliders.Add(collider);
                _broadphase.AddEntity(collider);
            }
        }

        /// <summary>
        /// A collider the world does not hold is ignored.
        /// </summary>
        public static void RemoveCollider(uPCollider collider) {
            if(_colliders != null && _colliders.Remove(collider)) {
                _broadphase.RemoveEntity(collider);
            }
        }

        internal static void AddRigidbody(uPRigidbody rigidbody) {
            Host();
            _rigidbodies.Add(rigidbody);
        }

        internal static void RemoveRigidbody(uPRigidbody rigidbody) {
            if(_rigidbodies != null) {
                _rigidbodies.Remove(rigidbody);
            }
        }
        #endregion
    }
}
