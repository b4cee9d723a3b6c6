/*
 * Activates its object at Start and forwards each NGUI OnClick to XQSystem.instance.XQYSCL.
 */
using UnityEngine;
using LorveRo;

public class NGUI_YSCL : MonoBehaviour {
	void Start () {
			gameObject.SetActive (true);
	}
	
	void OnClick(){
			XQSystem.instance.XQYSCL();
	}
}
