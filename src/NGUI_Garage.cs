/*
 * Runs the garage panel, where one of three vehicles is picked and unlocked. Start builds
 * everything once with the panel shown: it wires the back and gold-buy buttons, places them from
 * the background width, creates the vehicle entries, and then hides the panel. ShowTween runs on
 * each opening: it may show an ad, marks the Garage state, redraws the description and border for
 * the current vehicle, resets the camera and plays the background tween forward. HideTween plays
 * that tween backward. m_currentExcavator is the shared selection that SetDesc writes and the
 * display, buy and payment methods read.
 */
using UnityEngine;
using System.Collections;

public class NGUI_Garage : UI_PanelSingleton<NGUI_Garage> {
	public GameObject m_dikuang;
	public GameObject m_dibuGold;
	public GameObject m_dibuGoldBackground;
	public GameObject m_dibuGoldBuy;
	public GameObject m_dibuGoldNum;
	public GameObject m_uiGrid;
	public GameObject m_scrollView;
	public GameObject m_backBtn;
	public GameObject m_prefabExcavator;
	public GameObject m_desc;
	public GameObject m_2dCamera;
	public GameObject m_3dCamera;
	public Camera _camera3D;
	public float m_indexWidth;
	/// <summary>
	/// Serves both as an EPlayerType value and as an index into m_arrExcavator, so it must stay
	/// within the three entries that InitExcavator creates.
	/// </summary>
	public int m_currentExcavator;
	public ArrayList m_arrExcavator = new ArrayList();

	public override void InitEN() {
		if(GameConfig.m_gameLanguage == GameLanguage.EN) {
			NGUITools.SetUIImageButtonSprite(m_backBtn, "Task-BackEN");
		}
	}

	public void EnableCamera() {
		m_3dCamera.SetActive(true);
	}

	public void DisableCamera() {
		m_3dCamera.SetActive(false);
	}

	public void ShowExcavatorTween() {
		// Each entry is taken as 180 units tall, so index 2 scrolls to y = 360; this constant has
		// to match the grid's cell spacing.
		float indexDistance = m_currentExcavator * 180f;
		UIScrollView scrollView = m_scrollView.GetComponent<UIScrollView>();
		scrollView.MoveToPoint(new Vector3(0, indexDistance, 0));
	}

	public override void HideTween() {
		// Buttons go off before the background slides out, so no click lands during the backward
		// tween.
		NGUITools.EnableButtons(m_background, false);
		Invoke("PlayBackgroundTweenBack", 0);
	}

	public override void ShowTween() {
		GameConfig.ShowAD = true;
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
		NGUI_GameState.m_gameState = NGUI_EGameState.Garage;
		NGUITools.EnableButtons(m_background, true);
		// Reapplies the stored selection, so the description and border match the vehicle last
		// chosen.
		SetDesc(m_currentExcavator);
		ShowBoarder();
		
		MonoSingleton<EasyTouchMyInput>.instance.ReSetCamera();
		Invoke("PlayBackgroundTween", 0);
	}

	public void PlayBackgroundTween() {
		m_background.GetComponent<UIPlayTween>().Play(true);
	}

	public void PlayBackgroundTweenBack() {
		m_background.GetComponent<UIPlayTween>().Play(false);
	}

	// Use this for initialization
	void Awake () {
		base.Awake();
	}
	
	// Use this for initialization
	void Start () {
		
		base.Start();
		// Setup runs with the panel shown, and Hide at the end of Start leaves it closed until
		// ShowTween is called.
		Show();


		_camera3D = m_3dCamera.GetComponent<Camera>();

		UIEventListener.Get(m_backBtn).onClick = BackBtnClick;
		UIEventListener.Get(m_dibuGoldBuy).onClick = DibuGoldBtnClick;

		m_dibuGold.SetActive(false);
		InitGold();

		// Starts the selection at the first vehicle.
		SetDesc(0);
		SetBackBtnPos();
		SetDibuGoldPos();
		

		InitExcavator();

		m_uiGrid.GetComponent<UIGrid>().enabled = true;
		// Keeps x and sets the grid's y to one cellHeight.
		m_uiGrid.transform.localPosition = new Vector3(m_uiGrid.transform.localPosition.x , m_uiGrid.GetComponent<UIGrid>().cellHeight * 1, 0);

		ShowBoarder();
		Hide();
	}

	/// <summary>
	/// Turns on only the border of the entry at m_currentExcavator; if the index is out of range,
	/// no border shows.
	/// </summary>
	public void ShowBoarder() {
		for(int i = 0; i < m_arrExcavator.Count; i++) {
			Excavator excavator = (Excavator)(m_arrExcavator[i]);
			if(i == m_currentExcavator) {
				excavator.m_boarder.SetActive(true);
			} else {
				excavator.m_boarder.SetActive(false);
			}
		}
	}

	public void InitExcavator() {
		for(int i = 0; i < 3; i++) {
			// Indices 0 to 2 go to Excavator.create, and the same numbers are cast to EPlayerType
			// elsewhere.
			m_arrExcavator.Add(Excavator.create(m_uiGrid.transform, m_prefabExcavator, i));
		}
	}



	public void DibuGoldBtnClick(GameObject obj) {
		MonoSingleton<NGUI_Sound>.instance.PlaySound(SoundEnum.Button);

		MonoSingleton<GoldShop>.instance.InitAndShow();
		DisableCamera();
		// The 3D camera and the manager's buttons stay off while the gold shop is open;
		// EnableCamera brings the camera back.
		NGUITools.EnableButtons(MonoSingleton<NGUI_Garage>.instance.m_mgr, false);
	}

	public void BuybuyClick(GameObject obj) {
		// Acts only on a locked vehicle: the prompt runs on the next frame and HideBuyPrompt turns
		// the buttons back on after 2 seconds.
		if(GameSave.instance.GetPlayerState((EPlayerType)m_currentExcavator) == GameSave.EPlayerState.Lock) {
			MonoSingleton<NGUI_Sound>.instance.PlaySound(SoundEnum.Button);
			NGUITools.EnableButtons(m_background, false);
			Invoke("ShowBuyPrompt", 0);
			Invoke("HideBuyPrompt", 2);
		}
	}

	public void ShowBuyPrompt() {

	}

	public void HideBuyPrompt() {
		NGUITools.EnableButtons(m_background, true);
	}

	public void SetBackBtnPos() {

		// Left edge of the background plus half the button sprite and a 10 unit margin: with width
		// 1280 and sprite 100, x = -640 + 60 = -580.
		m_backBtn.transform.localPosition = new Vector3(-m_backgroundWidth / 2f + 
		                                               (m_backBtn.GetComponent<UIButton>().tweenTarget.GetComponent<UISprite>().width / 2f + 10f), -310, 0);
	}

	public void SetDibuGoldPos() {
		// Right edge minus half the gold background and a 40 unit margin: with width 1280 and
		// sprite 200, x = 640 - 140 = 500.
		m_dibuGold.transform.localPosition = new Vector3(MonoSingleton<NGUI_Garage>.instance.m_backgroundWidth / 2f - 
		                                          (m_dibuGoldBackground.GetComponent<UISprite>().width / 2f + 40f), -318, 0);
	}

	/// <summary>
	/// The index is stored even when no sprite matches it, for example for another language;
	/// MakePixelPerfect then only resizes the current sprite.
	/// </summary>
	public void SetDesc(int index) {
		m_currentExcavator = index;
		if(GameConfig.m_gameLanguage == GameLanguage.CN) {
			if(m_currentExcavator == (int)(EPlayerType.Mini)) {
				m_desc.GetComponent<UISprite>().spriteName = "SmallDescCN";
			} else if(m_currentExcavator == (int)(EPlayerType.Normal)) {
				m_desc.GetComponent<UISprite>().spriteName = "MiddleDescCN";
			} else if(m_currentExcavator == (int)(EPlayerType.Huge)) {
				m_desc.GetComponent<UISprite>().spriteName = "HugeDescCN";
			}
		} else if(GameConfig.m_gameLanguage == GameLanguage.EN) {
			if(m_currentExcavator == (int)(EPlayerType.Mini)) {
				m_desc.GetComponent<UISprite>().spriteName = "SmallDescEN";
			} else if(m_currentExcavator == (int)(EPlayerType.Normal)) {
				m_desc.GetComponent<UISprite>().spriteName = "MiddleDescEN";
			} else if(m_currentExcavator == (int)(EPlayerType.Huge)) {
				m_desc.GetComponent<UISprite>().spriteName = "HugeDescEN";
			}
		}
		m_desc.GetComponent<UISprite>().MakePixelPerfect();
	}

	public void ShowBuy() {
		if(GameSave.instance.GetPlayerState((EPlayerType)m_currentExcavator) == GameSave.EPlayerState.Lock) {
		} else {
			LorveRo.PayManager.instance.PayForMoney(gameObject, string.Empty, "gas", string.Empty);
		}
	}

	public void payComplete(){
		// Relies on m_currentExcavator being unchanged since the purchase began; it saves the
		// unlock and then updates that entry.
		GameSave.instance.SetPlayerState((EPlayerType)m_currentExcavator, GameSave.EPlayerState.UnLock);
		((Excavator)m_arrExcavator[m_currentExcavator]).SetBought();
	}

	public bool Buy() {
		return true;
	}

	void OnGUI() {
	}

	public void InitGold() {
		// The counter's start value, end value and label all take the saved gold, so the three
		// agree.
		m_dibuGoldNum.GetComponent<NumberChange>().m_goldNum = GameSave.instance.goldNum;
		m_dibuGoldNum.GetComponent<NumberChange>().m_goldNumEnd = GameSave.instance.goldNum;
		m_dibuGoldNum.GetComponent<UILabel>().text = GameSave.instance.goldNum.ToString();
	}



	public void BackBtnClick(GameObject obj) {
		MonoSingleton<NGUI_Sound>.instance.PlaySound(SoundEnum.Button);
		MonoSingleton<NGUI_CoverPanel>.instance.Show();
		// The cover panel appears at once and tweens in 0.5 seconds later, while this panel's
		// HideTween plays.
		MonoSingleton<NGUI_CoverPanel>.instance.Invoke("ShowTween", 0.5f);

		MonoSingleton<NGUI_Garage>.instance.HideTween();

		MonoSingleton<NGUI_Prestige>.instance.Hide();

		MonoSingleton<NGUI_CoverPanel>.instance.HideExcavator();

		Hide();
	}

	// Update is called once per frame
	void Update () {
	}
}
