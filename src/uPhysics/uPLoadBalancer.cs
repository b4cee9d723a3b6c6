using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace uPhysics {
    /// <summary>
    /// Represents a component that is responsible for load balancing transform updates. Often times you'll want to simulate multiple threads of transform updates using Unity's WaitForEndOfFrame,
    /// in which case you would create multiple load balancers, each with a unique name for grouping transforms together based on how often you wish to update them. The more values you give for
    /// Timestep, the less often these transforms will be update.
    /// </summary>
    public sealed class uPLoadBalancer : MonoBehaviour, IEquatable<uPLoadBalancer> {
        #region - Variables -
        [SerializeField]
        internal string _name = "Default";

        [SerializeField]
        internal float _timestep = 0.1f;

        List<uPTransform> _transforms = new List<uPTransform>();
        /// <summary>
        /// Handlers are kept in lists rather than multicast delegates, so subscribing the same
        /// handler twice makes it run twice.
        /// </summary>
        List<Action> _onLoadBalance = new List<Action>(1000);
        List<Action> _onMainthreadLoadBalance = new List<Action>(1000);

        #endregion
        #region - Singleton Variables -
        static Dictionary<string, uPLoadBalancer> _loadBalancers = new Dictionary<string, uPLoadBalancer>();
        #endregion

        #region - Events -
        public event Action OnLoadBalance {
            add {
                _onLoadBalance.Add(value);
            }
            remove {
                _onLoadBalance.Remove(value);
            }
        }

        public event Action OnMainthreadLoadBalance {
            add {
                _onMainthreadLoadBalance.Add(value);
            }
            remove {
                _onMainthreadLoadBalance.Remove(value);
            }
        }
        #endregion
        #region - Singleton Methods -
        #region - Private Methods -
        void Awake() {
            // Dictionary.Add throws if another balancer already uses this name. GetLoadBalancer
            // sets _name before the balancer wakes, so Awake registers under its prefix.
            _loadBalancers.Add(_name, this);

            StartCoroutine(LoadBalance());
        }

        /// <summary>
        /// Leaves the registry, so that after a scene change GetLoadBalancer makes a new balancer
        /// instead of returning this destroyed one.
        /// </summary>
        void OnDestroy() {
            _loadBalancers.Remove(_name);
        }

        /// <summary>
        /// Each pass runs the main-thread handlers, waits for the threaded handlers, then spreads
        /// the transform writes across the frames left in the timestep.
        /// </summary>
        IEnumerator LoadBalance() {
            while(true) {
                // if we don't convert it to an array, any calls to the load balancer will cause a collection exception, so we need to clone it on each loop
                uPTransform[] transforms = _transforms.ToArray();
                int transformsLen = transforms.Length;

                if(transformsLen == 0) {
                    // With no transforms, no handlers fire at all, not even the OnLoadBalance
                    // subscribers.
                    yield return new WaitForSeconds(_timestep);
                }
                else {
                    float realTime = Time.realtimeSinceStartup;
                    float dt = Time.smoothDeltaTime;

                    // if we do have to do any calculations in OnLoadBalance on the main thread, we can just do them immediately since load balancer is running in a coroutine
                    FireOnLoadBalance(_onMainthreadLoadBalance.ToArray());

                    // the handlers are copied here on the main thread, where they subscribe, so the worker thread never reads the list while it changes
                    Action[] onLoadBalance = _onLoadBalance.ToArray();

                    // we wait for our thread to finish, since there is not a Unity yield command that checks for thread finish, the thread itself will have to fire off an event that the
                    // reciever checks before returning
                    yield return new WaitForThread().Start(this, delegate {
                        FireOnLoadBalance(onLoadBalance);
                    });

                    float elapsed = Time.realtimeSinceStartup - realTime;

                    // we determine how much left we have until we want to update the next frame based on our how long our calculation times were
                    float remaining = _timestep - elapsed;
                    int frames = 1;
                    int thisFrame = Time.frameCount;

                    if(remaining > 0) {
                        // The number of frames left is estimated from the smoothed delta time. For
                        // example, 0.08 s remaining at 0.016 s per frame gives 5 frames.
                        frames = (int)(remaining / dt);
                    }

                    // does not need to wait if our thread has already exceeded our time since the last update frame
                    if(frames <= 0) {
                        frames = 1;
                    }

                    // Splits the transforms evenly and gives the remainder to the last frame. For
                    // example, 23 transforms over 5 frames gives 4 per frame, and the last frame
                    // gets 7.
                    int len = (transformsLen - (transformsLen % frames)) / frames;
                    int lastLen = (transformsLen % frames) + len;

                    // update the transforms over the course of the next few frames until we reach the next total time
                    for(int i = 0; i < frames; ++i) {
                        int offset = i * len;
                        int curLen = i != frames - 1 ? len : lastLen;
                        for(int j = offset; j < offset + curLen; ++j) {
                            uPTransform t = transforms[j];
                            // Writes back to the Unity transform only the properties that changed.
                            // Index 0 is position, 1 is scale and 2 is rotation.
                            if(t._hasChanged == true) {
                                if(t._changedProperties[0] == true) {
                                    t._transform.localPosition = t._local.position;
                                }

                                if(t._changedProperties[1] == true) {
                                    t._transform.localScale = t._local.scale;
                                }

                                if(t._changedProperties[2] == true) {
                                    t._transform.localRotation = t._local.orientation;
                                }

                                // Clears the flags after the write, so a transform that has not
                                // changed since is skipped on the next pass.
                                t._changedProperties[0] = t._changedProperties[1] = t._changedProperties[2] = t._hasChanged = false;
                            }
                        }

                        // if time could not be preserved then just continue the update out
                        if(thisFrame == Time.frameCount) {
                            yield return null;
                        }
                        thisFrame = Time.frameCount;
                    }

                    elapsed = Time.realtimeSinceStartup - realTime;
                    // this should hopefully preserve our timing
                    if(elapsed < _timestep && elapsed > 0.0f) {
                        yield return new WaitForSeconds(_timestep - elapsed);
                    }
                }
            }
        }

        /// <summary>
        /// Runs on a snapshot array, so a handler may subscribe or unsubscribe without breaking the
        /// iteration.
        /// </summary>
        void FireOnLoadBalance(Action[] handlers) {
            int len = handlers.Length;
            for(int i = 0; i < len; ++i) {
                handlers[i]();
            }
        }
        #endregion
        #endregion
        #region - Public Methods -
        #region Singleton Methods
        public string prefix {
            get {
                return _name;
            }
        }

        public float timestep {
            get {
                return _timestep;
            }
            set {
                // Values outside 0.01 to 0.1 are ignored without error.
                if(value < 0.01f || value > 0.1f) {
                    return;
                }

                _timestep = value;
            }
        }

        public void AddTransform(uPTransform transform) {
            _transforms.Add(transform);
        }

        public void RemoveTransform(uPTransform transform) {
            _transforms.Remove(transform);
        }
        #endregion
        #region  Static Methods
        /// <summary>
        /// Checks to see if the given load balancer exists.
        /// </summary>
        /// <param name="prefix">The key to check to see if exists.</param>
        /// <returns>True if the load balancer exists, false otherwise.</returns>
        public static bool LoadBalancerExists(string prefix) {
            return _loadBalancers.ContainsKey(prefix);
        }
        /// <summary>
        /// Gets a load balancer using the given prefix, will return a new one if one is not already made.
        /// </summary>
        /// <param name="prefix">The prefix of the load balancer you wish to retrieve.</param>
        /// <returns>Returns the load balancer.</returns>
        public static uPLoadBalancer GetLoadBalancer(string prefix) {
            // The object wakes only after _name is set, so Awake registers the balancer under prefix.
            if(!_loadBalancers.ContainsKey(prefix)) {
                GameObject go = new GameObject(prefix);
                go.SetActive(false);
                uPLoadBalancer lb = go.AddComponent<uPLoadBalancer>();
                lb._name = prefix;
                go.SetActive(true);
                return lb;
            }
            return _loadBalancers[prefix];
        }
        #endregion
        #region Operators
        /// <summary>
        /// Checks to see if the first operand is the same instance as the second.
        /// </summary>
        /// <param name="lhs">The first instance.</param>
        /// <param name="rhs">The second instance.</param>
        /// <returns>Returns true if both instances are the same object.</returns>
        public static bool operator ==(uPLoadBalancer lhs, uPLoadBalancer rhs) {
            return object.ReferenceEquals(lhs, rhs);
        }
        /// <summary>
        /// Checks to see if the first operand is not the same instance as the second.
        /// </summary>
        /// <param name="lhs">The first instance.</param>
        /// <param name="rhs">The second instance.</param>
        /// <returns>Returns true if both instances are not the same object.</returns>
        public static bool operator !=(uPLoadBalancer lhs, uPLoadBalancer rhs) {
            return !object.ReferenceEquals(lhs, rhs);
        }
        #endregion
        #region - Equals -

        public bool Equals(uPLoadBalancer balancer) {
            return (System.Object)this == (System.Object)balancer;
        }

        public override bool Equals(System.Object obj) {
            return (System.Object)this == obj;
        }

        public override int GetHashCode() {
            return base.GetHashCode();
        }
        #endregion
        #endregion
    }
}
