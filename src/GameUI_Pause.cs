/*
 * Runs the pause panel. ShowPause may show a full-screen insert, marks the game state as Pause,
 * fades in the shared background and title, saves game data and stops time. Continue, Again and
 * Main each set a new game state, restore timeScale to 1 and call HidePause. HidePause re-enables
 * the HUD root and plays the tweens in reverse, and the panel itself is deactivated 0.5 s later by
 * PauseInactive. SetPausePage must run first so that the three buttons have listeners.
 */
using UnityEngine;

public class GameUI_Pause : MonoSingleton<GameUI_Pause> {

    public GameObject m_pauseMgr;
    public GameObject m_pauseTitle;
    public GameObject m_pauseContinueBtn;
    public GameObject m_pauseMainBtn;
    public GameObject m_pauseAgainBtn;

    public void InitEN()
    {
        m_pauseTitle.GetComponent<UISprite>().spriteName = "Pause-EN";
        m_pauseTitle.GetComponent<UISprite>().MakePixelPerfect();
        NGUITools.SetUIImageButtonSprite(m_pauseAgainBtn, "OnceMore-EN");
        NGUITools.SetUIImageButtonSprite(m_pauseContinueBtn, "Continue-EN");
        NGUITools.SetUIImageButtonSprite(m_pauseMainBtn, "Return-Main-EN");
    }

    /// <summary>
    /// Temporarily activates the panel while wiring the buttons, then leaves it hidden until
    /// ShowPause.
    /// </summary>
    public void SetPausePage()
    {
        m_pauseMgr.SetActive(true);
        //UI Click
        UIEventListener.Get(m_pauseAgainBtn).onClick = AgainClick;
        UIEventListener.Get(m_pauseContinueBtn).onClick = ContinueClick;
        UIEventListener.Get(m_pauseMainBtn).onClick = MainClick;
        m_pauseMgr.SetActive(false);
    }

    public void AgainClick(GameObject obj)
    {
        // Time and the scene clock are reset before the reload so that the new level starts from
        // zero.
        NGUI_GameState.m_gameState = NGUI_EGameState.Cruise;
        Time.timeScale = 1;
        MonoSingleton<SceneTime>.instance.Reset();   
        //Click
        MonoSingleton<NGUI_Sound>.instance.PlaySound(SoundEnum.Button);
        if (GameConfig.nGameMode == EGameMode.Trial)
        {
            // Trial runs reload the trial scene of the current machine; normal runs reload the
            // current level.
            GameScene.LoadLevel(Mode.m_trialSceneName[(int)GameConfig.nPlayerType]);
        }
        else if (GameConfig.nGameMode == EGameMode.Normal)
        {
            // Normal mode reloads the same machine and level.
            GameScene.LoadLevel(GameConfig.nPlayerType, GameConfig.nLevel);
        }

        // Runs after the load request, so the panel is tidied up on the way out.
        HidePause();
    }

    /// <summary>
    /// Resumes play in place: no reload, with time restored and the touch controls shown again.
    /// </summary>
    public void ContinueClick(GameObject obj)
    {
        NGUI_GameState.m_gameState = NGUI_EGameState.InGame;
        //Click
        MonoSingleton<NGUI_Sound>.instance.PlaySound(SoundEnum.Button);
        Time.timeScale = 1f;
        HidePause();
        MonoSingleton<GameUI_Finish>.instance.m_controller.SendMessage("ShowControls");
    }

    public void MainClick(GameObject obj)
    {
        // Returning to the main scene sets the Task state and resets the scene clock before
        // loading.
        NGUI_GameState.m_gameState = NGUI_EGameState.Task;
        //Click
        Time.timeScale = 1;
        MonoSingleton<SceneTime>.instance.Reset();
        MonoSingleton<NGUI_Sound>.instance.PlaySound(SoundEnum.Button);
        GameScene.LoadLevel(GameScene.m_mainScene);
        HidePause();
    }

	/// <summary>
	/// May show an insert for GG1 to GG3, then shows the panel and saves game data before time is
	/// frozen.
	/// </summary>
	public void ShowPause()
	{
        //AD
        switch (LorveRo.XQSystem.instance.Policy)
        {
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
        NGUI_GameState.m_gameState = NGUI_EGameState.Pause;
        MonoSingleton<GameUI>.instance.m_background.SetActive(true);
        m_pauseMgr.SetActive(true);
        ShowTween();

        //pause save
        GameSave.instance.SaveGameData();

        // Frozen last, after the save and the tween start.
        Time.timeScale = 0;
    }

    /// <summary>
    /// Deactivating m_pauseMgr is left to HideTween's delayed PauseInactive call so the reverse
    /// tween stays visible while it plays.
    /// </summary>
    public void HidePause()
    {
        MonoSingleton<GameUI>.instance.m_background.SetActive(false);
        //do not hide m_pauseMgr
        MonoSingleton<GameUI_MainUI>.instance.m_mainUIMgr.SetActive(true);
        HideTween();
        //consider with game over....
        Time.timeScale = 1;
    }

    public void ShowTween()
    {
        m_pauseTitle.GetComponent<UIPlayTween>().Play(true);
        MonoSingleton<GameUI>.instance.m_background.GetComponent<UIPlayTween>().Play(true);
    }
    public void HideTween()
    {
        m_pauseTitle.GetComponent<UIPlayTween>().Play(false);
        MonoSingleton<GameUI>.instance.m_background.GetComponent<UIPlayTween>().Play(false);
        // The 0.5 s delay runs on scaled time; HidePause sets timeScale to 1 right after, which
        // lets it elapse.
        Invoke("PauseInactive", 0.5f);
    }

    public void PauseInactive()
    {
        m_pauseMgr.SetActive(false);
    }

    protected new void Awake()
    {
        base.Awake();
    }

    public void Show()
    {
        m_pauseMgr.SetActive(true);
    }

    public void Hide()
    {
        m_pauseMgr.SetActive(false);
    }
    
    protected new void Start()
    {
        base.Start();
    }
    
    void Update()
    {

	}
}
