using UnityEngine;

/// <summary>
/// Logs the other object's name for solid collisions and trigger entries.
/// </summary>
public class CollisionTest : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

  void OnCollisionEnter(Collision collision)
  {
    Debug.Log("OnCollisionEnter  other.name = " + collision.gameObject.name);
  }

  void OnTriggerEnter(Collider other)
  {
    Debug.Log("OnTriggerEnter  other.name = " + other.name);
  }
}
