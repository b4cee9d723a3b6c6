/*
 * Spins the object about its local z axis by rotateSpeed degrees on each physics step, not per
 * second.
 */
using UnityEngine;

public class LoadingSp : MonoBehaviour
{
    public float rotateSpeed;
    private Transform m_cacheTrans;

    void Awake()
    {
        m_cacheTrans = transform;
    }

    void FixedUpdate()
    {
        m_cacheTrans.Rotate(new Vector3(0, 0,rotateSpeed));
    }

}
