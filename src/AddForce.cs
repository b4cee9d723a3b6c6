using UnityEngine;

/// <summary>
/// Needs a Rigidbody on this object; default ForceMode.Force applied every physics step.
/// </summary>
public class AddForce : MonoBehaviour {

	public float x_Force;
	public float y_Force;
	public float z_Force;

	// Use this for initialization
	void Start () {
	
	}
	
	// FixedUpdate is called once per physics step
	void FixedUpdate () {
		transform.GetComponent<Rigidbody>().AddForce(x_Force, y_Force, z_Force);
	}
}
