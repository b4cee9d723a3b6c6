using UnityEngine;

/// <summary>
/// Needs a Rigidbody on this object; default ForceMode.Force applied every frame.
/// </summary>
public class AddForce : MonoBehaviour {

	public float x_Force;
	public float y_Force;
	public float z_Force;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		transform.GetComponent<Rigidbody>().AddForce(x_Force, y_Force, z_Force);
	}
}
