/*
 * Hat physics. Touching Ground or Terrain reports a win to the AIPersonController found on its
 * root in Awake. Staying in contact with a Player-layer body detaches the hat and hands it to
 * gravity.
 */
using UnityEngine;

public class MaoziCollider : MonoBehaviour {

	AIPersonController aiPersonController;
	void Awake(){
		// Cached in Awake, so the reference survives after SeparationWithRoot makes the hat its
		// own root.
		aiPersonController = transform.root.GetComponent<AIPersonController>();
	}
	


	void OnCollisionEnter (Collision collisionInfo)
	{

		foreach (ContactPoint contact in collisionInfo.contacts) {
			
			if (contact.otherCollider.transform.root.gameObject.layer == LayerMask.NameToLayer ("Ground")
			    || contact.otherCollider.transform.root.gameObject.layer == LayerMask.NameToLayer ("Terrain")) {
				
				aiPersonController.MaoziDiaoDi ();
			}
		}

	}


	void OnCollisionStay (Collision collisionInfo)
	{

		foreach (ContactPoint contact in collisionInfo.contacts) {
			
			if (contact.otherCollider.transform.root.gameObject.layer == LayerMask.NameToLayer ("Player")
			    || contact.thisCollider.transform.root.gameObject.layer == LayerMask.NameToLayer ("Player")) {
				
				SeparationWithRoot ();
			}
		}
		
	}

	public void SeparationWithRoot ()
	{
		transform.parent = null;
		transform.GetComponent<Rigidbody> ().useGravity = true;
		transform.GetComponent<Rigidbody> ().isKinematic = false;
	}
	
}
