using UnityEngine;

public class BeginAiCarTrigger : MonoBehaviour {

	public AICarController aiCarController;
	public float carSpeed = 10f;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	void OnTriggerEnter( Collider other )
	{
		// Starts the AI car once the player enters; carSpeed is not read here.
		if( other.transform.root.gameObject.layer == LayerMask.NameToLayer("Player") )
		{
			aiCarController.isBegin = true;
		}
	}
}
