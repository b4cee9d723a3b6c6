/*
 * Marks a pedestrian waypoint. It records its sibling index and, while an AICar-layer object with
 * AIPersonController overlaps it, sets that person's next target and speed.
 */
using UnityEngine;

public class AIPersonWayPoint : MonoBehaviour {

	public float speed = 0f;
	
	private int intNumber;
	public int IntNumber{
		get{
			return intNumber;
		}
		set{
			intNumber = value;
		}
	}

	void Awake(){
		// Stores this object's position among its parent's children, which matches the person's
		// list when the parent is her waypoint root.
		int n = transform.parent.childCount;
		for (int i = 0; i < n; i++) {
			if (transform.parent.GetChild (i) == transform) {
				IntNumber = i;
			} else {

			}
		}
	}

	void Update(){
		//这两行是为了，当设置AI走的路线的时候能及时刷新
		transform.Translate (new Vector3 (0, 0.0001f, 0));
		transform.Translate (new Vector3 (0, -0.0001f, 0));
	}

	void OnTriggerEnter(Collider collider){
		if (collider.gameObject.layer == LayerMask.NameToLayer ("AICar")) {
			AIPersonController person = collider.gameObject.GetComponent<AIPersonController> ();
			if (person) {
				person.SetAIWayPintInfo (this);
			}
		}
	}

	/// <summary>
	/// Repeats every physics step during overlap, so the person's target keeps resetting to the
	/// next index while she is inside.
	/// </summary>
	void OnTriggerStay(Collider collider){
		if (collider.gameObject.layer == LayerMask.NameToLayer ("AICar")) {
			AIPersonController person = collider.gameObject.GetComponent<AIPersonController> ();
			if (person) {
				person.SetAIWayPintInfo (this);
			}
		}
	}
	

}
