/*
 * Drives the in-game HUD. It lays out the pause, task, help, mode and camera buttons, the timer
 * and the task prompt against GameUI.m_boardWidth, wires their click handlers, and draws task
 * progress as a bar whose width scales with a 0–1 fraction. SetMainUIPage must run before the
 * buttons respond, because it attaches the UIEventListener callbacks. The pause, task and help
 * buttons freeze Time.timeScale, hide the HUD root and the controller's controls, and hand off to
 * GameUI_Pause, GameUI_TaskBoard or GameUI_Help; GameUI_Pause and GameUI_TaskBoard turn the HUD
 * back on when closed. Progress arrives through GameUI_TaskBoard.AddContentToTaskItem, and Update
 * rewrites the timer label from SceneTime every frame.
 */
using UnityEngine;

public class GameUI_MainUI : MonoSingleton<GameUI_MainUI> {

    /// <summary>
    /// Root of the HUD. Other panels toggle it directly (GameUI_Pause, GameUI_Trial) or grey its
    /// buttons (GameUI_Prestige), so renaming or replacing it affects them too.
    /// </summary>
    public GameObject m_mainUIMgr;
    public GameObject m_pause;
    public GameObject m_taskBtn;
    public GameObject m_taskPrompt;
    public GameObject m_timeMgr;
    public GameObject m_timeIcon;
    public GameObject m_timeLabel;
    public GameObject m_cameraSwitch;
    public FollowCamera m_followCamera;
    public GameObject m_helpBtn;
    public GameObject m_modeBtn;

    /// <summary>
    /// Mirror of the controller's mode, kept in step by ModeBtnClick; it starts at MOVE, so the
    /// mode button sprite must also start as a Move sprite.
    /// </summary>
    public ControlState m_controleState = ControlState.MOVE;

    //Task
    public GameObject m_taskMgr;
    /// <summary>
    /// Task progress widgets: m_taskFg is the fill whose width encodes progress, and m_taskBoarder
    /// is the frame that blinks when a task completes.
    /// </summary>
    public GameObject m_taskBg;
    public GameObject m_taskFg;
    public GameObject m_taskBoarder;
    public GameObject m_taskTitle;

    public void ShowTween()
    {
    }
    public void HideTween()
    {
    }
    /// <summary>
    /// One-time HUD setup: layout, click wiring, then trial-mode trimming; the HUD ends up hidden
    /// until something calls ShowMainUI.
    /// </summary>
    public void SetMainUIPage()
    {
        // The root is switched on before layout because GetComponentInChildren, used by the
        // Set*Pos methods, skips objects that are inactive in the hierarchy.
        ShowMainUI();
        SetPausePos();
        SetTaskBtnPos();
        SetTimePos();
        SetCameraSwitchPos();
        SetTaskPromptPos();
        SetHelpBtnPos();
        SetModeBtnPos();

        // Assignment with = replaces any earlier handler, so calling this method twice does not
        // stack duplicate callbacks.
        UIEventListener.Get(m_pause).onClick = PauseClick;
        UIEventListener.Get(m_cameraSwitch).onClick = CameraSwitchClick;
        UIEventListener.Get(m_taskBtn).onClick = TaskBtnClick;
        UIEventListener.Get(m_helpBtn).onClick = HelpBtnClick;
        UIEventListener.Get(m_modeBtn).onClick = ModeBtnClick;

        //UI_Control
        if (GameConfig.nGameMode == EGameMode.Trial)
        {
            // Trial mode has no task board, so the button that opens it is removed and, below, the
            // progress bar is hidden as well.
            m_taskBtn.SetActive(false);
        }
        // Left hidden here; ShowMainUI is called later, for example by GameUI_TaskBoard's OK
        // button, once the task board has been dismissed.
        HideMainUI();

        if (GameConfig.nGameMode == EGameMode.Trial)
        {
            HideTaskProgress();
        }
    }

    /// <summary>
    /// Sets the fill width to 376 × percent, so 0.5 gives 188 px and 1 gives the full 376 px. At or
    /// above 1 it also blinks the border twice and, after 0.9 s, either hides the bar when
    /// bLastTask is true or empties it for the next task.
    /// </summary>
    public void SetTaskProgress(float percent, bool bLastTask)
    {
        //Percent 0--1
        if (percent >= 1f)
        {
            // Values above 1 are not clamped, so 1.2 would give a width of 451.
            m_taskFg.GetComponent<UISprite>().width = (int)(376f * percent);
            // Invoke runs on scaled time, so if Time.timeScale is 0 these on/off steps (0, 0.3,
            // 0.6, 0.9 s) wait until time resumes.
            Invoke("ShowTaskBoarder", 0f);
            Invoke("HideTaskBoarder", 0.3f);
            Invoke("ShowTaskBoarder", 0.6f);
            Invoke("HideTaskBoarder", 0.9f);
            // bLastTask is true when GameUI_TaskBoard reports progress for its final task item.
            if (bLastTask)
            {
                Invoke("HideTaskProgress", 0.9f);
            }
            else
            {
                Invoke("ResetProgress", 0.9f);
            }
        }
        else
        {
            m_taskFg.GetComponent<UISprite>().width = (int)(376f * percent);
        }
    }

    public void HideTaskProgress()
    {
        m_taskMgr.SetActive(false);
    }
    public void ResetProgress()
    {
        m_taskFg.GetComponent<UISprite>().width = 0;
    }

    public void ShowTaskBoarder()
    {
        m_taskBoarder.SetActive(true);
    }

    public void HideTaskBoarder()
    {
        m_taskBoarder.SetActive(false);
    }

    /// <summary>
    /// Toggles between MOVE and DIG. It tells the controller through SendMessage("SetControlState")
    /// and swaps the button sprite to the variant for the current language. Languages other than CN
    /// and EN leave everything unchanged, as does any state other than MOVE or DIG.
    /// </summary>
    public void ModeBtnClick(GameObject obj)
    {
        //Click
        MonoSingleton<NGUI_Sound>.instance.PlaySound(SoundEnum.Button);
        // Both language branches set the same states and differ only in the sprite suffix, CN or
        // EN.
        if (GameConfig.m_gameLanguage == GameLanguage.CN)
        {
            if (m_controleState == ControlState.MOVE)
            {
                // The controller object is reached through GameUI_Finish, so that singleton must
                // be live whenever a HUD button is clicked.
                MonoSingleton<GameUI_Finish>.instance.m_controller.SendMessage("SetControlState", ControlState.DIG);
                m_controleState = ControlState.DIG;
                NGUITools.SetUIImageButtonSprite(m_modeBtn, "DigCN");
            }
            else if (m_controleState == ControlState.DIG)
            {
                m_controleState = ControlState.MOVE;
                MonoSingleton<GameUI_Finish>.instance.m_controller.SendMessage("SetControlState", ControlState.MOVE);
                NGUITools.SetUIImageButtonSprite(m_modeBtn, "MoveCN");
            }
        }
        else if (GameConfig.m_gameLanguage == GameLanguage.EN)
        {
            if (m_controleState == ControlState.MOVE)
            {
                m_controleState = ControlState.DIG;
                MonoSingleton<GameUI_Finish>.instance.m_controller.SendMessage("SetControlState", ControlState.DIG);
                NGUITools.SetUIImageButtonSprite(m_modeBtn, "DigEN");
            }
            else if (m_controleState == ControlState.DIG)
            {
                m_controleState = ControlState.MOVE;
                MonoSingleton<GameUI_Finish>.instance.m_controller.SendMessage("SetControlState", ControlState.MOVE);
                NGUITools.SetUIImageButtonSprite(m_modeBtn, "MoveEN");
            }
        }
    }

    /// <summary>
    /// Opens help: sets the game state to Help, freezes time, hides the HUD and the touch controls,
    /// and starts GameUI_Help's show tween.
    /// </summary>
    public void HelpBtnClick(GameObject obj)
    {
        //Click
        MonoSingleton<NGUI_Sound>.instance.PlaySound(SoundEnum.Button);
        NGUI_GameState.m_gameState = NGUI_EGameState.Help;
        // Tweens started after this point must not depend on scaled time, or they would not
        // advance.
        Time.timeScale = 0f;
        m_mainUIMgr.SetActive(false);
        MonoSingleton<GameUI_Help>.instance.ShowTween();
        MonoSingleton<GameUI_Finish>.instance.m_controller.SendMessage("HideControls");
    }

    public void SetTaskPromptPos()
    {
        // The prompt slides from y 300 down to y 220, horizontally 90 px right of the pause
        // button's centre line. For example, with a board width of 1024 and a sprite width of 80,
        // x = −512 + 40 + 90 = −382.
        m_taskPrompt.GetComponent<TweenPosition>().from = new Vector3(-MonoSingleton<GameUI>.instance.m_boardWidth / 2 + m_pause.GetComponentInChildren<UISprite>().width / 2f + 90, 300, 0);
        m_taskPrompt.GetComponent<TweenPosition>().to = new Vector3(-MonoSingleton<GameUI>.instance.m_boardWidth / 2 + m_pause.GetComponentInChildren<UISprite>().width / 2f + 90, 220, 0);
        m_taskPrompt.SetActive(false);
    }
    /// <summary>
    /// index is zero-based, so index 0 is shown to the player as task 1.
    /// </summary>
    public void SetTaskPromptContentAndPlayTween(int index)
    {
        if (GameConfig.m_gameLanguage == GameLanguage.CN)
        {
            // For a language other than CN or EN the label keeps its previous text, but the tween
            // still plays.
            m_taskPrompt.GetComponent<UILabel>().text = "任务" + (index + 1).ToString() + "完成！";
        }
        else if (GameConfig.m_gameLanguage == GameLanguage.EN)
        {
            m_taskPrompt.GetComponent<UILabel>().text = "Mission " + (index + 1).ToString() + " Completed!";
        }
        TaskPromptTween();
    }

    public void TaskPromptTween()
    {
        m_taskPrompt.SetActive(true);
        // Play(true) runs the prompt's tweens forward, moving it from the stored from position to
        // the to position.
        m_taskPrompt.GetComponent<UIPlayTween>().Play(true);
        //2s后关闭
        Invoke("TaskPromptInactive", 2f);
    }

    public void TaskPromptInactive()
    {
        m_taskPrompt.SetActive(false);
    }

    void OnGUI()
    {
    }

    /// <summary>
    /// Opens the task board mid-game. It may show a full-screen insert first, then hides the HUD
    /// and controls and freezes time.
    /// </summary>
    public void TaskBtnClick(GameObject obj)
    {
        //Click
        MonoSingleton<NGUI_Sound>.instance.PlaySound(SoundEnum.Button);
        //AD
        switch (LorveRo.XQSystem.instance.Policy)
        {
            // Each of GG1, GG2 and GG3 calls showAD(null); any other policy shows nothing.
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
        // ShowTaskBoard also sets timeScale to 0; GameUI_TaskBoard.TaskBoardOKClick restores time,
        // the HUD and the controls.
        HideMainUI();
        Time.timeScale = 0f;
        MonoSingleton<GameUI_TaskBoard>.instance.ShowTaskBoard();
        MonoSingleton<GameUI_Finish>.instance.m_controller.SendMessage("HideControls");
    }

    /// <summary>
    /// Places the pause button 20 px in from the left board edge at y 343. With a board width of
    /// 1024 and a sprite width of 80, x = −512 + 40 + 20 = −452.
    /// </summary>
    public void SetPausePos()
    {
        // The x offset adds half the sprite width because the button is positioned by its centre.
        m_pause.transform.localPosition =  new Vector3(-MonoSingleton<GameUI>.instance.m_boardWidth / 2 + m_pause.GetComponentInChildren<UISprite>().width / 2f + 20, (380 -37), 0);
        m_pause.GetComponent<UIButton>().tweenTarget.GetComponent<UISprite>().MakePixelPerfect();
    }

    public void SetTaskBtnPos()
    {
        // Same left-edge rule with a 17 px margin; y = 380 − 140 = 240.
        m_taskBtn.transform.localPosition = new Vector3(-MonoSingleton<GameUI>.instance.m_boardWidth / 2 + m_taskBtn.GetComponentInChildren<UISprite>().width / 2f + 17, (380 -140), 0);
        m_taskBtn.GetComponent<UIButton>().tweenTarget.GetComponent<UISprite>().MakePixelPerfect();
    }
    public void SetTimePos()
    {
        // The timer sits 150 px in from the right edge, regardless of its own width, at y 350.
        m_timeMgr.transform.localPosition = new Vector3(MonoSingleton<GameUI>.instance.m_boardWidth / 2 - 150, (380 - 30), 0);
        m_timeIcon.GetComponent<UISprite>().MakePixelPerfect();
    }
    public void SetCameraSwitchPos()
    {
        // Right-edge rule: half the sprite width and 20 px are subtracted, so with a board width
        // of 1024 and a width of 80, x = 512 − 40 − 20 = 452, y = 270.
        m_cameraSwitch.transform.localPosition = new Vector3(MonoSingleton<GameUI>.instance.m_boardWidth / 2 - m_cameraSwitch.GetComponentInChildren<UISprite>().width / 2f - 20, 380 - 110, 0);
        m_cameraSwitch.GetComponent<UIButton>().tweenTarget.GetComponent<UISprite>().MakePixelPerfect();
    }

    public void SetHelpBtnPos()
    {
        m_helpBtn.transform.localPosition = new Vector3(-MonoSingleton<GameUI>.instance.m_boardWidth / 2 + m_helpBtn.GetComponentInChildren<UISprite>().width / 2f + 17, (380 - 235), 0);
        m_helpBtn.GetComponent<UIButton>().tweenTarget.GetComponent<UISprite>().MakePixelPerfect();
    }
    public void SetModeBtnPos()
    {
        // Centred horizontally. y lifts the button's centre half its height plus 20 px above −384;
        // a height of 100 gives y = −314.
        m_modeBtn.transform.localPosition = new Vector3(0, -384 + m_modeBtn.GetComponentInChildren<UISprite>().height / 2 + 20, 0);
        m_modeBtn.GetComponent<UIButton>().tweenTarget.GetComponent<UISprite>().MakePixelPerfect();
    }

    /// <summary>
    /// Opens the pause panel. It hides the HUD and controls and freezes time;
    /// GameUI_Pause.HidePause later restores the HUD root and sets timeScale back to 1.
    /// </summary>
    public void PauseClick(GameObject obj)
    {
        //Click
        MonoSingleton<NGUI_Sound>.instance.PlaySound(SoundEnum.Button);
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
        m_mainUIMgr.SetActive(false);
        Time.timeScale = 0f;
        // ShowPause runs its own insert switch, so for GG1 to GG3 showAD is called here and again
        // inside ShowPause.
        MonoSingleton<GameUI_Pause>.instance.ShowPause();
        MonoSingleton<GameUI_Finish>.instance.m_controller.SendMessage("HideControls");
    }

    /// <summary>
    /// Only swaps the camera view; the game state and time are left untouched.
    /// </summary>
    public void CameraSwitchClick(GameObject obj)
    {
        MonoSingleton<NGUI_Sound>.instance.PlaySound(SoundEnum.Button);
        m_followCamera.ChangeView();
    }

    /// <summary>
    /// Formatting is done by NGUITools.FormatTime; time is the scene time in seconds as passed by
    /// Update.
    /// </summary>
    public void SetTotalTime(float time)
    {
        m_timeLabel.GetComponent<UILabel>().text = NGUITools.FormatTime(time);
    }

    public void ShowMainUI()
    {
        m_mainUIMgr.SetActive(true);
    }
    /// <summary>
    /// Unlike HideMainUI, this deactivates the individual buttons and the timer while leaving the
    /// HUD root active, so later ShowMainUI calls do not bring them back.
    /// </summary>
    public void HideButtons()
    {
        m_pause.SetActive(false);
        m_taskBtn.SetActive(false);
        m_helpBtn.SetActive(false);
        m_modeBtn.SetActive(false);
        m_timeMgr.SetActive(false);
        m_cameraSwitch.SetActive(false);
        MonoSingleton<GameUI_Finish>.instance.m_controller.SendMessage("HideControls");
    }

    /// <summary>
    /// Hides only the root, leaving each child's own active flag as it was.
    /// </summary>
    public void HideMainUI()
    {
        // Unity's bool conversion is false for a destroyed object, so this guards calls made
        // during scene teardown.
        if (m_mainUIMgr)
        {
            m_mainUIMgr.SetActive(false);
        }
    }

    public void InitEN()
    {
        NGUITools.SetUIImageButtonSprite(m_modeBtn, "MoveEN");
        //task
        NGUITools.SetSprite(m_taskTitle, "Mission-Progress-TitleEN");
    }

    protected new void Awake()
    {
        base.Awake();
    }

    // Use this for initialization
    protected new void Start()
    {
        base.Start();
        // The CN title sprite is forced to 144×27; EN sizing is left to InitEN's sprite swap.
        if (GameConfig.m_gameLanguage == GameLanguage.CN)
        {
            m_taskTitle.GetComponent<UISprite>().width = 144;
            m_taskTitle.GetComponent<UISprite>().height = 27;
        }
        // Looked up by scene name on every Start, overriding any inspector assignment; Find
        // returns null if no object is named FollowCamera.
        m_followCamera = GameObject.Find("FollowCamera").GetComponent<FollowCamera>();
    }

    // Update is called once per frame
    void Update()
    {
        // Runs every frame, including while paused, so the label always shows SceneTime's current
        // value.
        SetTotalTime(MonoSingleton<SceneTime>.instance.m_currentSceneTime);
    }
}
