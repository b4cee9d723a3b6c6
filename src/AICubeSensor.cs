/*
 * Trigger sensor that raises IsTriggeredSomeThing while an object outside the Ground, Terrain,
 * Default and IsTrigger layers stays inside, and remembers the last such object.
 */
using UnityEngine;

public class AICubeSensor : MonoBehaviour {

	public bool IsTriggeredSomeThing;

	GameObject gameobjectTmp;

	void Start () {
		transform.GetComponent<Collider>().isTrigger = true;
		IsTriggeredSomeThing = false;
	}

	void OnTriggerStay(Collider collider){
		if (collider.gameObject.layer != LayerMask.NameToLayer ("Ground")
			&& collider.gameObject.layer != LayerMask.NameToLayer ("Terrain")
			&& collider.gameObject.layer != LayerMask.NameToLayer ("Default")
			&& collider.gameObject.layer != LayerMask.NameToLayer ("IsTrigger")) {
			
			IsTriggeredSomeThing = true;
			gameobjectTmp = collider.gameObject;
		}

	}

	void OnTriggerExit(Collider collider){
		// Only the remembered object's exit clears the flag; other objects leaving do not.
		if (gameobjectTmp == collider.gameObject) {
			IsTriggeredSomeThing = false;
		}
	}

}
