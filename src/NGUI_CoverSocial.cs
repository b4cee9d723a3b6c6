/*
 * On each NGUI OnClick, logs a line and opens XQUMengSocial's share with text picked by
 * GameConfig.m_gameLanguage, the same texts InviteFriendsClick uses. Other languages only log.
 */
using UnityEngine;
using LorveRo;

public class NGUI_CoverSocial : MonoBehaviour {
	
	void OnClick(){
		Debug.Log ("social click");
		if (GameConfig.m_gameLanguage == GameLanguage.CN) {
			XQUMengSocial.instance.openShare ("非常真实的3D模拟游戏《挖掘机大师3D》，不用去XX技校了，手机上想玩就能玩，一起来试试吧。",ShareType.ShareExcavator);
		} else if(GameConfig.m_gameLanguage == GameLanguage.EN){
			XQUMengSocial.instance.openShare ("In\u00a0the\u00a0game\u00a0you\u00a0can\u00a0challenge\u00a0the\u00a0same\u00a0task\u00a0of\u00a0\u00a0'World\u00a0Excavator\u00a0Championship'.",ShareType.ShareExcavator);
		}
	}
}
