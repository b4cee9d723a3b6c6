/*
 * Runs a full-screen, three-page horizontal help scroller. SetHelpPage sizes the background, the
 * scroll clip region and the grid cell to the board width, picks the CN or EN pages, finds the
 * follow camera and waypoint system by name and binds the return button. ShowTween enters the Help
 * state and switches the camera and waypoints off, and Hide switches them back on once the
 * background fade has finished. While the state is Help, Update moves the page indicator to match
 * the scroll offset. ReturnClick resumes play and, based on the game mode and a first-time help
 * flag, chooses what appears next.
 */
using UnityEngine;

public class GameUI_Help : MonoSingleton<GameUI_Help> {

    public GameObject m_helpMgr;
	public GameObject m_bg;
	
	public GameObject m_page1_EN;
	
	public GameObject m_page2_EN;
	
	public GameObject m_page3_EN;
    public GameObject m_page1_CN;

    public GameObject m_page2_CN;

    public GameObject m_page3_CN;
	
	public GameObject m_pageIndicate1;
	
	public GameObject m_pageIndicate2;
	
	public GameObject m_pageIndicate3;
	
	public GameObject m_return;
            
    public GameObject m_grid;

    public GameObject m_helpItem;
    
    public float m_gridWidth;
    
    public GameObject m_followcamera;
    public GameObject m_WaypointSystem;

	public void InitEN()
	{
        
	}
	
	public void ShowTween()
	{
		NGUI_GameState.m_gameState = NGUI_EGameState.Help;
		
		Show();
		
		// Resetting the scroll and recentring the grid makes the help always open on its first
		// page.
		m_helpItem.GetComponent<UIScrollView>().ResetPosition();
		m_grid.GetComponent<UICenterOnChild>().Recenter();
        
        m_followcamera.SetActive(false);
        
        // The waypoint system may not exist in every scene, so its absence is allowed.
        if (m_WaypointSystem != null)
        {
            m_WaypointSystem.SetActive(false);
        }
        
		m_bg.GetComponent<UIPlayTween>().Play(true);
	}
	
	public void Show()
	{
		m_helpMgr.SetActive(true);
	}
	
	public void HideTween()
	{
		m_bg.GetComponent<UIPlayTween>().Play(false);
		// Waits for the length of the background's alpha tween before hiding; Invoke counts scaled
		// time.
		Invoke("Hide",m_bg.GetComponent<TweenAlpha>().duration);
	}
	
	public void Hide()
	{
		m_helpMgr.SetActive(false);
        m_followcamera.SetActive(true);
        if (m_WaypointSystem != null)
        {
            m_WaypointSystem.SetActive(true);
        }
	}	
	
	public void Init()
	{
        m_helpItem.GetComponent<UIScrollView>().ResetPosition();
        m_grid.GetComponent<UIGrid>().enabled = true;
        m_grid.GetComponent<UICenterOnChild>().Recenter();

        // Only the CN language shows the CN pages; every other language gets the EN pages and the
        // EN return sprite.
        if (GameConfig.m_gameLanguage == GameLanguage.CN)
        {
            m_page1_CN.SetActive(true);
            m_page1_EN.SetActive(false);
            m_page2_CN.SetActive(true);
            m_page2_EN.SetActive(false);
            m_page3_CN.SetActive(true);
            m_page3_EN.SetActive(false);
        }
        else
        {
            m_page1_CN.SetActive(false);
            m_page1_EN.SetActive(true);
            m_page2_CN.SetActive(false);
            m_page2_EN.SetActive(true);
            m_page3_CN.SetActive(false);
            m_page3_EN.SetActive(true);
            NGUITools.SetUIImageButtonSprite(m_return,"Task-BackEN");
        }
	}
		
	public void SetReturnPos()
	{
		// The button sits 40 units plus half its sprite width in from the left edge: a board width
		// of 1024 with a sprite width of 120 gives x = -512 + 60 + 40 = -412, and y is fixed at
		// -343.
		m_return.transform.localPosition = new Vector3(-MonoSingleton<GameUI>.instance.m_boardWidth/2 + m_return.GetComponentInChildren<UISprite>().width/2f + 40,-343f,0f);
	}
	
	public void SetBgWidth()
	{
		m_bg.GetComponent<UISprite>().width = (int)MonoSingleton<GameUI>.instance.m_boardWidth;
	}
	
    public void SetScrollWidth()
    {
        m_grid.GetComponent<UIGrid>().cellWidth = (int)MonoSingleton<GameUI>.instance.m_boardWidth;
        // The clip region is centred on zero, one board width wide and 768 high, so exactly one
        // page fills the view.
        m_helpItem.GetComponent<UIPanel>().baseClipRegion = new Vector4(0f,0f,MonoSingleton<GameUI>.instance.m_boardWidth,768f);
    }
    
    public void SetBgBoxCollider()
    {
        // The collider spans the board, one board width by the 768 height, so a click anywhere on
        // the help stops there.
        m_bg.GetComponent<BoxCollider>().size = new Vector3(MonoSingleton<GameUI>.instance.m_boardWidth,768f,0f);
    }

	public void SetHelpPage() {
        m_helpMgr.SetActive(true);
		Init();
		SetReturnPos() ;
		SetBgWidth() ;
        SetScrollWidth();
        SetBgBoxCollider();
                
        // Read after SetScrollWidth, so it equals the board width that CheckIndicate uses to work
        // out the pages.
        m_gridWidth = m_grid.GetComponent<UIGrid>().cellWidth;
        
        m_followcamera = GameObject.Find("FollowCamera");
        m_WaypointSystem = GameObject.Find("Waypoint System");
        
		UIEventListener.Get(m_return).onClick = ReturnClick;
        m_helpMgr.SetActive(false);
    }
	
	void Start () {
        base.Start();
	}
	
	public void ReturnClick(GameObject obj) {
        NGUI_GameState.m_gameState = NGUI_EGameState.InGame;
		MonoSingleton<NGUI_Sound>.instance.PlaySound(SoundEnum.Button);
		Time.timeScale = 1f;
		Hide();
		if (GameConfig.nGameMode == EGameMode.Normal)
		{
            // On the first return in normal mode the flag is cleared: level 2 then shows the hint,
            // and any other level opens the task board with the controls hidden. Later returns
            // bring back the HUD and the controls directly.
            if (GameSave.instance.showHelpOnce)
			{
                GameSave.instance.showHelpOnce = false;
                
                if (GameConfig.nLevel == 2)
                {
                    MonoSingleton<GameUI_Hint>.instance.ShowTween();
                }
                else
                {
                    
                    MonoSingleton<GameUI_TaskBoard>.instance.ShowTaskBoard();
                    MonoSingleton<GameUI_Finish>.instance.m_controller.SendMessage("HideControls");
                    
                    
                }
			}
			else
			{
				MonoSingleton<GameUI_MainUI>.instance.m_mainUIMgr.SetActive(true);
				MonoSingleton<GameUI_Finish>.instance.m_controller.SendMessage("ShowControls");
			}
		}
		else if (GameConfig.nGameMode == EGameMode.Trial)
		{
			MonoSingleton<GameUI_MainUI>.instance.m_mainUIMgr.SetActive(true);
			MonoSingleton<GameUI_Finish>.instance.m_controller.SendMessage("ShowControls");
		}
	}
    
    public void SetPageIndicateOn(GameObject obj)
    {
        obj.GetComponent<UISprite>().spriteName = "page-on";
    }
    
    public void SetPageIndicateOff(GameObject obj)
    {
        obj.GetComponent<UISprite>().spriteName = "page-off";
    }
    
    public void CheckIndicate()
	{	
        // The checks run in turn, and a later match overrides an earlier one. With a grid width of
        // 1024, x = 0 lights page 1, x = -600 lights page 2 (below -512) and x = -1600 lights page
        // 3 (below -1536). At x = 512 or more, no check matches and the indicators are left as
        // they were.
        if (m_helpItem.transform.localPosition.x < m_gridWidth/2f)
        {
            SetPageIndicateOn(m_pageIndicate1);
            SetPageIndicateOff(m_pageIndicate2);
            SetPageIndicateOff(m_pageIndicate3);
        }
        if (m_helpItem.transform.localPosition.x < -m_gridWidth/2f)
        {
            SetPageIndicateOff(m_pageIndicate1);
            SetPageIndicateOn(m_pageIndicate2);
            SetPageIndicateOff(m_pageIndicate3);
        }
        if (m_helpItem.transform.localPosition.x < -m_gridWidth*3f/2f)
        {
            SetPageIndicateOff(m_pageIndicate1);
            SetPageIndicateOff(m_pageIndicate2);
            SetPageIndicateOn(m_pageIndicate3);
       }     
	}

	void Update () {
        if (NGUI_GameState.m_gameState == NGUI_EGameState.Help)
        {
            CheckIndicate();
        }
	}
}
