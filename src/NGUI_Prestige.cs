/*
 * Runs the prestige panel. Start wires the back button, places it, builds one item per config
 * entry for the current language, fills the score label and then hides the panel. ShowTween may
 * show an ad, marks the Prestige state and plays the back button and board tweens forward;
 * HideTween plays the same tweens backward. The back button swaps this panel for the Task panel.
 */
using UnityEngine;
using System.Collections;

public class NGUI_Prestige : UI_PanelSingleton<NGUI_Prestige> {
	public GameObject m_prestigeBoardMgr;
	public GameObject m_prestigeBoardBackground;
	public GameObject m_title;
	public GameObject m_scoreIcon;
	public GameObject m_scoreLabel;
	public GameObject m_scrollBar;
	public GameObject m_prefabPrestigeItem;
	public GameObject m_backBtn;
	public GameObject m_uiGrid;
	public GameObject m_scrollPrestige;
	public ArrayList m_prestigeItems = new ArrayList();

	public NGUI_Prestige() {
		
	}
	
	// Use this for initialization
	void Awake () {
		base.Awake();
	}

	public override void InitEN() {
		if(GameConfig.m_gameLanguage == GameLanguage.EN) {
			m_title.GetComponent<UISprite>().spriteName = "Prestige-TitleEN";
			m_title.GetComponent<UISprite>().MakePixelPerfect();
			m_scoreIcon.GetComponent<UISprite>().spriteName = "Prestige-ScoreEN";
			// The English score icon moves to x = -40 and keeps its y; MakePixelPerfect resizes it
			// to the new sprite.
			m_scoreIcon.transform.localPosition = new Vector3(-40f, m_scoreIcon.transform.localPosition.y, 0f);
			m_scoreIcon.GetComponent<UISprite>().MakePixelPerfect();
			NGUITools.SetUIImageButtonSprite(m_backBtn, "Task-BackEN");
		} else if(GameConfig.m_gameLanguage == GameLanguage.CN) {
		}
	}
	// Use this for initialization
	void Start () {
		base.Start();
		// Adds to the existing onClick handlers instead of replacing them, as the garage's
		// assignment does.
		UIEventListener.Get(m_backBtn).onClick += BackBtnClick;
		Show();
		m_uiGrid.GetComponent<UIGrid>().enabled = true;
		SetBackBtnPos();
		SetDriverLevelPos();

		SetPrestigeItems();
		SetDriverLevel(PrestigeScore.GetPrestigeScore());
		SetPrestigeScore();
		
		Hide();
	}

	public void SetPrestigeScore() {
		m_scoreLabel.GetComponent<UILabel>().text = PrestigeScore.GetPrestigeScore().ToString();
	}

	public void SetDriverLevel(int score) {

	}

	public void SetPrestigeItems() {
		GameObject prestigeItem;
		int itemCount;
		// Only EN uses the English list; every other language falls back to the CN count.
		if(GameConfig.m_gameLanguage == GameLanguage.CN) {
			itemCount = MonoSingleton<PrestigeItemConfig>.instance.m_prestigeItemConfigCN.Count;
		} else if(GameConfig.m_gameLanguage == GameLanguage.EN) {
			itemCount = MonoSingleton<PrestigeItemConfig>.instance.m_prestigeItemConfigEN.Count;
		} else {
			itemCount = MonoSingleton<PrestigeItemConfig>.instance.m_prestigeItemConfigCN.Count;
		}

		for (int i = 0; i < itemCount; i++) {
			// Each item gets its own empty parent under the grid, named like "3-item", with unit
			// scale and the grid's layer; PrestigeItem.create then builds the prefab under it with
			// index i.
			prestigeItem = new GameObject ();
			prestigeItem.transform.parent = m_uiGrid.transform;
			prestigeItem.name = (i.ToString () + "-item");
			prestigeItem.transform.localScale = Vector3.one;
			prestigeItem.layer = m_uiGrid.layer;
			m_prestigeItems.Add (PrestigeItem.create (prestigeItem.transform, m_prefabPrestigeItem, i));
		}


		// Called only after every item has been created.
		MonoSingleton<PrestigeItemConfig>.instance.SortAll();

		// Nudges the scroll view 10 units up after the list is built.
		m_scrollPrestige.GetComponent<UIScrollView>().MoveRelative(new Vector3(0, 10, 0));


	}
	public void BackBtnClick(GameObject obj) {
		MonoSingleton<NGUI_Sound>.instance.PlaySound(SoundEnum.Button);
		// Hides the cover panel, shows and tweens in the Task panel, and then closes this panel.
		MonoSingleton<NGUI_CoverPanel>.instance.Hide();
		MonoSingleton<NGUI_Task>.instance.Show();
		MonoSingleton<NGUI_Task>.instance.ShowTween();
		MonoSingleton<NGUI_Prestige>.instance.Hide();

	}
	
	public void SetBackBtnPos() {
		
		// Same layout as the garage back button, but taken from the cover panel's width and
		// shifted 20 more: with width 1280 and sprite 100, x = -640 + 60 + 20 = -560.
		m_backBtn.transform.localPosition = new Vector3(-MonoSingleton<NGUI_CoverPanel>.instance.m_backgroundWidth / 2f + 
		                                                (m_backBtn.GetComponent<UIButton>().tweenTarget.GetComponent<UISprite>().width / 2f + 10f) + 20, -333, 0);
	}

	public void SetDriverLevelPos() {
	}

	public void PlayBackBtnTween() {
		m_backBtn.GetComponent<UIPlayTween>().Play(true);
	}

	public void PlayBackBtnTweenBack() {
		m_backBtn.GetComponent<UIPlayTween>().Play(false);
	}

	public override void ShowTween () {

		// 插屏广告
		switch (LorveRo.XQSystem.instance.Policy) {
		case LorveRo.XQSystem.ADPolicy.GG1:
			LorveRo.XQFullInsert.instance.showAD(null);
			break;
		case LorveRo.XQSystem.ADPolicy.GG2:
			LorveRo.XQFullInsert.instance.showAD(null);
			break;
		case LorveRo.XQSystem.ADPolicy.GG3:
			LorveRo.XQFullInsert.instance.showAD(null);
			break;
		default:
			break;
		}

		NGUI_GameState.m_gameState = NGUI_EGameState.Prestige;

		// All three tweens start on a later frame; the driver level ones do nothing.
		Invoke("PlayBackBtnTween", 0);
		Invoke("PlayDriverLevelTween", 0);
		Invoke("PlayPrestigeBoardTween", 0);
	}

	public override void HideTween () {
		Invoke("PlayBackBtnTweenBack", 0);
		Invoke("PlayDriverLevelTweenBack", 0);
		Invoke("PlayPrestigeBoardTweenBack", 0);
	}

	public void PlayDriverLevelTween() {
	}
	
	public void PlayDriverLevelTweenBack() {
	}

	public void PlayPrestigeBoardTween() {
		// Opening: the scale runs for 0.3 seconds at once, and the rotation starts at 0.3 seconds,
		// so it follows the scale. The same components serve both directions, so each call resets
		// these timings.
		m_prestigeBoardMgr.GetComponent<TweenScale>().duration = 0.3f;
		m_prestigeBoardMgr.GetComponent<TweenScale>().delay = 0f;
		m_prestigeBoardMgr.GetComponent<TweenRotation>().duration = 0.2f;
		m_prestigeBoardMgr.GetComponent<TweenRotation>().delay = 0.3f;
		m_prestigeBoardMgr.GetComponent<UIPlayTween>().Play(true);
	}
	
	public void PlayPrestigeBoardTweenBack() {
		m_prestigeBoardMgr.GetComponent<TweenScale>().duration = 0.3f;
		// Closing reverses the order: the rotation runs first for 0.2 seconds, and the scale waits
		// 0.2 seconds before shrinking the board.
		m_prestigeBoardMgr.GetComponent<TweenScale>().delay = 0.2f;
		m_prestigeBoardMgr.GetComponent<TweenRotation>().duration = 0.2f;
		m_prestigeBoardMgr.GetComponent<TweenRotation>().delay = 0f;
		m_prestigeBoardMgr.GetComponent<UIPlayTween>().Play(false);
	}


	// Update is called once per frame
	void Update () {
	
	}
}
