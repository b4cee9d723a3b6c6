using UnityEngine;

/// <summary>
/// Pulses the material's alpha between 0 and 1 at 2 per second; any collision reports a dig at the
/// point.
/// </summary>
public class DibiaoAnimation : MonoBehaviour {

	public Material material;
	bool fadingOut = true;

	// Use this for initialization
	void Start () {
		// Reading .material gives this renderer its own instance, so the fade does not change
		// other objects that share the material.
		material = GetComponent<Renderer>().material;
	}
	
	// Update is called once per frame
	void Update () {
		float alpha = GetComponent<Renderer>().material.color.a;
		if (fadingOut == true) {
			alpha -= 2 * Time.deltaTime;
			if (alpha < 0) {
				alpha = 0;
				fadingOut = !fadingOut;
			}
			
		} else {
			alpha += 2 * Time.deltaTime;
			if (alpha > 1) {
				alpha = 1;
				fadingOut = !fadingOut;
			}
		}
		GetComponent<Renderer>().material.color = new Color (GetComponent<Renderer>().material.color.r, GetComponent<Renderer>().material.color.g, GetComponent<Renderer>().material.color.b, alpha);
	}

	void OnCollisionEnter( Collision collision )
	{
		// Each collision reports to the dig-at-point task, which completes once soil has been dug.
		GameManager.Instance().UpdateSpecifyPointWaTu();
	}
}
