/*
 * Spins the object one degree per frame about its y axis and bobs it up and down at 2.5 units per
 * second. It turns around once it is more than 1.5 units below or above the height recorded at
 * Start.
 */
using UnityEngine;

public class TargetArrowAnimation : MonoBehaviour {
	
	Vector3 pointcenter ;
	float Distance = 1.5f;
	enum State
	{
		Up,
		Down
	};
	State state = State.Down;
	
	// Use this for initialization
	void Start () {
		pointcenter = transform.position;
	}
	
	// Update is called once per frame
	void Update () {
		float step = 2.5f* Time.deltaTime;
		transform.Rotate(0, 1, 0);
		if (state == State.Down) {
			transform.Translate(0, -step ,0);
			if(transform.position.y - pointcenter.y < -Distance){
				state = State.Up;
			}
		} else {
			transform.Translate(0, step , 0);
			if(transform.position.y - pointcenter.y > Distance)
			{
				state = State.Down;
			}
		}
	}
}
