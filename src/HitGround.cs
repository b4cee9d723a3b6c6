/*
 * Each frame turns the object to face straight down and linecasts 20 units along its forward axis
 * against the Terrain layer, keeping the last hit and its distance. Pour takes the terrain from
 * that stored hit and turns the hit point's offset from the terrain origin into heightmap sample
 * positions.
 */
using UnityEngine;

public class HitGround : MonoBehaviour {
	
	RaycastHit hit;
	public LayerMask isIgnoreColliders;
	float dis;
	
	terrainData _terraindata;
	
	TerrainData _terrainDate;
	
	
	// Use this for initialization
	void Start () {
		// Replaces whatever mask was set in the Inspector, so the linecast only hits Terrain-layer
		// colliders.
		isIgnoreColliders = (1 << LayerMask.NameToLayer("Terrain"));
	}
	
	// Update is called once per frame
	void Update () {

		Debug.Log("Hit Ground Update !!!!!!!!!");

		transform.rotation = Quaternion.Euler(90, 0, 0);

		Debug.DrawLine(transform.position, transform.position + transform.forward * 20, Color.green);
		
		if( Physics.Linecast(transform.position, transform.position + transform.forward * 20, out hit, isIgnoreColliders) )
		{
			dis = Vector3.Distance(transform.position, hit.point);
		}
	}
	
	public void Pour()
	{
		Debug.Log("倒泥土`````````~!");

		// Uses the hit from the latest linecast in Update that struck terrain.
		_terraindata = hit.collider.transform.GetComponent<terrainData>();
		
		_terrainDate = hit.collider.transform.GetComponent<Terrain>().terrainData;
		
		float pourWidth = hit.point.x - hit.collider.transform.position.x;
		float pourHeight = hit.point.z -hit.collider.transform.position.z;
		
		int width = _terrainDate.heightmapWidth;
		int height = _terrainDate.heightmapHeight;
		
		// Scales world offset to heightmap samples. For example, an offset of 25 on a terrain 100
		// wide with a heightmap width of 513 gives (int)(0.25 * 513) = 128.
		int myPourWidth = (int)(pourWidth / _terrainDate.size.x * width);
		int myPoutHeight = (int)(pourHeight / _terrainDate.size.z * height);
		
		int a = (int)(0.2f * (width - 1) );
		int b = (int)(0.2f * (height - 1) );
	}
}
