/*
 * Sets up the in-game UI root when a level scene starts. Awake merges the objects tagged "Static"
 * into static batches. Start readies each sub-panel through its singleton, then hides the
 * background, finish, pause and main panels and puts NGUI_GameState into Cruise. InitEN passes the
 * English setup on to the sub-panels only when the game language is EN, and it wraps those calls
 * between Show and Hide of this panel.
 */
using UnityEngine;

public class GameUI : UI_PanelSingleton<GameUI> {

	// Use this for initialization

	void Awake() {

		base.Awake();
		GameObject[] obs = GameObject.FindGameObjectsWithTag("Static");
		for (int i = 0; i < obs.Length; i++) {
			// Animation components are destroyed before combining, because
			// StaticBatchingUtility.Combine fixes the meshes in place and an animation could no
			// longer move them.
			Animation[] anis = obs[i].GetComponents<Animation>();
			Debug.Log("animas = " + anis.Length);
			for (int j = 0; j < anis.Length; j++) {
				DestroyObject(anis[j]);
			}
			StaticBatchingUtility.Combine(obs[i]);
		}

	}

	public override void InitEN() {
		if (GameConfig.m_gameLanguage == GameLanguage.EN) {
			Show();
			MonoSingleton<GameUI_Finish>.instance.InitEN();
			MonoSingleton<GameUI_MainUI>.instance.InitEN();
			MonoSingleton<GameUI_Pause>.instance.InitEN();
			MonoSingleton<GameUI_Prestige>.instance.InitEN();
			MonoSingleton<GameUI_TaskBoard>.instance.InitEN();
			MonoSingleton<GameUI_Collider>.instance.InitEN();
			MonoSingleton<GameUI_Fail>.instance.InitEN();
			MonoSingleton<GameUI_Trial>.instance.InitEN();
			Hide();
		}

	}

	public override void ShowTween() {

	}

	public override void HideTween() {

	}

	void Start() {
		base.Start();
		Show();
		MonoSingleton<SceneTime>.instance.Reset();
		MonoSingleton<GameUI_MainUI>.instance.SetMainUIPage();
		MonoSingleton<GameUI_Prestige>.instance.SetPrestigePage();
		MonoSingleton<GameUI_Pause>.instance.SetPausePage();
		MonoSingleton<GameUI_Finish>.instance.SetFinishPage();
		MonoSingleton<GameUI_Help>.instance.SetHelpPage();
		MonoSingleton<GameUI_Fail>.instance.SetBtnPos();
		MonoSingleton<GameUI_Hint>.instance.Init();
		m_background.SetActive(false);
		MonoSingleton<GameUI_Finish>.instance.FinishInactive();
		MonoSingleton<GameUI_Pause>.instance.PauseInactive();
		MonoSingleton<GameUI_MainUI>.instance.HideMainUI();
		NGUI_GameState.m_gameState = NGUI_EGameState.Cruise;
		MonoSingleton<NGUI_Sound>.instance.StopMusic();
		// SceneTime is reset a second time after the panels are set up and the state is Cruise, so
		// its counters start from zero at this point.
		MonoSingleton<SceneTime>.instance.Reset();
		GamePrestige gamePrestige = MonoSingleton<GamePrestige>.instance;
	}


	void OnGUI() {

	}

	// Update is called once per frame
	void Update() {

	}
}
