/*
 * Moves its object in a straight line, in a random direction, one step per tick of the "Default"
 * load balancer. Start reads the uPTransform and hooks empty trigger and collision handlers when a
 * uPCollider is present. It then picks the direction and subscribes MoveObject, which OnDestroy
 * unsubscribes.
 */
using System;
using uPhysics;
using uPhysics.Collision;
using uPhysics.Convex;

using UnityEngine;

public class Movement : MonoBehaviour {
    #region - Variables -
    public float speed = 1.0f;

    Vector3 _moveDirection;
    uPTransform _transform;
    #endregion
    #region - Singleton Methods -
    #region - Private Methods -
    void Start() {
        _transform = gameObject.GetComponent<uPTransform>();
        uPCollider col = GetComponent<uPCollider>();

        if(col != null) {
            col.OnTrigger += OnTrigger;
            col.OnCollision += OnCollision;
        }

        float x = UnityEngine.Random.Range(-1f, 1f);
        float y = UnityEngine.Random.Range(-1f, 1f);
        float z = UnityEngine.Random.Range(-1f, 1f);

        _moveDirection = new Vector3(x,y,z).normalized;
        uPLoadBalancer lb = uPLoadBalancer.GetLoadBalancer("Default");
        lb.OnLoadBalance += MoveObject;
    }

    /// <summary>
    /// The existence check matters: GetLoadBalancer would build a fresh balancer if the old one had
    /// already left the registry.
    /// </summary>
    void OnDestroy() {
        if(uPLoadBalancer.LoadBalancerExists("Default")) {
            uPLoadBalancer.GetLoadBalancer("Default").OnLoadBalance -= MoveObject;
        }
    }

    void MoveObject() {
        // Speed is a distance per balancer tick, not per second.
        _transform.position += _moveDirection * speed;
    }
    #endregion
    #endregion
    #region - Public Methods -
    public void OnTrigger(uPCollider arg1, TriggerEvent arg2) {

    }

    public void OnCollision(CollisionResult r) {

    }
    #endregion
}
