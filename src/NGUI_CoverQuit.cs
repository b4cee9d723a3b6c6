/*
 * Hands control to XQSystem.instance.sysQuit whenever NGUI delivers OnClick to this object.
 */
using UnityEngine;
using LorveRo;

public class NGUI_CoverQuit : MonoBehaviour {
	void Awake(){
	}

	void OnClick(){
		XQSystem.instance.sysQuit ();

	}
}
