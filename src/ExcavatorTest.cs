/*
 * Jiggles its object by alternating small local up and down moves each frame, and exposes the
 * last-awakened component through a static field.
 */
using UnityEngine;

public class ExcavatorTest : MonoBehaviour {
  public GameObject bucket;
  public GameObject dimian;
  float a = 0;

  public static ExcavatorTest instance;
  bool up = false;

  void Awake()
  {
    instance = this;
  }
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	  // Each frame's move undoes the previous one, so the object never drifts more than 0.001 from
	  // where it started.
	  if(up)
	  {
      transform.Translate(Vector3.up * 0.001f);
	    up = false;
	  }
	  else
	  {
      transform.Translate(-Vector3.up * 0.001f);
	    up = true;
	  }
	}

  public static bool isContactGround = false;

  public bool IsContactGround()
  {
    return false;
  }
}
