/*
 * Exposes the most recently awoken instance statically and hides the user-ID label as soon as the
 * component wakes.
 */
using UnityEngine;

public class NGUI_CoverUserID : MonoBehaviour {
	public UILabel _LabelUserID;
	private static NGUI_CoverUserID _instance;
	public static NGUI_CoverUserID instance {
		get {
			return _instance;
		}
	}
	// Use this for initialization
	void Awake () {
		_instance = this;
		_LabelUserID.enabled = false;
	}
		
	public void UpdateUserID(){

}
}
