using UnityEngine;

public class ResetPoint : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {

	}

	void OnTriggerEnter( Collider other )
	{
		if( other.transform.root.gameObject.layer == LayerMask.NameToLayer("Player") )
		{
			// Does nothing when no ResetPointManager instance exists.
			if( ResetPointManager.Instance() )
			{
				ResetPointManager.Instance().SetCurrentPoint( transform );
			}
		}
	}
}
