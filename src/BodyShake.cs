using UnityEngine;

public class BodyShake : MonoBehaviour {

	public bool enableShake;
	private Vector3 pianyi;
	private bool isJia = false;
	public float pyValue = 0.01f;
	// Use this for initialization
	void Start () {
		pianyi = new Vector3 (pyValue, pyValue, 0);
	}
	
	// Update is called once per frame
	void Update () {
		if (enableShake) {
			// Alternates plus and minus each frame, so the body returns to its start position
			// every second frame.
			if (isJia) {
				transform.position += pianyi;		
			} else {
				transform.position -= pianyi;
			}
			isJia = !isJia;
		}
	}
}
