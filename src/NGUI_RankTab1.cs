/*
 * Writes a debug line naming this tab whenever NGUI delivers OnClick here.
 */
using UnityEngine;

public class NGUI_RankTab1 : MonoBehaviour {

	public void OnClick(){
		Debug.Log ("NGUI_RankTab1");
		if (GameConfig.m_gameLanguage == GameLanguage.EN) {
		} else if (GameConfig.m_gameLanguage == GameLanguage.CN) {
		}
	}
	
}
