using UnityEngine;

/// <summary>
/// The marker's localPosition is used as body-local, so it should be a direct child.
/// </summary>
public class RigidBodyController : MonoBehaviour {
  /// <summary>
  /// 重心
  /// </summary>
  public Transform centerOfMass;

  // Use this for initialization
  void Start () {
    gameObject.GetComponent<Rigidbody>().centerOfMass = centerOfMass.localPosition;
    // Writes the stored value back so the marker matches what the Rigidbody holds.
    centerOfMass.localPosition = gameObject.GetComponent<Rigidbody>().centerOfMass;
  }
	
	// Update is called once per frame
  bool up = false;
	void Update () {
    if (up == true)
    {
      transform.Translate(Vector3.up * 0.001f);
    }
    else
    {
      transform.Translate(-Vector3.up*0.001f);
    }
	  // Flips each frame, so position shifts ±0.001 and returns every second frame.
	  up = !up;
	}
}
