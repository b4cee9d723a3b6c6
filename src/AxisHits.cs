/*
 * Static flag shared by all instances: any exit clears it, even if another instance still overlaps
 * something.
 */
using UnityEngine;

public class AxisHits : MonoBehaviour {
	public static bool isTrigged= false;
	void Start () {
	
	}
	
	void Update () {

	}

	void OnTriggerStay(Collider other){
		isTrigged = true;
	}

	void OnTriggerExit(Collider other){
		isTrigged = false;
	}
}
