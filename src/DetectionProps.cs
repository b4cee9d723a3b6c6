/*
 * Each entry by an object on the TaskProps layer reports the put-ball task to the game manager.
 */
using UnityEngine;

public class DetectionProps : MonoBehaviour {

	void OnTriggerEnter( Collider other )
	{
		if( other.gameObject.layer == LayerMask.NameToLayer("TaskProps") )
		{
			GameManager.Instance().UpdatePutBallTask();
		}
	}
}
