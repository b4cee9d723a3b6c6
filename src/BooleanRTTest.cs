using UnityEngine;

/// <summary>
/// Start and Update are empty, so only the Inspector fields exist.
/// </summary>
public class BooleanRTTest : MonoBehaviour {

  public Transform obj1;
  public Transform obj2;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
