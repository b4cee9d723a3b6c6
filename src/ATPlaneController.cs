/*
 * Turns this object so its forward axis points at the given target.
 */
using UnityEngine;

public class ATPlaneController : MonoBehaviour {




	public void LookAtTarget(Transform target){
		transform.LookAt (target);
	}
}
