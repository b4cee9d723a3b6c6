/*
 * Tracks whether any TaskProps object still overlaps this trigger. Contact in OnTriggerStay zeroes
 * a counter, and Update raises it by one every two seconds, up to 10. IsTriggedProps reports
 * contact while the counter is 0 or 1. Because contact does not reset the timer, it turns false
 * two to four seconds after contact ends.
 */
using UnityEngine;

public class PropsDetection : MonoBehaviour {

	private int updateNum = 0;
	private float time = 0f;
	private float timetemp = 2f;

	private static PropsDetection _instance = null;
	
	// Use this for initialization
	void Awake () {
		_instance = this;
		updateNum = 0;
	}

	public static PropsDetection Instance()
	{
		if( _instance )
		{
			return _instance;
		}
		return null;
	}

	// Update is called once per frame
	void Update () {

		time += Time.deltaTime;
		if( time >= timetemp )
		{
			time = 0f;
			updateNum++;
		}
		if( updateNum >= 10 ) updateNum = 10;

		transform.Translate(new Vector3(0f, 0.1f, 0f));
		transform.Translate(new Vector3(0f, -0.1f, 0f));
	}
	
	void OnTriggerStay( Collider other )
	{
		if( other.gameObject.transform.root.gameObject.layer == LayerMask.NameToLayer("TaskProps") )
		{
			updateNum = 0;
		}
	}
	
	public bool IsTriggedProps()
	{
		if( updateNum <= 1 )
		{
			return true;
		}
		return false;
	}
}
