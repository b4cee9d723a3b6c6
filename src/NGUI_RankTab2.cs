/*
 * Logs a debug line naming this tab each time NGUI delivers OnClick to its object.
 */
using UnityEngine;
using LorveRo;

public class NGUI_RankTab2 : MonoBehaviour {

	public void OnClick(){
				Debug.Log ("NGUI_RankTab2");
		if (GameConfig.m_gameLanguage == GameLanguage.EN) {
				} else {
						if (GameConfig.m_gameLanguage == GameLanguage.CN) {
						}
				}


}
}
