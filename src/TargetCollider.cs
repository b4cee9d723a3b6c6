/*
 * Hides its own object the first time a collider whose root is on the Player layer enters it.
 */
using UnityEngine;

public class TargetCollider : MonoBehaviour {
	
	void Start () {
		gameObject.SetActive( true );
	}

	void OnTriggerEnter( Collider other )
	{
		if( other.transform.root.gameObject.layer == LayerMask.NameToLayer("Player") )
		{
			gameObject.SetActive( false );
		}
	}
}
