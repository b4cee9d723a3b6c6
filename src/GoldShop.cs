/*
 * Runs the gold shop panel. It shows the saved gold count, adds purchased gold to the save, and
 * handles the back button, which reopens the screen under the shop for the current game mode and
 * UI state. Awake hides the remove-ad and restore buttons and attaches their click handlers before
 * calling the base Awake. callback_removeAD later shows or hides both buttons from the XQADSave
 * enableAD flag. Start positions the back button, attaches its handler and fills the gold label.
 */
using UnityEngine;
using StarMath;
using LorveRo;

public class GoldShop : UI_PanelSingleton<GoldShop>
{
    public GameObject m_backBtn;
    public GameObject m_title;
    public GameObject m_goldNum;
    /// <summary>
    /// Gold that payComplete adds to the save; it must be set before payComplete runs, and at 0 the
    /// save is unchanged but the label is still refreshed.
    /// </summary>
    public int m_boughtGold = 0;
    /// <summary>
    /// Read only in Normal mode while in the Task state: when true, the back button just re-enables
    /// the task buttons instead of reopening the level or mode views.
    /// </summary>
    public bool m_isFromGold = false;

    public UIButton     m_ButtonRemoveAD;
    public UIButton     m_ButtonRestore;

    public GameObject m_Shadow;

    #region BoarEvent
    /// <summary>
    /// The label is refreshed before Show so the panel opens with the current saved amount.
    /// </summary>
    public void InitAndShow() {
        InitGoldNum();
        Show();
    }

   

    public override void InitEN() {
        if (GameConfig.m_gameLanguage == GameLanguage.EN) {
            NGUITools.SetSprite(m_title, "titleen");
            NGUITools.SetUIImageButtonSprite(m_backBtn, "Task-BackEN");
        }
    }
	#endregion
    public override void HideTween()
    {
    }
    public override void ShowTween()
    {
    }

	void Awake () 
    {
        m_Shadow.gameObject.SetActive(false);
        // Both buttons must be assigned; if either is missing, no handlers are attached here and
        // callback_removeAD does nothing.
        if( m_ButtonRemoveAD != null && m_ButtonRestore != null )
        {
            UIEventListener.Get(m_ButtonRemoveAD.gameObject).onClick += OnRemoveAD;
            UIEventListener.Get(m_ButtonRestore.gameObject).onClick += OnRestore;
            // Both stay hidden until callback_removeAD chooses their state.
            m_ButtonRemoveAD.gameObject.SetActive(false);
            m_ButtonRestore.gameObject.SetActive(false);
        }

        base.Awake();
	}

    void OnRemoveAD( GameObject obj ) {
        PayManager.instance.OnPayRemoveAD();
    }

    void OnRestore( GameObject obj ) {
        PayManager.instance.OnPayRestore();
    }

    /// <summary>
    /// Shows both buttons when enableAD is true and hides both otherwise.
    /// </summary>
    public void callback_removeAD() {
        if( m_ButtonRemoveAD != null && m_ButtonRestore != null ) {
            if( XQADSave.instance.enableAD ) {
                m_ButtonRemoveAD.gameObject.SetActive(true);
                m_ButtonRestore.gameObject.SetActive(true);
            } else {
                m_ButtonRemoveAD.gameObject.SetActive(false);
                m_ButtonRestore.gameObject.SetActive(false);
            }
        }
    }
	void Start () 
    {
        base.Start();
        SetBackBtnPos();
        UIEventListener.Get(m_backBtn).onClick += BackBtnClick;
        InitGoldNum();
	}

    public void InitGoldNum()
    {              
        m_goldNum.GetComponent<UILabel>().text = GameSave.instance.goldNum.ToString();
    }

    public void payComplete()
    { 
        // Example: saved 120 with m_boughtGold 50 gives 170, which is saved and shown.
        GameSave.instance.goldNum = GameSave.instance.goldNum + m_boughtGold;
        m_goldNum.GetComponent<UILabel>().text = GameSave.instance.goldNum.ToString();
    }

    public void SetBackBtnPos() 
    {
        // The left edge of the button sits 10 units inside the left edge of the background, with y
        // fixed at -310. Example: background 960 and sprite 80 give x = -480 + 40 + 10 = -430.
        m_backBtn.transform.localPosition = new Vector3(-m_backgroundWidth / 2f + m_backBtn.GetComponent<UIButton>().tweenTarget.GetComponent<UISprite>().width / 2f + 10,-310,0);
    }

    public void BackBtnClick(GameObject obj)
    {
        MonoSingleton<NGUI_Sound>.instance.PlaySound(SoundEnum.Button);
        // The shop is hidden first, then the underlying screen is restored below.
        Hide();

        if (GameConfig.nGameMode == EGameMode.Normal)         //模式战
        {
            // These are separate checks, but the state holds one value, so at most one branch
            // runs.
            if (NGUI_GameState.m_gameState == NGUI_EGameState.Garage)
            {
                MonoSingleton<NGUI_Garage>.instance.Show();
                MonoSingleton<NGUI_Garage>.instance.EnableCamera();
                NGUITools.EnableButtons(MonoSingleton<NGUI_Garage>.instance.m_mgr, true);
            }
            if (NGUI_GameState.m_gameState == NGUI_EGameState.Collider)
            {
                MonoSingleton<GameUI_Collider>.instance.ShowTween();
            }
            if (NGUI_GameState.m_gameState == NGUI_EGameState.Task)
            {
				if(m_isFromGold){
					NGUITools.EnableButtons(MonoSingleton<NGUI_Task>.instance.m_mgr, true);
				}else{
	                // If both boards are active, both actions run.
	                if (MonoSingleton<NGUI_Task>.instance.m_middleTaskBoarMgr.activeInHierarchy)		//关卡选择器
	                {
						UnlockLevelLayer.instance.showLayer();
	                }
	                if (MonoSingleton<NGUI_Task>.instance.m_modeBoardMgr.activeInHierarchy)			//模式选择器
	                {
						MonoSingleton<NGUI_Task>.instance.m_miniBuyPromptMgr.SetActive(true);
	                }
				}

            }
        }
        else if (GameConfig.nGameMode == EGameMode.Trial)
        {
            MonoSingleton<GameUI_Trial>.instance.ShowTrial();
        }


    }

	// Update is called once per frame
	void Update ()
    {
	
	}
}
