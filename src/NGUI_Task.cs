/*
 * Runs the task-selection panel: a mode board, a way board, a two-page board of sixteen task
 * buttons, a driver-level badge, a gold counter and two purchase prompts. Start builds every item
 * once, wires the click handlers and sizes or positions widgets from the shared background width
 * before any zero-delay tweens run. ShowTween and BackBtnClick move between the boards according
 * to the static m_currentTask, which carries the step from one showing of the panel to the next.
 * The mini prompt either spends gold to unlock the second mode or falls back to the main buy
 * prompt, which leads to the gold shop. Update turns the task scroll position into the active dot
 * of the page indicator.
 */
using UnityEngine;
using System.Collections;
using LorveRo;

/// <summary>
/// Navigation step of the panel; BackBtnClick and ShowTween branch on it, and Challenge is handled
/// as a no-op in both.
/// </summary>
public enum ETask
{
	Mode,
	Way,
	Task,
	Challenge,
}

public class NGUI_Task : UI_PanelSingleton<NGUI_Task>
{
    public GameObject m_title;
	public GameObject m_backBtn;
    public GameObject m_prestigeBtn;

	//middle
    public GameObject m_middleUITaskGrid;
    public GameObject m_middleScrollTask;
	public GameObject m_middleTaskBoarMgr;
    public GameObject m_middleTaskPrefab;
    /// <summary>
    /// Holds the TaskButton instances made by CreateTask, in index order 0 to 15; callers cast each
    /// element back to TaskButton.
    /// </summary>
    public ArrayList m_middleTaskButtons = new ArrayList();

    public bool m_bShowMiddle = false;
    public float m_scrollTaskInitPosX;

	//DriverLevel
	public GameObject m_driverLevelMgr;
	public GameObject m_driverLevelBackground;
	public GameObject m_driverLevelLevel;
	public GameObject m_driverLevelTitle;
	public GameObject m_driverLevelHuman;

	//mode
	public GameObject m_modeBoardMgr;
	public GameObject m_modeTitle;
	public GameObject m_modeUIGrid;
	public GameObject m_modePrefab;
    public ArrayList m_modeButtons = new ArrayList();

    //way
	public GameObject m_wayBoardMgr;
	public GameObject m_wayUIGrid;
	public GameObject m_wayPrefab;
    public GameObject m_wayScrollWay;
    public ArrayList m_wayButtons = new ArrayList();

    //mini
    public GameObject m_miniBuyPromptMgr;
    public GameObject m_miniBuyPromptBg;
    public GameObject m_miniBuyPromptOK;
    public GameObject m_miniBuyPromptCancel;
    public GameObject m_miniBuyPromptTitle;
    public GameObject m_miniBuyPromptContent;
    public GameObject m_miniBuyPromptClose;


	//buyPrompt
    public GameObject m_dibuGold;
    public GameObject m_dibuGoldBackground;
    public GameObject m_dibuGoldBuy;
    public GameObject m_dibuGoldNum;
    public GameObject m_buyPromptBuy;
    public GameObject m_buypromptCancel;
    public GameObject m_buyPromptContent;

    //static
    public static ETask m_currentTask = ETask.Mode;

    public PageNumMgr m_PageNumMgr;

    public GameObject m_buyPromptMgr;
    public GameObject m_buyPromptBg;

    public Vector3 m_firstPagePos;
    /// <summary>
    /// Filled from the task grid's cellWidth by GetPageWidth during Start; it stays 0 until then.
    /// </summary>
    public float m_pageWidth = 0;

	void Awake()
	{
        base.Awake();
	}

    void Start()
    {
        base.Start();

        // On the first login the panel starts hidden; otherwise it shows and its tweens are queued
        // with zero delay, so they run after the positioning calls later in this method.
        if (NGUI_PanelManager.m_isFirstLogin)
        {
            Hide();
        }
        else
        {
            Show();
            ShowTween();
        }


		UIEventListener.Get(m_backBtn).onClick += BackBtnClick;
        UIEventListener.Get(m_prestigeBtn).onClick += PrestigeBtnClick;
        UIEventListener.Get(m_dibuGoldBuy).onClick += DibuBuyClick;

        // Plain assignment replaces any handler already on these buttons, while the three lines
        // above add to existing ones.
        UIEventListener.Get(m_buyPromptBuy).onClick = BuyClick;
        UIEventListener.Get(m_buypromptCancel).onClick = CancelClick;

        UIEventListener.Get(m_miniBuyPromptOK).onClick = MiniBuyPromptOKClick;
        UIEventListener.Get(m_miniBuyPromptCancel).onClick = MiniBuyPromptCancelClick;
        UIEventListener.Get(m_miniBuyPromptClose).onClick = MiniBuyPromptCloseClick;

        m_dibuGold.SetActive(false);

        // Sets the back button tween endpoints; it must run before the queued PlayBackBtnTween
        // fires.
        SetBackBtnPos();

        SetModeItem();
        SetWayItem();

        CreateTask();

        GetPageWidth();

		SetDriverLevel(PrestigeScore.GetPrestigeScore());
		SetDriverLevelPos();

		SetMgrWidth();

		InitGoldNum();

        // Stretches the buy prompt's backdrop to the same background width used for the boards.
        m_buyPromptBg.GetComponent<UISprite>().width = (int)MonoSingleton<NGUI_Task>.instance.m_backgroundWidth;
    }
	 /// <summary>
	 /// Main buy prompt, Buy: turns off the garage camera, closes the prompt and opens the gold
	 /// shop.
	 /// </summary>
	 public void BuyClick(GameObject obj)
    {
        MonoSingleton<NGUI_Sound>.instance.PlaySound(SoundEnum.Button);

        MonoSingleton<NGUI_Garage>.instance.DisableCamera();
        m_buyPromptMgr.SetActive(false);
        MonoSingleton<GoldShop>.instance.InitAndShow();
    }
    /// <summary>
    /// Main buy prompt, Cancel: after closing, it restores what led here, the unlock layer if the
    /// task board is up, or the mini prompt if the mode board or garage is up; both of the last two
    /// can fire together.
    /// </summary>
    public void CancelClick(GameObject obj)
    {
        MonoSingleton<NGUI_Sound>.instance.PlaySound(SoundEnum.Button);

        m_buyPromptMgr.SetActive(false);

        if (MonoSingleton<NGUI_Task>.instance.m_middleTaskBoarMgr.activeInHierarchy)
        {
            UnlockLevelLayer.instance.showLayer();
        }

        if (MonoSingleton<NGUI_Task>.instance.m_modeBoardMgr.activeInHierarchy)
        {
            m_miniBuyPromptMgr.SetActive(true);
        }

		if(MonoSingleton<NGUI_Garage>.instance.m_mgr.activeInHierarchy){
			m_miniBuyPromptMgr.SetActive(true);
		}
    }
    /// <summary>
    /// Gold counter buy button: flags the shop as opened from the counter before showing it, and
    /// locks the garage buttons while the shop is open.
    /// </summary>
    public void DibuBuyClick(GameObject obj)
    {
        MonoSingleton<NGUI_Sound>.instance.PlaySound(SoundEnum.Button);

        MonoSingleton<GoldShop>.instance.m_isFromGold = true;
        MonoSingleton<GoldShop>.instance.InitAndShow();

		NGUITools.EnableButtons(MonoSingleton<NGUI_Garage>.instance.m_mgr, false);
    }
    public void CreatePageNum()
    {
    }
    /// <summary>
    /// Unlock price is 3800 gold: with 4000 gold the player keeps 200, the mini player state is
    /// saved as unlocked, garage excavator 1 is marked bought and mode item 1 is redrawn. With
    /// less, the mini prompt is swapped for the main buy prompt.
    /// </summary>
    public void MiniBuyPromptOKClick(GameObject obj)
    {
        MonoSingleton<NGUI_Sound>.instance.PlaySound(SoundEnum.Button);

        if (GameSave.instance.goldNum >= 3800)
        {
            GameSave.instance.goldNum -= 3800;
            GameSave.instance.SetPlayerState(EPlayerType.Mini, GameSave.EPlayerState.UnLock);
            m_miniBuyPromptMgr.SetActive(false);

            Excavator excavator = (Excavator)MonoSingleton<NGUI_Garage>.instance.m_arrExcavator[1];
            excavator.SetBought();

            UpdateModeItem(1);
			// Buttons were disabled while the prompt was up; they are re-enabled only on panels
			// that are currently active.
			if (MonoSingleton<NGUI_Task>.instance.m_mgr.activeInHierarchy) {
				NGUITools.EnableButtons(MonoSingleton<NGUI_Task>.instance.m_mgr, true);
			}
			if(MonoSingleton<NGUI_Garage>.instance.m_mgr.activeInHierarchy){

				NGUITools.EnableButtons(MonoSingleton<NGUI_Garage>.instance.m_mgr, true);
			}
        }
        else {
            MonoSingleton<NGUI_Task>.instance.m_miniBuyPromptMgr.SetActive(false);
            MonoSingleton<NGUI_Task>.instance.m_buyPromptMgr.SetActive(true);
        }
    }
    /// <summary>
    /// Close only dismisses the mini prompt, re-enabling buttons on whichever of this panel and the
    /// garage is active.
    /// </summary>
    public void MiniBuyPromptCloseClick(GameObject obj)
    {
        MonoSingleton<NGUI_Sound>.instance.PlaySound(SoundEnum.Button);

        if (MonoSingleton<NGUI_Task>.instance.m_mgr.activeInHierarchy)
        {
            NGUITools.EnableButtons(MonoSingleton<NGUI_Task>.instance.m_mgr, true);
        }
		if(MonoSingleton<NGUI_Garage>.instance.m_mgr.activeInHierarchy){
			NGUITools.EnableButtons(MonoSingleton<NGUI_Garage>.instance.m_mgr, true);
		}

        MonoSingleton<NGUI_Task>.instance.m_miniBuyPromptMgr.SetActive(false);
    }
    /// <summary>
    /// This button opens a share with text picked by language; for languages other than CN and EN
    /// it only plays the click sound.
    /// </summary>
    public void MiniBuyPromptCancelClick(GameObject obj)
    {
        MonoSingleton<NGUI_Sound>.instance.PlaySound(SoundEnum.Button);

		if (GameConfig.m_gameLanguage == GameLanguage.CN)
        {
			XQUMengSocial.instance.openShare(("非常真实的3D模拟游戏《挖掘机大师3D》，不用去XX技校了，手机上想玩就能玩，一起来试试吧。"), ShareType.ShareExcavator);
		}
		else if (GameConfig.m_gameLanguage == GameLanguage.EN)
        {
			XQUMengSocial.instance.openShare(("In\u00A0the\u00A0game\u00A0you\u00A0can\u00A0challenge\u00A0the\u00A0same\u00A0task\u00A0of\u00A0\u00A0'World\u00A0Excavator\u00A0Championship'."), ShareType.ShareExcavator);
        }
    }
	/// <summary>
	/// Gives the mode and way boards the shared background width so they span the screen.
	/// </summary>
	public void SetMgrWidth()
	{
		m_modeBoardMgr.GetComponent<UISprite>().width = (int)m_backgroundWidth;
		m_wayBoardMgr.GetComponent<UISprite>().width = (int)m_backgroundWidth;
	}

	public void SetWayScrollPos()
	{
		Debug.Log("SetWayScrollPos");

        // Scrolls the way list to a fixed point at y 1000.
        m_wayScrollWay.GetComponent<UIScrollView>().MoveToPoint(new Vector3(0, 1000, 0));
	}

	public void SetDriverLevelPos()
	{
		// Pins the badge to the right edge: x = backgroundWidth/2 - spriteWidth/2 - 30, so a
		// 1280-wide background and a 200-wide sprite give 640 - 100 - 30 = 510; y sits the
		// sprite's bottom edge at -366.
		m_driverLevelMgr.transform.localPosition = new Vector3(MonoSingleton<NGUI_Task>.instance.m_backgroundWidth / 2 - m_driverLevelBackground.GetComponent<UISprite>().width / 2f -30,
            -366 + m_driverLevelBackground.GetComponent<UISprite>().height / 2f, 0);
		// Copying the same x into both tween endpoints means the position tween cannot move the
		// badge sideways.
		m_driverLevelMgr.GetComponent<TweenPosition>().from.x = m_driverLevelMgr.transform.localPosition.x;
		m_driverLevelMgr.GetComponent<TweenPosition>().to.x = m_driverLevelMgr.transform.localPosition.x;
	}
	public void PlayDriverLevelTween()
	{
		m_driverLevelMgr.GetComponent<UIPlayTween>().Play(true);
	}
	public void PlayDriverLevelTweenBack()
	{
		m_driverLevelMgr.GetComponent<UIPlayTween>().Play(false);
	}
	public void GetPageWidth()
	{
		m_pageWidth = m_middleUITaskGrid.GetComponent<UIGrid>().cellWidth;
	}
    /// <summary>
    /// Always builds exactly two mode items, indexes 0 and 1; UpdateModeItem(1) after the mini
    /// purchase relies on index 1 existing.
    /// </summary>
    public void SetModeItem()
    {
        for (int i = 0; i < 2; i++)
        {
            Mode mode = Mode.create(m_modeUIGrid.transform, m_modePrefab, i);
            m_modeButtons.Add(mode);
        }
    }
    /// <summary>
    /// Re-runs Init on an existing mode item so it reflects changed unlock state; index must be 0
    /// or 1.
    /// </summary>
    public void UpdateModeItem(int index)
    {
        Mode mode = (Mode)m_modeButtons[index];
        mode.Init(index);
    }
    public void SetWayItems()
    {
        for (int i = 0; i < m_wayButtons.Count; i++)
        {
			Way way = (Way)m_wayButtons[i];
            way.SetItems();
        }
    }
    /// <summary>
    /// Creates GameConfig.m_wayNum way items, then enables the UIGrid so it lays them out.
    /// </summary>
    public void SetWayItem()
    {
        for (int i = 0; i < GameConfig.m_wayNum; i++)
        {
            Way way = Way.create(m_wayUIGrid.transform, m_wayPrefab, i);
            m_wayButtons.Add(way);
        }
        m_wayUIGrid.GetComponent<UIGrid>().enabled = true;
    }

    /// <summary>
    /// Destroys each button's GameObject, then empties the list so ShowTask and later casts see no
    /// stale entries.
    /// </summary>
    public void DestroyTaskButton()
    {
        for (int i = 0; i < m_middleTaskButtons.Count; i++)
        {
            Object.Destroy(((TaskButton)m_middleTaskButtons[i]).gameObject);
        }

        m_middleTaskButtons.Clear();
    }

    /// <summary>
    /// Starts the forward tween and activates the board.
    /// </summary>
    public void ShowLevels()
    {
		m_middleTaskBoarMgr.GetComponent<UIPlayTween>().Play(true);
        m_middleTaskBoarMgr.SetActive(true);
    }

    public void HideTask()
    {
        m_middleTaskBoarMgr.SetActive(false);
    }

    /// <summary>
    /// With reset, the scroll view is reset, the grid re-laid out, and the jump to the current
    /// level and the recentring are queued with zero delay so they run after this call returns.
    /// </summary>
    public void SetTaskItem(bool reset = true)
    {
        ShowTask();

        if (reset)
        {
            Reposition();
            ArrangeGrid();
            // Passing false only refreshes the buttons and shows the board, keeping the current
            // scroll page.
            Invoke("MoveToCurrentIndex", 0);
            Invoke("Recenter", 0);
        }
    }
	
	/// <summary>
	/// Refreshes every task button from its own stored index before the board becomes visible.
	/// </summary>
	public void ShowTask()
	{
		TaskButton.CheckIsShow();
		
		for (int i = 0; i < m_middleTaskButtons.Count; i++)
		{
			TaskButton taskButton = (TaskButton)m_middleTaskButtons[i];
			taskButton.UpdateButton(taskButton.m_index);
		}

        m_bShowMiddle = true;

        ShowLevels();
	}

    /// <summary>
    /// Builds two page containers under the grid, each holding eight buttons in two rows of four;
    /// the grid then lays out the pages, not the buttons.
    /// </summary>
    public void CreateTask()
    {
        TaskButton.CheckIsShow();

        GameObject pageLeft = new GameObject("page0");
        GameObject pageRight = new GameObject("page1");

        pageLeft.transform.parent = m_middleUITaskGrid.transform;
        pageRight.transform.parent = m_middleUITaskGrid.transform;

        float fWidth = m_middleUITaskGrid.GetComponent<UIGrid>().cellWidth;
        float fHeight = m_middleUITaskGrid.GetComponent<UIGrid>().cellHeight;
        pageLeft.transform.localScale = Vector3.one;
        pageRight.transform.localScale = Vector3.one;

        for (int i = 0; i < 16; ++i)
        {
            TaskButton button = TaskButton.create(m_middleUITaskGrid.transform, m_middleTaskPrefab, i);

            if (i < 8)
            {
                button.transform.parent = pageLeft.transform;
                // Columns sit at -3W/8, -W/8, W/8 and 3W/8 of the cell width W; button 5 gets
                // column 1, so x = -W/8, and row i/4 = 1, so y = -H/4.
                button.transform.localPosition = new Vector3(-fWidth * 3 / 8 + (i % 4) * fWidth / 4, ((i / 4) == 0 ? 1 : -1) * fHeight / 4, 0);
            }
            else
            {
                button.transform.parent = pageRight.transform;
                // Same layout on the second page: button 9 has i/4 = 2, so it goes to the top row
                // at y = +H/4, and button 13 to the bottom row.
                button.transform.localPosition = new Vector3(-fWidth * 3 / 8 + (i % 4) * fWidth / 4, ((i / 4) == 2 ? 1 : -1) * fHeight / 4, 0);
            }

            m_middleTaskButtons.Add(button);
        }
    }

    public void Reposition()
    {
		m_middleScrollTask.GetComponent<UIScrollView>().ResetPosition();
    }

    public void Recenter()
    {
		m_middleUITaskGrid.GetComponent<UICenterOnChild>().Recenter();
    }

    public void ArrangeGrid()
    {
        // Enabling UIGrid makes it reposition the two pages before recentring on the nearest one.
        m_middleUITaskGrid.GetComponent<UIGrid>().enabled = true;
        Recenter();
    }

    /// <summary>
    /// Removes any running SpringPanel first so a leftover spring animation does not pull the view
    /// back after the jump.
    /// </summary>
    public void MoveToCurrentIndex()
    {
        if (m_middleScrollTask.GetComponent<SpringPanel>() != null)
        {
            Destroy(m_middleScrollTask.GetComponent<SpringPanel>());
        }

        // Shifts by 1000 * (-nLevel/8 + 1) - 500, one page being 1000 units: nLevel 0 gives 500
        // and nLevel 8 gives -500.
        m_middleScrollTask.GetComponent<UIScrollView>().MoveRelative(new Vector3(1000.0f * (-GameConfig.nLevel / 8 + 1) - 500, 0, 0));
		Debug.Log(" MoveToCurretnIndex " + (GameConfig.nLevel / 8));
    }

    /// <summary>
    /// At the mode step Back leaves the panel for the cover; from the way or task board it returns
    /// to the mode board, and at the challenge step it does nothing.
    /// </summary>
    public void BackBtnClick(GameObject obj)
    {
        MonoSingleton<NGUI_Sound>.instance.PlaySound(SoundEnum.Button);

        switch (m_currentTask)
        {
            case ETask.Mode:
                MonoSingleton<NGUI_CoverPanel>.instance.Show();

                UISprite startBackground = MonoSingleton<NGUI_CoverPanel>.instance.m_startBtn.GetComponentInChildren<UISprite>();
                if (startBackground != null)
                {
                    // Sets the start and garage button sprite colours to zero alpha before the
                    // cover tween plays half a second later.
                    startBackground.color = new Color(255, 255, 255, 0);
                }

                UISprite garageBackground = MonoSingleton<NGUI_CoverPanel>.instance.m_garageBtn.GetComponentInChildren<UISprite>();
                if (garageBackground != null)
                {
                    garageBackground.color = new Color(255, 255, 255, 0);
                }
                MonoSingleton<NGUI_CoverPanel>.instance.Invoke("ShowTween", 0.5f);
                HideTween();

                PlayModeBoardMgrTweenBack();

                MonoSingleton<NGUI_Prestige>.instance.Hide();
                break;

            case ETask.Way:
                m_currentTask = ETask.Mode;
                PlayWayBoardMgrTweenBack();
                PlayModeBoardMgrTween();
                break;

            case ETask.Task:
                m_currentTask = ETask.Mode;
                HideTaskBoardMgr();
                PlayModeBoardMgrTween();
                break;

            case ETask.Challenge:
                break;
        }
    }
	public void SetBackBtnPos()
	{
		m_backBtn.GetComponent<TweenPosition>().to = new Vector3(-MonoSingleton<NGUI_Task>.instance.m_backgroundWidth / 2 + m_backBtn.GetComponent<UIButton>().tweenTarget.GetComponent<UISprite>().width / 2f + 80,
            -310, 0);
		m_backBtn.GetComponent<TweenPosition>().from = new Vector3(-MonoSingleton<NGUI_Task>.instance.m_backgroundWidth / 2 + m_backBtn.GetComponent<UIButton>().tweenTarget.GetComponent<UISprite>().width / 2f + 80,
            -450, 0);
	}

	public void InitGoldNum()
	{
        m_dibuGoldNum.GetComponent<UILabel>().text = GameSave.instance.goldNum.ToString();
	}

    /// <summary>
    /// Sets the global game state, queues the shared tweens, then opens one board. Trial mode
    /// always forces the normal player type and the mode board, whatever m_currentTask holds.
    /// </summary>
    public override void ShowTween(){
		
		NGUI_GameState.m_gameState = NGUI_EGameState.Task;
		
		Invoke("PlayDriverLevelTween", 0);
		
		Invoke("PlayBackBtnTween", 0);
		Invoke("PlayPrestigeBtnTween", 0);
		
		Invoke("PlayBackgroundTween", 0);

		if (GameConfig.nGameMode == EGameMode.Trial)
		{
			GameConfig.nPlayerType = EPlayerType.Normal;
			m_wayBoardMgr.SetActive(false);
			PlayModeBoardMgrTween();
		}
		else {
			
			switch (m_currentTask)
			{
			case ETask.Mode:
				
				m_wayBoardMgr.SetActive(false);
				
				PlayModeBoardMgrTween();
				break;
				
			case ETask.Way:
				m_modeBoardMgr.SetActive(false);
				
				PlayWayBoardMgrTween();
				
				break;
				
			case ETask.Task:
				m_modeBoardMgr.SetActive(false);
				m_wayBoardMgr.SetActive(false);

				PlayTaskBoardMgrTween();
				
				// Reopening on the task board fully resets the scroll so it lands on the page for
				// GameConfig.nLevel.
				SetTaskItem(true);
				
				break;
				
			case ETask.Challenge:
				break;
			}
		}
    }
	
	void OnGUI()
	{
	}
	
	/// <summary>
	/// Hide is delayed one second so the reverse tweens can play while the panel is still active.
	/// </summary>
	public override void HideTween(){
		Invoke("PlayDriverLevelTweenBack", 0);
        
        Invoke("PlayBackBtnTweenBack", 0);
        Invoke("PlayPrestigeBtnTweenBack", 0);

        Invoke("PlayBackgroundTweenBack", 0);

        Invoke("Hide", 1);
    }
	
	/// <summary>
	/// Score bands: 0-100 Primary, 101-200 Intermediate, 201-300 Senior, 301-500 Expert, 501-800
	/// Master, above 800 Diamond; 250, for example, picks Senior. Negative scores or other
	/// languages match no band and leave the sprites unchanged.
	/// </summary>
	public void SetDriverLevel(int score)
	{
		if (GameConfig.m_gameLanguage == GameLanguage.CN){
			
			if (score >= 0 && score <= 100){
				m_driverLevelLevel.GetComponent<UISprite>().spriteName = "Prestige-DriverLevelPrimaryCN";
				m_driverLevelHuman.GetComponent<UISprite>().spriteName = "Prestige-DriverLevelHumanPrimary";
			}
			if (score > 100 && score <= 200){
				m_driverLevelLevel.GetComponent<UISprite>().spriteName = "Prestige-DriverLevelIntermediateCN";
				m_driverLevelHuman.GetComponent<UISprite>().spriteName = "Prestige-DriverLevelHumanIntermediate";
			}
			if (score > 200 && score <= 300){
				m_driverLevelLevel.GetComponent<UISprite>().spriteName = "Prestige-DriverLevelSeniorCN";
				m_driverLevelHuman.GetComponent<UISprite>().spriteName = "Prestige-DriverLevelHumanSenior";
			}
			if (score > 300 && score <= 500){
				m_driverLevelLevel.GetComponent<UISprite>().spriteName = "Prestige-DriverLevelExpertCN";
				m_driverLevelHuman.GetComponent<UISprite>().spriteName = "Prestige-DriverLevelHumanExpert";
			}
			if (score > 500 && score <= 800){
				m_driverLevelLevel.GetComponent<UISprite>().spriteName = "Prestige-DriverLevelMaterCN";
				m_driverLevelHuman.GetComponent<UISprite>().spriteName = "Prestige-DriverLevelHumanMaster";
			}
			if (score > 800){
				m_driverLevelLevel.GetComponent<UISprite>().spriteName = "Prestige-DriverLevelDiamondCN";
				m_driverLevelHuman.GetComponent<UISprite>().spriteName = "Prestige-DriverLevelHumanDiamond";
			}
			
		}
		else if (GameConfig.m_gameLanguage == GameLanguage.EN){
			if (score >= 0 && score <= 100){
				m_driverLevelLevel.GetComponent<UISprite>().spriteName = "Prestige-DriverLevelPrimaryEN";
				m_driverLevelHuman.GetComponent<UISprite>().spriteName = "Prestige-DriverLevelHumanPrimary";
			}
			if (score > 100 && score <= 200){
				m_driverLevelLevel.GetComponent<UISprite>().spriteName = "Prestige-DriverLevelIntermediateEN";
				m_driverLevelHuman.GetComponent<UISprite>().spriteName = "Prestige-DriverLevelHumanIntermediate";
			}
			if (score > 200 && score <= 300){
				m_driverLevelLevel.GetComponent<UISprite>().spriteName = "Prestige-DriverLevelSeniorEN";
				m_driverLevelHuman.GetComponent<UISprite>().spriteName = "Prestige-DriverLevelHumanSenior";
			}
			if (score > 300 && score <= 500){
				m_driverLevelLevel.GetComponent<UISprite>().spriteName = "Prestige-DriverLevelExpertEN";
				m_driverLevelHuman.GetComponent<UISprite>().spriteName = "Prestige-DriverLevelHumanExpert";
			}
			if (score > 500 && score <= 800){
				m_driverLevelLevel.GetComponent<UISprite>().spriteName = "Prestige-DriverLevelMaterEN";
				m_driverLevelHuman.GetComponent<UISprite>().spriteName = "Prestige-DriverLevelHumanMaster";
			}
			if (score > 800){
				m_driverLevelLevel.GetComponent<UISprite>().spriteName = "Prestige-DriverLevelDiamondEN";
				m_driverLevelHuman.GetComponent<UISprite>().spriteName = "Prestige-DriverLevelHumanDiamond";
			}
			
		}
	}

    /// <summary>
    /// Marks an ad as due and counts the showing; the full-screen insert shows only under policies
    /// GG1, GG2 and GG3, and the board opens either way.
    /// </summary>
    public void PlayTaskBoardMgrTween()
    {
		GameConfig.ShowAD = true;
		GameConfig.TaskAdTime ++;

		switch (XQSystem.instance.Policy) {
		case  XQSystem.ADPolicy.GG1:
			XQFullInsert.instance.showAD();
			break;
		case  XQSystem.ADPolicy.GG2:
			XQFullInsert.instance.showAD();
			break;
		case  XQSystem.ADPolicy.GG3:
			XQFullInsert.instance.showAD();
			break;
		default:
			break;
		}

		ShowLevels();
    }
    /// <summary>
    /// Deactivation waits for the TweenAlpha duration so the fade finishes before the board is
    /// switched off.
    /// </summary>
    public void PlayTaskBoardMgrTweenBack()
    {
		m_middleTaskBoarMgr.GetComponent<UIPlayTween>().Play(false);

		Invoke("HideTaskBoardMgr", m_middleTaskBoarMgr.GetComponent<TweenAlpha>().duration);
    }
    public void HideTaskBoardMgr()
    {
        m_middleTaskBoarMgr.SetActive(false);
    }
    /// <summary>
    /// Activates first, since the tween would not play on an inactive object.
    /// </summary>
    public void PlayWayBoardMgrTween()
    {
        m_wayBoardMgr.SetActive(true);
        m_wayBoardMgr.GetComponent<UIPlayTween>().Play(true);
    }
    public void PlayWayBoardMgrTweenBack()
    {
        m_wayBoardMgr.GetComponent<UIPlayTween>().Play(false);

        Invoke("HideWayBoardMgr", m_wayBoardMgr.GetComponent<TweenAlpha>().duration);
    }
    public void HideWayBoardMgr()
    {
        m_wayBoardMgr.SetActive(false);
    }
    /// <summary>
    /// Opening the mode board also hides the task board at once, without its reverse tween.
    /// </summary>
    public void PlayModeBoardMgrTween()
    {
        m_modeBoardMgr.SetActive(true);
        m_modeBoardMgr.GetComponent<UIPlayTween>().Play(true);

        HideTask();
    }
    public void PlayModeBoardMgrTweenBack()
    {
        m_modeBoardMgr.GetComponent<UIPlayTween>().Play(false);

        Invoke("HideModeBoardMgr", m_modeBoardMgr.GetComponent<TweenAlpha>().duration);
    }
    public void HideModeBoardMgr()
    {
        m_modeBoardMgr.SetActive(false);
    }
	
    /// <summary>
    /// Blocks the buy prompt's buttons for one second, then EnableClick turns them back on.
    /// </summary>
    public void ControlClick()
    {
        NGUITools.EnableButtons(m_buyPromptMgr, false);
        Invoke("EnableClick", 1);
    }
    public void EnableClick() {
        NGUITools.EnableButtons(m_buyPromptMgr, true);
    }

    public void PlayBackBtnTween()
    {
        m_backBtn.GetComponent<UIPlayTween>().Play(true);
    }
    public void PlayBackBtnTweenBack()
    {
        m_backBtn.GetComponent<UIPlayTween>().Play(false);
    }
    public void PlayPrestigeBtnTween()
    {
    }
    public void PlayPrestigeBtnTweenBack()
    {
	}
    public void PlayBackgroundTween()
    {
        m_background.GetComponent<UIPlayTween>().Play(true);

    }
    public void PlayBackgroundTweenBack()
    {
        m_background.GetComponent<UIPlayTween>().Play(false);
    }

	/// <summary>
	/// Swaps this panel and the cover for the prestige panel, with no exit tweens.
	/// </summary>
	public void PrestigeBtnClick(GameObject obj)
	{
		MonoSingleton<NGUI_Sound>.instance.PlaySound(SoundEnum.Button);
        
		MonoSingleton<NGUI_CoverPanel>.instance.Hide();
		MonoSingleton<NGUI_Task>.instance.Hide();
		MonoSingleton<NGUI_Prestige>.instance.Show();
        MonoSingleton<NGUI_Prestige>.instance.ShowTween();
	}

	public void CheckPage()
	{
        if (!MonoSingleton<NGUI_Task>.instance.gameObject.activeSelf) return;
    }
    /// <summary>
    /// Only English swaps sprites; with CN the sprites already set on the objects stay in use.
    /// </summary>
    public override void InitEN()
    {
        if (GameConfig.m_gameLanguage == GameLanguage.EN)
        {
            m_title.GetComponent<UISprite>().spriteName = "Task-TitleEN";
            m_title.GetComponent<UISprite>().MakePixelPerfect();

            NGUITools.SetUIImageButtonSprite(m_backBtn, "Task-BackEN");

			//DriverLevelPrimary
			m_driverLevelLevel.GetComponent<UISprite>().spriteName = "Prestige-DriverLevelPrimaryEN";
			m_driverLevelLevel.GetComponent<UISprite>().MakePixelPerfect();
			m_driverLevelTitle.GetComponent<UISprite>().spriteName = "Prestige-DriverLevelTitleEN";
			m_driverLevelTitle.GetComponent<UISprite>().MakePixelPerfect();

            NGUITools.SetSprite(m_miniBuyPromptTitle, "Buy-Mini-Title-EN");
            NGUITools.SetUIImageButtonSprite(m_miniBuyPromptOK, "Buy-Mini-Buy-EN");
            NGUITools.SetUIImageButtonSprite(m_miniBuyPromptCancel, "Free-EN");
        }
        else if (GameConfig.m_gameLanguage == GameLanguage.CN)
        {
        }
    }

    /// <summary>
    /// Converts the scroll x to a page: offset = -(x - 500), so x = 500 gives 0 and page 0, and x =
    /// -500 gives 1000 and page 1. PageNumMgr clamps the result and skips repeat calls, so running
    /// every frame costs little.
    /// </summary>
    void Update()
    {
        CheckPage();

        Vector3 vPosition = m_middleScrollTask.transform.localPosition;
        int nOffset = (int)(-(vPosition.x - 500));
        m_PageNumMgr.SetPageOn(nOffset / 1000);
    }
}
