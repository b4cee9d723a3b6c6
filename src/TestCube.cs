using UnityEngine;

public class TestCube : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnGUI()
    {
        if (GUI.Button(new Rect(100,100,100,50)," "))
        {
            RaycastHit hit;
            // Linecast stops at the first collider, so only that object's TerrainTest1 is checked.
            if (Physics.Linecast(transform.position, transform.position - transform.up * 1000, out hit) && hit.transform.GetComponent<TerrainTest1>())
            {
                hit.transform.GetComponent<TerrainTest1>().TextureDeformation(hit.point, 10f);
            }
        }

        if (GUI.Button(new Rect(100, 200, 100, 50), " "))
        {
            RaycastHit hit;
            if (Physics.Linecast(transform.position, transform.position - transform.up * 1000, out hit) && hit.transform.GetComponent<TerrainTest1>())
            {
                hit.transform.GetComponent<TerrainTest1>().DeformTerrain(hit.point, 10f);
            }
        }
    }
}
