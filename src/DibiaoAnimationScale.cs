/*
 * Pulses the object's x and z scale between 80% and 120% of its starting x scale, at 0.1 units per
 * second. For a start of 1.0 the range is 0.8 to 1.2, so each full shrink or grow takes 2 and then
 * 4 seconds.
 */
using UnityEngine;

public class DibiaoAnimationScale : MonoBehaviour {
	
	float transformScaleStart;
	float transformScaleMin;
	float transformScaleMax;
	bool shrinking = true;
	
	// Use this for initialization
	void Start () {
		transformScaleStart = transform.localScale.x;
		transformScaleMin = transformScaleStart - transformScaleStart*0.2f;
		transformScaleMax = transformScaleStart + transformScaleStart*0.2f;
	}
	
	// Update is called once per frame
	void Update () {
		float scale = transform.localScale.x;
		if (shrinking) {
			scale -= 0.1f * Time.deltaTime;
			if (scale < transformScaleMin) {
				scale = transformScaleMin;
				shrinking = !shrinking;
			}
			
		} else {
			scale += 0.1f * Time.deltaTime;
			if (scale > transformScaleMax) {
				scale = transformScaleMax;
				shrinking = !shrinking;
			}
		}
		// Y is set to the starting x value, not the starting y, on every frame.
		transform.localScale = new Vector3( scale, transformScaleStart, scale );
	}
}
