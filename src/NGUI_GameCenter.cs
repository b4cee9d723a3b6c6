/*
 * Hides its own object on Awake and, when clicked, opens the Game Center leaderboard.
 */
using UnityEngine;

public class NGUI_GameCenter : MonoBehaviour {
	public NGUI_GameCenter() {

	}
	// Use this for initialization
	void Awake () {
		gameObject.SetActive(false);
	}

	void OnClick() {
		LorveRo.IOS_GameCenter.instance.showLeaderBoard();
	}
}
