using UnityEngine;
/// <summary>
/// 土
/// </summary>
public class Soil : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
