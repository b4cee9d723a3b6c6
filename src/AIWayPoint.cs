/*
 * Car waypoint that hides its renderer, sets its collider's trigger mode from useTrigger, and
 * records its sibling index; the other fields are not read here.
 */
using UnityEngine;

public class AIWayPoint : MonoBehaviour
{
	private int intNumber;
	public int IntNumber {
		get {
			return intNumber;
		}
		set {
			intNumber = value;
		}
	}

	public float aiCarWaitTime;//如果停车等待点，这个是等待的时候
	public bool useTrigger = true;
	public float aiCarMaxSpeed = 30f;
	public bool isBegin = true;

	void Awake ()
	{
		// for hide wayPoint
		if (GetComponent<Renderer>()) {
			GetComponent<Renderer>().enabled = false;
		}

		Collider collider = gameObject.GetComponent<Collider> ();
		if (collider) {
			collider.isTrigger = useTrigger;
		}


		// IntNumber ends as this object's index among the parent's children.
		int n = transform.parent.childCount;
		for (int i = 0; i < n; i++) {
			if (transform.parent.GetChild (i) == transform) {
				IntNumber = i;
			} else {
				
			}
		}

	}
	
	
	
}
