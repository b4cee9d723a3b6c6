/*
 * Writes a debug log line whenever NGUI delivers OnClick to this object.
 */
using UnityEngine;

public class NGUI_CoverRank : MonoBehaviour {

	void OnClick(){
		Debug.Log ("cover rank click");
	}

}
