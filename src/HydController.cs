using UnityEngine;

public class HydController : MonoBehaviour {

	public GameObject target;
	public Transform parent;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

		// parent.forward serves as the up hint, so the roll follows the parent.
		transform.LookAt( target.transform, parent.forward );
	}
	
}
