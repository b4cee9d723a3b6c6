using System.Linq;
using LorveRo;
using UnityEngine;
using Xunit;

/// <summary>The level jobs, run in the host's level scenes as a player reaches and plays them.</summary>
public class LevelTests
{
    /// <summary>Runs until the scene has loaded anew, through LoadingScene as every load goes.</summary>
    internal static void Reach(string scene)
    {
        Play.Until(() => Application.loadedLevelName == "LoadingScene", 5);
        Play.Until(() => Application.loadedLevelName == scene, 10);
    }

    /// <summary>Loads the level as the level board does, then plays its opening through to play.</summary>
    internal static void Enter(EPlayerType type, int level)
    {
        GameScene.LoadLevel(type, level);
        Reach("level" + ((int)type * 16 + level + 1).ToString("D2"));
        Begin();
    }

    /// <summary>From the title: Start, the first machine, its first level, as a player clicks them.</summary>
    internal static void ChooseFirstLevel()
    {
        Play.ToMain();
        Play.Click(NGUI_CoverPanel.instance.m_startBtn);
        Play.Click(((Mode)NGUI_Task.instance.m_modeButtons[0]).m_excavatorBtn);
        Play.Click(((TaskButton)NGUI_Task.instance.m_middleTaskButtons[0]).m_btn);
        Reach("level01");
    }

    /// <summary>After the camera's walk: closes the help (if it opens) and the task board (if it opens).</summary>
    internal static void Begin()
    {
        Play.Until(() => NGUI_GameState.m_gameState == NGUI_EGameState.Help || NGUI_GameState.m_gameState == NGUI_EGameState.TaskBoard, 200);
        if (NGUI_GameState.m_gameState == NGUI_EGameState.Help) Play.Click(GameUI_Help.instance.m_return);
        if (NGUI_GameState.m_gameState == NGUI_EGameState.TaskBoard) Play.Click(GameUI_TaskBoard.instance.m_taskBoardOK);
    }

    /// <summary>Both tracks at the same input, as the drive levers give it.</summary>
    internal static void Drive(float input)
    {
        var controller = Object.FindObjectOfType<ExcavatorController>();
        controller.SetLeftTrack(input);
        controller.SetRightTrack(input);
    }

    internal static Transform Machine() { return GameObject.FindGameObjectWithTag("Player").transform; }
    static NGUI_EGameState State() { return NGUI_GameState.m_gameState; }

    [Fact]
    public void LevelOpensWithTheCameraWalkThenTheHelpOnceElseTheTaskBoardWhoseOkStartsPlay()
    {
        ChooseFirstLevel();
        var camera = Object.FindObjectOfType<FollowCamera>();
        float heading = camera.transform.eulerAngles.y;
        Play.Frames(1);
        var waypoint = Object.FindObjectOfType<Waypoint>();
        Assert.Equal(NGUI_EGameState.Cruise, State());
        Assert.Equal(FollowCamera.CAMERAMODE.AUTO, camera.cameraMode);
        Assert.False(GameUI_MainUI.instance.m_mainUIMgr.activeSelf);
        Assert.Same(Machine().gameObject, WaypointSystem.Instance.Player);
        Assert.Equal(Waypoint.Display.None, waypoint.DisplayStyle);
        // The walk ends where it began.
        Play.Until(() => camera.cameraMode != FollowCamera.CAMERAMODE.AUTO, 200);
        Assert.Equal(0, Mathf.DeltaAngle(heading, camera.transform.eulerAngles.y), 1);

        Play.Until(() => State() != NGUI_EGameState.Cruise, 200);
        Assert.Equal(NGUI_EGameState.Help, State());
        Assert.True(GameUI_Help.instance.m_helpMgr.activeSelf);
        // Its background catches clicks across the board, not only on its middle line.
        Transform bg = GameUI_Help.instance.m_bg.transform;
        Assert.True(Physics.Raycast(bg.TransformPoint(new Vector3(300, 0, -10)), bg.forward, out RaycastHit hit) && hit.transform == bg);
        Assert.Equal(FollowCamera.CAMERAMODE.HANDLE, camera.cameraMode);
        Assert.Equal(Waypoint.Display.Normal, waypoint.DisplayStyle);
        Play.Click(GameUI_Help.instance.m_return);
        var board = GameUI_TaskBoard.instance;
        Assert.Equal(NGUI_EGameState.TaskBoard, State());
        Assert.True(board.m_taskBoardMgr.activeSelf);
        Assert.Equal(0, Time.timeScale);
        Assert.Equal("Move to the designated location.", ((GameObject)board.m_arrTaskItem[0]).GetComponent<GameUI_TaskItem>().m_content.GetComponent<UILabel>().text);
        Play.Click(board.m_taskBoardOK);
        Assert.Equal(NGUI_EGameState.InGame, State());
        Assert.Equal(1, Time.timeScale);
        Assert.True(GameUI_MainUI.instance.m_mainUIMgr.activeSelf);

        // The help was seen: the next time the task board opens after the walk.
        GameScene.LoadLevel(EPlayerType.Normal, 0);
        Reach("level01");
        Play.Until(() => State() == NGUI_EGameState.TaskBoard, 200);
        Assert.False(GameUI_Help.instance.m_helpMgr.activeSelf);
    }

    [Fact]
    public void DrivingIntoTheTargetPassesTheLevelWithStarsFromItsTimeAndTheBoardShowsThem()
    {
        ChooseFirstLevel();
        Begin();
        Play.Frames(1000);
        Drive(1);
        Play.Until(() => GameSave.instance.GetLevelState(EPlayerType.Normal, 0) == GameSave.ELevelState.Pass, 300);
        float time = SceneTime.instance.m_currentSceneTime;
        Assert.Equal(GameSave.ELevelState.Unlock, GameSave.instance.GetLevelState(EPlayerType.Normal, 1));
        Assert.Null(GameObject.Find("Target"));

        // 20 s of waiting and 5 s of driving: 3 stars against the level's 20 s (24 <= time < 30).
        var finish = GameUI_Finish.instance;
        Play.Until(() => finish.m_finishMgr.activeSelf, 200);
        Play.Frames(60);
        Assert.Equal(new[] { true, true, true, false, false }, finish.m_upStars.Cast<GameObject>().Select(s => s.activeSelf && s.GetComponent<UISprite>().spriteName == "Task-StarOn"));
        Assert.Equal(3, GameSave.instance.GetStarsOfLevel(EPlayerType.Normal, 0));
        Assert.Equal(GoldConfig.GetRankScore(time).ToString(), finish.m_rankScoreLabel.GetComponent<UILabel>().text);
        Assert.Equal(NGUITools.FormatTime(time), finish.m_timeLabel.GetComponent<UILabel>().text);

        Play.Click(finish.m_finishOK);
        Reach("MainScene");
        Play.Frames(2);
        var levels = NGUI_Task.instance.m_middleTaskButtons.Cast<TaskButton>().ToList();
        Assert.True(NGUI_Task.instance.m_middleTaskBoarMgr.activeSelf);
        Assert.Equal(3, levels[0].m_stars.Cast<GameObject>().Count(s => s.GetComponent<UISprite>().spriteName == "Task-StarOn"));
        Assert.True(levels[1].m_btn.GetComponent<UIButton>().isEnabled);
    }

    [Fact]
    public void PoolFountainAndTruckLevelsCompleteThroughTheirTriggersAndAgainReplays()
    {
        Play.ToMain();
        // Clear the pool (level 13): once every floater is out of the water.
        Enter(EPlayerType.Normal, 12);
        Play.Frames(150);
        Assert.NotEqual(NGUI_EGameState.Finish, State());
        foreach (Rigidbody floater in GameObject.Find("Pool").GetComponentsInChildren<Rigidbody>()) floater.transform.position += Vector3.up * 5;
        Play.Until(() => GameUI_Finish.instance.m_finishMgr.activeSelf, 300);
        Assert.Equal(GameSave.ELevelState.Pass, GameSave.instance.GetLevelState(EPlayerType.Normal, 12));

        // The hidden water source (level 14): it shows, the pool rises along its path, then the finish.
        Enter(EPlayerType.Normal, 13);
        Vector3 low = GameObject.Find("Pool").transform.position;
        Machine().position = GameObject.Find("Fountain").transform.position;
        Play.Frames(2);
        Assert.True(Object.FindObjectOfType<ParticleEmitter>().emit);
        Assert.Equal(GameSave.ELevelState.Pass, GameSave.instance.GetLevelState(EPlayerType.Normal, 13));
        Play.Until(() => GameUI_Finish.instance.m_finishMgr.activeSelf, 600);
        Assert.Equal(low + new Vector3(0, 3, 0), GameObject.Find("Pool").transform.position);

        // Fill the truck with the box (level 5); Again replays the level.
        Enter(EPlayerType.Normal, 4);
        GameObject.Find("Box").transform.position = GameObject.Find("Truck/Bed").transform.position;
        Play.Until(() => GameUI_Finish.instance.m_finishMgr.activeSelf, 300);
        Assert.Equal(GameSave.ELevelState.Pass, GameSave.instance.GetLevelState(EPlayerType.Normal, 4));
        Play.Click(GameUI_Finish.instance.m_finishAgain);
        Reach("level05");
        Play.Frames(1);
        Assert.Equal(NGUI_EGameState.Cruise, State());
    }

    [Fact]
    public void PoolIsClearedBesideAnUndugDitchRouteAtASteadyFrameRate()
    {
        Play.ToMain();
        GameScene.LoadLevel(EPlayerType.Normal, 12);
        Reach("level13");
        // A ditch-route task joins the pool's; its detector stands in soil not yet dug.
        var ditch = new GameObject("Ditch");
        ditch.AddComponent<TerrainDetection>();
        ditch.AddComponent<Rigidbody>();
        ditch.AddComponent<BoxCollider>().isTrigger = true;
        ditch.transform.position = new Vector3(10, 0, 0);
        GameManager.Instance().TaskList.Add(new TaskData { m_category = TaskCategory.WaShuiGouHowDepth, m_num = 1 });
        Engine.step = 1f / 64;
        try
        {
            Begin();
            foreach (Rigidbody floater in GameObject.Find("Pool").GetComponentsInChildren<Rigidbody>()) floater.transform.position += Vector3.up * 5;
            Play.Until(() => GameSave.instance.GetLevelState(EPlayerType.Normal, 12) == GameSave.ELevelState.Pass, 300);
        }
        finally { Engine.step = 0.02f; }
    }

    /// <summary>Drives on the track levers into a rock ahead of the second checkpoint until the crash,
    /// then lets go.</summary>
    static void Crash()
    {
        if (!GameObject.Find("Rock")) new GameObject("Rock").AddComponent<BoxCollider>().size = new Vector3(2, 3, 6);
        GameObject.Find("Rock").transform.position = new Vector3(22, 1.5f, 0);
        DrivingTests.Push(160, GameObject.Find("Controllers/MoveController_Double").GetComponents<HandDrag>());
        Play.Until(() => State() == NGUI_EGameState.Collider, 300);
        DrivingTests.Lift(0);
        DrivingTests.Lift(1);
    }

    [Fact]
    public void CrashOffersAVideoReviveAtTheLastCheckpointElseTheFailScreen()
    {
        Play.ToMain();
        Enter(EPlayerType.Normal, 0);
        UnityPlayerActivity.calls.Clear();
        Crash();
        var crash = GameUI_Collider.instance;
        Assert.True(crash.m_colliderMgr.activeSelf);
        Assert.False(GameUI_MainUI.instance.m_mainUIMgr.activeSelf);
        Play.Click(crash.m_ContinueByMedia_EN);
        Assert.Contains("AD_playVedio:1", UnityPlayerActivity.calls);
        Assert.Equal(NGUI_EGameState.InGame, State());
        Assert.Equal(1, Time.timeScale);
        Assert.True(GameUI_MainUI.instance.m_mainUIMgr.activeSelf);
        // The levers show at rest: with no finger down the machine stays.
        Play.Frames(30);
        Assert.Equal(new Vector3(15, 0, 0), Machine().position);

        // Unanswered, the countdown ends in the fail screen; Yes replays the level.
        Crash();
        Play.Until(() => GameUI_Fail.instance.m_failMgr.activeSelf, 550);
        Assert.Equal(NGUI_EGameState.Fail, State());
        Play.Click(GameUI_Fail.instance.m_yes);
        Reach("level01");

        // Leaving the crash screen fails the level too; No returns to the menu.
        Begin();
        Crash();
        Play.Click(GameUI_Collider.instance.m_exit);
        Assert.True(GameUI_Fail.instance.m_failMgr.activeSelf);
        Play.Click(GameUI_Fail.instance.m_no);
        Reach("MainScene");
    }

    [Fact]
    public void HintPopUpsClockPauseAndHelpRunInPlay()
    {
        Play.ToMain();
        GameSave.instance.sceneTime = 599;
        // Level index 2, the first help: the hint follows, then the task board.
        GameScene.LoadLevel(EPlayerType.Normal, 2);
        Reach("level03");
        Play.Until(() => State() == NGUI_EGameState.Help, 200);
        Play.Click(GameUI_Help.instance.m_return);
        Assert.Equal(NGUI_EGameState.Hint, State());
        Assert.True(GameUI_Hint.instance.m_hintMgr.activeSelf);
        Play.Click(GameUI_Hint.instance.m_closeBtn);
        Assert.Equal(NGUI_EGameState.TaskBoard, State());
        Play.Click(GameUI_TaskBoard.instance.m_taskBoardOK);

        // The tenth minute of play comes up over the HUD, whose buttons wait for it; the clock runs.
        var hud = GameUI_MainUI.instance;
        Play.Frames(110);
        Assert.Equal("00:02", hud.m_timeLabel.GetComponent<UILabel>().text);
        hud.SetTaskPromptContentAndPlayTween(0);
        Assert.Equal("Mission 1 Completed!", hud.m_taskPrompt.GetComponent<UILabel>().text);
        var prestige = GameUI_Prestige.instance;
        Assert.True(prestige.m_prestigeMgr.activeSelf);
        Assert.Equal(PrestigeItemConfig.instance.GetPrestigeItem(EPrestige.Time10m).Key, prestige.m_prestigeContent.GetComponent<UILabel>().text);
        Assert.False(Play.Click(hud.m_pause));
        Play.Frames(100);
        Assert.False(prestige.m_prestigeMgr.activeSelf);

        // Pause saves the game; Continue plays on.
        var pause = GameUI_Pause.instance;
        Play.Click(hud.m_pause);
        Assert.Equal(NGUI_EGameState.Pause, State());
        Assert.True(pause.m_pauseMgr.activeSelf);
        Assert.Equal(GameSave.instance.sceneTime, CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetFloat("OOSceneTime_", 0));
        Play.Click(pause.m_pauseContinueBtn);
        Assert.Equal(NGUI_EGameState.InGame, State());
        Assert.Equal(1, Time.timeScale);

        // Help from the HUD stops the camera and time; its return plays on.
        Play.Click(hud.m_helpBtn);
        Assert.Equal(NGUI_EGameState.Help, State());
        Assert.Null(GameObject.Find("FollowCamera"));
        Assert.Equal(0, Time.timeScale);
        Play.Click(GameUI_Help.instance.m_return);
        Assert.Equal(NGUI_EGameState.InGame, State());
        Assert.NotNull(GameObject.Find("FollowCamera"));
        Assert.True(hud.m_mainUIMgr.activeSelf);

        // Again replays the level; Main returns to the menu.
        Play.Click(hud.m_pause);
        Play.Click(pause.m_pauseAgainBtn);
        Reach("level03");
        Begin();
        Play.Click(GameUI_MainUI.instance.m_pause);
        Play.Click(GameUI_Pause.instance.m_pauseMainBtn);
        Reach("MainScene");
    }

    [Fact]
    public void TrialStopsAfterAMinuteOfPlayAndOffersTheUnlockForGold()
    {
        Play.ToMain();
        // As the mode card's trial button sets it.
        GameConfig.nPlayerType = EPlayerType.Mini;
        GameConfig.nGameMode = EGameMode.Trial;
        GameConfig.nLevel = 1;
        GameScene.LoadLevel(Mode.m_trialSceneName[1]);
        Reach("level00mini");
        Begin();
        Assert.Equal(NGUI_EGameState.InGame, State());
        Assert.False(GameUI_MainUI.instance.m_taskBtn.activeSelf);

        var trial = GameUI_Trial.instance;
        Play.Frames(2950);
        Assert.False(trial.m_trialMgr.activeSelf);
        Play.Until(() => trial.m_trialMgr.activeSelf, 100);
        Assert.Equal(0, Time.timeScale);
        Assert.False(GameUI_MainUI.instance.m_mainUIMgr.activeSelf);

        // Short of 3800 gold the buy prompt opens, and Cancel goes back.
        Play.Click(trial.m_unlock);
        Assert.True(GameUI_BuyPrompt.instance.m_mgr.activeSelf);
        Play.Click(GameUI_BuyPrompt.instance.m_cancel);
        Assert.True(trial.m_trialMgr.activeSelf);
        GameSave.instance.goldNum = 4000;
        Play.Click(trial.m_unlock);
        Reach("MainScene");
        Assert.Equal(200, GameSave.instance.goldNum);
    }

    [Fact]
    public void MachineGroundAndMenuSoundsFollowTheSettingAndTheGameState()
    {
        Play.ToMain();
        GameSave.instance.sound = false;
        Enter(EPlayerType.Normal, 0);
        AudioSource[] machine = Machine().GetComponentsInChildren<AudioSource>();
        AudioSource ground = Object.FindObjectOfType<GroundSound>().GetComponentInChildren<AudioSource>();
        AudioSource menu = NGUI_Sound.instance.m_audioSource;
        Assert.Equal(8, machine.Length);
        Assert.Equal(5, machine.Count(s => s.isPlaying));
        Assert.All(machine.Take(6), s => Assert.Equal(0, s.volume));
        Assert.Equal(0, ground.volume);
        Assert.False(menu.isPlaying);

        // Sound on: the engine and the ground are heard, the move loop while driving.
        GameSave.instance.sound = true;
        Play.Frames(1);
        Assert.Equal(1, machine[0].volume);
        Assert.Equal(0, machine[1].volume);
        Assert.Equal(1, ground.volume);
        Drive(1);
        Play.Frames(1);
        Assert.Equal(1, machine[1].volume);

        // The finish sound plays; the machine is not heard on the finish screen.
        Play.Until(() => State() == NGUI_EGameState.Finish, 300);
        Play.Frames(1);
        Assert.True(menu.isPlaying);
        Assert.Equal(0, machine[0].volume);
    }

    [Fact]
    public void DigAtPointAndPitTasksCompleteTheirOwnRowsOnce()
    {
        Play.ToMain();
        GameScene.LoadLevel(EPlayerType.Normal, 1);
        Reach("level02");
        // A dig-at-point task numbered 1 and a 0.5 m pit numbered 2 join the level's task 0 before
        // GameManager starts them.
        GameManager.Instance().TaskList.Add(new TaskData { m_category = TaskCategory.SpecifyPointWaTu, m_num = 1 });
        GameManager.Instance().TaskList.Add(new TaskData { m_category = TaskCategory.WaKeng, m_num = 2, m_depth = 0.5f });
        Begin();
        GameManager.Instance().DigSoil(1);
        GameManager.Instance().UpdateSpecifyPointWaTu();
        GameManager.Instance().UpdateWaKengTask(2, 0.5f);
        Assert.False(GameUI_Finish.instance.m_completedTask.Contains(0));
        Assert.NotEqual(GameSave.ELevelState.Pass, GameSave.instance.GetLevelState(EPlayerType.Normal, 1));

        // Play goes on after a pause: another touch and a deeper dig complete neither again.
        Play.Click(GameUI_MainUI.instance.m_pause);
        Play.Click(GameUI_Pause.instance.m_pauseContinueBtn);
        GameManager.Instance().UpdateSpecifyPointWaTu();
        GameManager.Instance().UpdateWaKengTask(2, 0.6f);
        Assert.Equal(NGUI_EGameState.InGame, State());
    }
}
