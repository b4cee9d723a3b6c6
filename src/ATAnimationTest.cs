/*
 * Pulses two ring transforms. Each grows at a fixed rate while its material fades, then snaps back
 * to minimum size at full opacity. The second ring starts halfway through the size range so the
 * two rings alternate. Start derives the bounds and sets the first frame, and Update advances both
 * rings each frame.
 */
using UnityEngine;

public class ATAnimationTest : MonoBehaviour {

	public Transform atTransform_1;
	public Transform atTransform_2;

	float transformScaleStart;
	float transformScaleMin;
	float transformScaleMax;

	Material trans_1_material;
	Material trans_2_material;

	void Start () {
		transformScaleStart = atTransform_1.localScale.x;
		// Field initializers run before Start, so scaleValue is already 0.5 here. A starting scale
		// of 2 gives min 1 and max 3, and the second ring starts at 2.
		transformScaleMin = transformScaleStart - transformScaleStart*scaleValue;
		transformScaleMax = transformScaleStart + transformScaleStart*scaleValue;
		atTransform_1.localScale = new Vector3 (transformScaleMin, transformScaleMin, transformScaleMin);
		atTransform_2.localScale = new Vector3 ((transformScaleMin+transformScaleMax)*0.5f, (transformScaleMin+transformScaleMax)*0.5f, (transformScaleMin+transformScaleMax)*0.5f);

		atTransAlpha_1 = atTransAlpha_2_max;
		// (1 - 0.2) * 0.5 gives a starting alpha of 0.4 for the second ring.
		atTransAlpha_2 = (atTransAlpha_2_max - atTransAlpha_2_min) * 0.5f;

		trans_1_material = atTransform_1.GetComponent<MeshRenderer> ().materials [0];
		trans_2_material = atTransform_2.GetComponent<MeshRenderer> ().materials [0];

		trans_1_material.color = new Color (trans_1_material.color.r, trans_1_material.color.g, trans_1_material.color.b, atTransAlpha_1);
		trans_2_material.color = new Color (trans_2_material.color.r, trans_2_material.color.g, trans_2_material.color.b, atTransAlpha_2);
	}


	private float changeSpeed = 0.2f;
	private float scaleValue = 0.5f;

	private float atTransAlpha_1 = 1f;
	private float atTransAlpha_1_min = 0.2f;
	private float atTransAlpha_1_max = 1f;

	private float atTransAlpha_2 = 1f;
	private float atTransAlpha_2_min = 0.2f;
	private float atTransAlpha_2_max = 1f;
	
	// Update is called once per frame
	private bool j = true; 
	void Update () {
		float tmpTransformScale_1 = atTransform_1.localScale.x;
		float tmpTransformScale_2 = atTransform_2.localScale.x;

		// Grows 0.2 units per second, so with min 1 and max 3 a full cycle takes 10 seconds.
		float scaleTime = changeSpeed*Time.deltaTime;

		float tmpAtTransAlpha_1 = trans_1_material.color.a;
		// Fades 0.4 per second, so alpha falls from 1 to the 0.2 floor in 2 seconds and holds
		// there.
		tmpAtTransAlpha_1 -= Time.deltaTime*0.4f;
		if (tmpAtTransAlpha_1 <= atTransAlpha_1_min) {
			tmpAtTransAlpha_1 = atTransAlpha_1_min;
		}
		
		float tmpAtTransAlpha_2 =  trans_2_material.color.a;
		tmpAtTransAlpha_2 -= Time.deltaTime*0.4f;
		if (tmpAtTransAlpha_2 <= atTransAlpha_2_min) {
			tmpAtTransAlpha_2 = atTransAlpha_2_min;
		}
			
			
		tmpTransformScale_1 += scaleTime;
		tmpTransformScale_2 += scaleTime;
			
		// Wraps to minimum size and resets alpha to full so the next cycle starts opaque.
		if (tmpTransformScale_1 > transformScaleMax) {
			tmpTransformScale_1 = transformScaleMin;
			tmpAtTransAlpha_1 = atTransAlpha_1_max;
		}
		if (tmpTransformScale_2 > transformScaleMax) {
			tmpTransformScale_2 = transformScaleMin;
			tmpAtTransAlpha_2 = atTransAlpha_2_max;
		}
			
		atTransform_1.localScale = new Vector3 (tmpTransformScale_1, tmpTransformScale_1, tmpTransformScale_1);
		atTransform_2.localScale = new Vector3 (tmpTransformScale_2, tmpTransformScale_2, tmpTransformScale_2);
			
		trans_1_material.color = new Color (trans_1_material.color.r, trans_1_material.color.g, trans_1_material.color.b, tmpAtTransAlpha_1);
		trans_2_material.color = new Color (trans_2_material.color.r, trans_2_material.color.g, trans_2_material.color.b, tmpAtTransAlpha_2);

	}
}
