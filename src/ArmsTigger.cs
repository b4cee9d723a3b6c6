using UnityEngine;

/// <summary>
/// Holds no behaviour; the empty callbacks do nothing.
/// </summary>
public class ArmsTigger : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
