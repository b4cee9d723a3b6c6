/*
 * Trigger volume that reports task taskIndex as fully filled when a TaskProps-layer object enters.
 */
using UnityEngine;

public class AICarFillInBox : MonoBehaviour {

	public int taskIndex;

	void OnTriggerEnter(Collider other) {
		if (other.gameObject.layer == LayerMask.NameToLayer("TaskProps")) {
			GameManager.Instance ().updateFillCar (taskIndex,1f);
		}

	}
}
