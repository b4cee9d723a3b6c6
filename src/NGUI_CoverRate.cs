/*
 * Calls XQPopUpRate.instance.openRateLink whenever NGUI delivers OnClick to this object.
 */
using UnityEngine;
using LorveRo;

public class NGUI_CoverRate : MonoBehaviour {

	void OnClick(){
		XQPopUpRate.instance.openRateLink ();
	}
}
