/*
 * Reports whether this trigger still touches Terrain-layer colliders. Contact zeroes a counter,
 * Update adds one every three seconds up to 10, and IsTriggedTerrain is true while the counter is
 * 0 or 1. Because contact leaves the timer running, contact reads as present for three to six
 * seconds after it ends.
 */
using UnityEngine;

public class TerrainDetection : MonoBehaviour {

	private static TerrainDetection instance = null;

	float tempTime = 0f;
	float waitTime = 3f;
	int UpdatedNum = 0;

	void Awake()
	{
		instance = this;	
	}

	public static TerrainDetection Instance()
	{
		if( instance )
		{
			return instance;
		}

		return null;
	}

	// Use this for initialization
	void Start () {
		UpdatedNum = 0;
	}

	// Update is called once per frame
	void Update () {
		tempTime += Time.deltaTime;
		if( tempTime >= waitTime )
		{
			tempTime = 0f;
			UpdatedNum++;

			if( UpdatedNum > 10 ) UpdatedNum = 10;
		}

		transform.Translate(new Vector3(0f, 0.1f, 0f));
		transform.Translate(new Vector3(0f, -0.1f, 0f));
	}

	void OnTriggerStay( Collider other )
	{
		if( other.gameObject.layer == LayerMask.NameToLayer("Terrain") )
		{
			UpdatedNum = 0;
		}
	}

	public bool IsTriggedTerrain()
	{
		Debug.Log("UpdatedNum = " + UpdatedNum );
		if( UpdatedNum <= 1 )
		{
			return true;
		}
		return false;
	}
}
