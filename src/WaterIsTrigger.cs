using UnityEngine;

public class WaterIsTrigger : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnTriggerStay(Collider other)
	{
		// Each frame a water-layer object stays in the trigger keeps the pool task from
		// completing.
		if( other.gameObject.layer == LayerMask.NameToLayer("Water") )
		{
			FloatingObjects.Instance.HaveFloatings();
		}
	}
}
