/*
 * Each frame measures the displacement since the last frame and its angles, from 0 to 180 degrees,
 * to the object's forward and up axes; the getters return the latest values.
 */
using UnityEngine;

public class Velocity : MonoBehaviour {

    private Vector3 oldPos;
    private float forwardAngle;
    private float upAngle;

	void  Start()
	{
	    oldPos = transform.position;
	}

	void  Update()
	{
	    Vector3 velocity = transform.position - oldPos;
        forwardAngle = Vector3.Angle(transform.forward, velocity);
        upAngle = Vector3.Angle(transform.up, velocity);
        oldPos = transform.position;
	}
	
	public float GetForwardIncludedAngle()
    {
        return forwardAngle;
    }

    public float GetUpIncludedAngle()
    {
        return upAngle;
    }
}
