/*
 * Runs the continue-or-fail panel shown after a crash. ShowCollider chooses between this panel and
 * GameUI_Fail. While NGUI_GameState is Collider, Update shrinks m_slider over m_sliderAllTime
 * seconds and then falls through to the fail screen. Continuing either spends 800 gold or plays a
 * video or payment through LorveRo.XQVedio or LorveRo.XQPayManager, and those callbacks meet in
 * callback_Relive. m_EFailType keeps the last failure type so that a failed attempt can reopen the
 * panel for it. Hide sets Time.timeScale to 0, so the relive paths set it back to 1 after hiding.
 */
using UnityEngine;

public class GameUI_Collider : MonoSingleton<GameUI_Collider> {
	public GameObject m_bg;
	public GameObject m_continue;
	public GameObject m_exit;
	public GameObject m_title;
	public GameObject m_slider;

	public GameObject m_colliderMgr;

    /// <summary>
    /// Seconds spent in the Collider state; ShowCollider zeroes it, so each showing starts a fresh
    /// countdown.
    /// </summary>
    public float m_sliderTime = 0;
    /// <summary>
    /// Countdown length in seconds, since Update adds Time.deltaTime to m_sliderTime.
    /// </summary>
    public static float m_sliderAllTime = 10;
    public static float m_sliderLength = 345;  

    public GameObject m_ContinueByMedia_CN;
    public GameObject m_ContinueByMedia_EN;

    public GameObject ObjLLWX;
    public GameObject ObjOther;

    public UITexture m_ButtonPayOK;
    public UITexture m_ButtonPayCancel;

    public UITexture m_ButtonRelive;
    public UITexture m_ButtonVedio;
    public UITexture m_ButtonColse;

    public UITexture m_TexturePay;
    public UITexture m_TextureRelive;

    public GameObject ObjPrice;

    /// <summary>
    /// Failure type from the last ShowCollider call; callback_Relive(false) passes it back to
    /// reopen the panel.
    /// </summary>
    EFailType m_EFailType;

	/// <summary>
	/// The default 30 is replaced in Start by the derived speed.
	/// </summary>
	private float m_sliderSpeed = 30;
	void Awake() {
		base.Awake();
	}

	void Start() {
		base.Start();

        ObjLLWX.SetActive(false);
        ObjOther.SetActive(true);

		UIEventListener.Get(this.m_continue).onClick = ContinueClick;
		UIEventListener.Get(this.m_exit).onClick = ExitClick;

		// The bar loses m_sliderLength over the whole countdown: 345 / 10 = 34.5 width units per
		// second.
		m_sliderSpeed = m_sliderLength / m_sliderAllTime;
		m_sliderTime = 0;

        UIEventListener.Get(m_ContinueByMedia_CN).onClick = OnContinueByMedia;
        UIEventListener.Get(m_ContinueByMedia_EN).onClick = OnContinueByMedia;

        // Only the video-continue button for the current language stays active; any language other
        // than CN keeps the EN one.
        if (GameConfig.m_gameLanguage == GameLanguage.CN)
        {
            m_ContinueByMedia_EN.gameObject.SetActive(false);
        }
        else
        {
            m_ContinueByMedia_CN.gameObject.SetActive(false);
        }

    }

	public void InitEN() {
		NGUITools.SetSprite(m_title, "Collider-Title-EN");
		NGUITools.SetUIImageButtonSprite(m_continue, "Continue-Pay-EN");
		NGUITools.SetUIImageButtonSprite(m_exit, "Exit-Pay-EN");
	}

    /// <summary>
    /// Hides the panel, which pauses the game, and switches the state to InVedio so Update stops
    /// the countdown while the video plays. Success comes back through callbackVedioSuccess and
    /// failure through callbackPayFail.
    /// </summary>
    public void OnContinueByMedia(GameObject obj)
    {
        Hide();
        m_sliderTime = 0;
        NGUI_GameState.m_gameState = NGUI_EGameState.InVedio;
        LorveRo.XQVedio.instance.playAD(callbackVedioSuccess, callbackPayFail, LorveRo.XQVedio.VedioType.relive);
    }

	public void ContinueClick(GameObject obj) {
		// Costs 800 gold. With fewer coins the panel closes and GameUI_BuyPrompt opens instead; in
		// Normal mode its Cancel returns here through ShowTween.
		if (GameSave.instance.goldNum >= 800) {
			NGUI_GameState.m_gameState = NGUI_EGameState.InGame;
            m_sliderTime = 0;
			Hide();
			GameSave.instance.goldNum -= 800;
			// Must follow Hide, which sets timeScale to 0.
			Time.timeScale = 1;
			// Undoes what ShowCollider hid: the main UI and, through SendMessage, the on-screen
			// controls.
			MonoSingleton<GameUI_MainUI>.instance.m_mainUIMgr.SetActive(true);
			MonoSingleton<GameUI_Finish>.instance.m_controller.SendMessage("ShowControls");
            ResetPointManager.Instance().ResetPoint();
            LorveRo.XQUmengStatistics.instance.GameAnalytics_Buy("继续", 1, 800);
            LorveRo.XQUmengStatistics.instance.GameAnalytics_Use("继续", 1, 800);
        }
		else {
			Hide();
			MonoSingleton<GameUI_BuyPrompt>.instance.m_mgr.SetActive(true);
		}
	}

    /// <summary>
    /// Shared end of every continue attempt. true resumes play the same way ContinueClick does,
    /// without charging gold. false sets the state back to Collider and reopens the panel for
    /// m_EFailType through ShowCollider, which checks again for an available ad.
    /// </summary>
    public void callback_Relive(bool relive)
    {
        if(relive)
        {
            
            Hide();
            Time.timeScale = 1;
            m_sliderTime = 0;
            MonoSingleton<GameUI_MainUI>.instance.m_mainUIMgr.SetActive(true);
            MonoSingleton<GameUI_Finish>.instance.m_controller.SendMessage("ShowControls");
            ResetPointManager.Instance().ResetPoint();
            LorveRo.XQUmengStatistics.instance.GameAnalytics_Buy("看视频继续", 1, 0);
            LorveRo.XQUmengStatistics.instance.GameAnalytics_Use("看视频继续", 1, 0);
            NGUI_GameState.m_gameState = NGUI_EGameState.InGame;
        }
        else
        {
            NGUI_GameState.m_gameState = NGUI_EGameState.Collider;
            Debug.Log("callback_Relive = " + relive);
            
            ShowCollider(this.m_EFailType);
        }
    }
    public void payComplete()
    {
        Time.timeScale = 1;
        NGUI_GameState.m_gameState = NGUI_EGameState.InGame;
        m_sliderTime = 0;
        Hide();
        ResetPointManager.Instance().ResetPoint();
    }

	public bool Buy() {
        Debug.Log(" collider buy ");
		return true;
	}

	public void ExitClick(GameObject obj) {
        Debug.Log("ExitClick");
		// Resets the bar to its full width of 365 before handing over to GameUI_Fail.
		m_slider.GetComponent<UISprite>().width = 365;
		MonoSingleton<SceneTime>.instance.Reset();
		Hide();
		MonoSingleton<GameUI_Fail>.instance.ShowFail();
	}

	public void ShowCollider(EFailType type) {
		// Without an available ad, the panel is skipped entirely and the fail screen shows at
		// once. With an ad in Trial mode, the method returns without showing anything.
		bool haveRelive = LorveRo.XQVedio.instance.haveAD();
		if(!haveRelive)
		{
            Debug.Log("haveRelive");
			Hide();
			MonoSingleton<GameUI_Fail>.instance.ShowFail();
			return;
		}
		
		if (GameConfig.nGameMode == EGameMode.Trial) {
			return;
		}

		// The type is stored and the game runs at normal speed, so Update's deltaTime-based
		// countdown advances.
		m_EFailType = type;
		Time.timeScale = 1;
        m_sliderTime = 0;
		NGUITools.EnableButtons(this.m_colliderMgr, true);

        Debug.Log("m_EFailType = " + this.m_EFailType);
		switch (type) {
			case EFailType.Collider:
			case EFailType.CanNotMove:
                // In the Kid way the method returns with the state unchanged and no panel shown,
                // after the buttons above have already been enabled.
                if (Way.m_currentWay == EWay.Kid)
                {
                    return;
                }

                // The video buttons take the place of the paid continue button, which is hidden
                // together with its price.
                m_ContinueByMedia_EN.transform.localPosition = m_continue.transform.localPosition;
                m_ContinueByMedia_CN.transform.localPosition = m_continue.transform.localPosition;

                this.m_continue.gameObject.SetActive(false);
                ObjPrice.SetActive(false);

				MonoSingleton<GameUI_MainUI>.instance.m_mainUIMgr.SetActive(false);
				MonoSingleton<GameUI_Finish>.instance.m_controller.SendMessage("HideControls");
				NGUI_GameState.m_gameState = NGUI_EGameState.Collider;
				MonoSingleton<GameUI>.instance.m_background.SetActive(true);
				// Under the Normal or GG1 policy the panel stays hidden, but the state is still
				// Collider. Update therefore still runs the countdown and opens the fail screen
				// after m_sliderAllTime seconds.
				if (LorveRo.XQSystem.instance.Policy == LorveRo.XQSystem.ADPolicy.Normal || LorveRo.XQSystem.instance.Policy == LorveRo.XQSystem.ADPolicy.GG1) {
					m_colliderMgr.SetActive(false);
				}
				else {
					this.m_colliderMgr.SetActive(true);
					this.ShowTween();
				}

				GameSave.instance.SaveGameData();
				break;

			// A fall skips the continue offer and goes straight to GameUI_Fail.
			case EFailType.Fall:
                Debug.Log(" ShowCollider ");
				MonoSingleton<GameUI_MainUI>.instance.m_mainUIMgr.SetActive(false);
				MonoSingleton<GameUI_Finish>.instance.m_controller.SendMessage("HideControls");
				MonoSingleton<GameUI_Fail>.instance.ShowFail();
				GameSave.instance.SaveGameData();
				break;

			default:
				Debug.Log(" 失败类型错误 " + type);
				break;
		}
    }

	public void OnGui() {

	}

    public void callback_PaySuccess()
    {
        callback_Relive(false);
    }
	
	/// <summary>
	/// Reopens the panel at normal speed with its buttons enabled. It plays the bg tween when one
	/// is attached, then the shared background's tween; it does not reset m_sliderTime or the
	/// state.
	/// </summary>
	public void ShowTween() {
        Debug.Log("ShowTween");
		Time.timeScale = 1;
		m_colliderMgr.SetActive(true);
		MonoSingleton<GameUI>.instance.m_background.SetActive(true);
		NGUITools.EnableButtons(this.m_colliderMgr, true);
		UIPlayTween tween = m_bg.GetComponent<UIPlayTween>();
		if (tween){
            tween.Play(true);
        }
		MonoSingleton<GameUI>.instance.m_background.GetComponent<UIPlayTween>().Play(true);
	}

	public void Hide() {

		// Because this pauses the game, callers that resume play set Time.timeScale back to 1
		// after calling Hide.
		Time.timeScale = 0;
		MonoSingleton<GameUI>.instance.m_background.SetActive(false);
		m_colliderMgr.SetActive(false);
	}
	// Update is called once per frame
	void Update() {
		if (NGUI_GameState.m_gameState == NGUI_EGameState.Collider) 
        {
            m_sliderTime += Time.deltaTime;
            // Each frame the width is 365 − t × m_sliderSpeed. At t = 4 s and 34.5 per second that
            // gives (int)(365 − 138) = 227, and at t = 10 s the countdown ends at width 20.
            m_slider.GetComponent<UISprite>().width = (int)(365f - m_sliderTime*m_sliderSpeed);
            if (m_sliderTime >= m_sliderAllTime)
            {
                m_sliderTime = 0;
                Hide();
				MonoSingleton<GameUI_Fail>.instance.ShowFail();
            }
		}


	}

	/// <summary>
	/// Resumes play and uses up one stored relive.
	/// </summary>
	private void onPayRelive(GameObject obj)
	{
		callback_Relive(true);
		GameSave.instance.reliveCount--;
	}

    private void onPayVedio(GameObject obj)
    {
        Hide();
        m_sliderTime = 0;
        NGUI_GameState.m_gameState = NGUI_EGameState.InVedio;
        LorveRo.XQVedio.instance.playAD(callbackVedioSuccess, callbackPayFail, LorveRo.XQVedio.VedioType.relive);
    }
	
	private void onPayConfirm(GameObject obj)
	{
        Hide();
        m_sliderTime = 0;
        NGUI_GameState.m_gameState = NGUI_EGameState.InVedio;
        LorveRo.XQPayManager.instance.pay(callbackPaySuccess, callbackPayFail, LorveRo.XQPayManager.PayType.relive);
	}
	
	private void onPayCancel(GameObject obj)
	{
        ExitClick(null);
	}

    public void callbackVedioSuccess()
    {
        callback_Relive(true);
    }

    /// <summary>
    /// Counts the bought relive and shows a toast. It then calls callback_PaySuccess, which calls
    /// callback_Relive(false), so the panel reopens rather than play resuming.
    /// </summary>
    public void callbackPaySuccess()
    {
        GameSave.instance.reliveCount++;
        LorveRo.XQPopUpRate.instance.showToast("已成功购买复活道具");
        if (MonoSingleton<GameUI_Collider>.instance != null)
        {
            MonoSingleton<GameUI_Collider>.instance.callback_PaySuccess();
        }
    }

    /// <summary>
    /// Used as the failure callback for both the video and the payment; it reopens the panel for
    /// m_EFailType.
    /// </summary>
    public void callbackPayFail()
    {
        callback_Relive(false);
    }
}
