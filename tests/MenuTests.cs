/*
 * Drives the menus the way a player would, through the Play helpers (ToMain, Boot, Restart, Click,
 * Until, Frames). Results are checked on each panel's static instance, on sprite names, on saved
 * values and on the platform calls collected in UnityPlayerActivity.calls. Each test walks one
 * flow: the cover's toggles and links, choosing a machine and a level through LoadingScene, the
 * garage camera, the prestige list, the gold shop, and saves across a restart. The calls list is
 * static and shared, so it is cleared just before the part whose calls are asserted. After a
 * restart the tests fetch each panel's instance again rather than reuse earlier references.
 */
using System.Collections.Generic;
using System.Linq;
using LorveRo;
using UnityEngine;
using Xunit;

/// <summary>The menu jobs, run from MainScene by clicking, as a player would.</summary>
public class MenuTests
{
    /// <summary>
    /// Follows the button's tweenTarget to its UISprite and returns that sprite's name. Toggles and
    /// level buttons show their state only through this sprite, so states are compared as names
    /// such as "Cover-MusicOff".
    /// </summary>
    static string SpriteOf(GameObject button) { return button.GetComponent<UIButton>().tweenTarget.GetComponent<UISprite>().spriteName; }

    [Fact]
    public void TitleScreenShowsFirstAndItsTogglesPersistAndReachThePlatform()
    {
        // Cleared before booting, so the ShowMoreGame check below sees only calls made by this
        // boot.
        UnityPlayerActivity.calls.Clear();
        Play.ToMain();
        var cover = NGUI_CoverPanel.instance;
        // On boot only the cover is open and the state is Cover; the task and prestige panels stay
        // hidden and the background music is already playing.
        Assert.True(cover.m_mgr.activeSelf);
        Assert.Equal(NGUI_EGameState.Cover, NGUI_GameState.m_gameState);
        Assert.False(NGUI_Task.instance.m_mgr.activeSelf);
        Assert.False(NGUI_Prestige.instance.m_mgr.activeSelf);
        Assert.True(NGUI_Sound.instance.m_backaudioSource.isPlaying);
        // More games are off on this device, so their button stays hidden.
        Assert.Contains("ShowMoreGame", UnityPlayerActivity.calls);
        Assert.False(cover.m_moreGame.activeSelf);

        // Each toggle swaps its sprite to the Off name. Music off stops the background source at
        // once, and sound off is stored as 0 under "SoundSetting" in PlayerPrefs.
        Play.Click(cover.m_music);
        Assert.Equal("Cover-MusicOff", SpriteOf(cover.m_music));
        Assert.False(NGUI_Sound.instance.m_backaudioSource.isPlaying);
        Play.Click(cover.m_sound);
        Assert.Equal("Cover-SoundOff", SpriteOf(cover.m_sound));
        Assert.Equal(0, PlayerPrefs.GetInt("SoundSetting"));

        // Each of these cover buttons, found by its path under Mgr, should forward a platform
        // call. Quit only adds "sysQuit" to the list, and the test carries on after it.
        foreach (string button in new[] { "Rate", "Share", "Quit", "YSCL" })
            Play.Click(GameObject.Find("UI Root/Camera/Cover/Mgr/" + button));
        Assert.Contains("openRateLink", UnityPlayerActivity.calls);
        Assert.Contains(UnityPlayerActivity.calls, c => c.StartsWith("openShare:In\u00a0the\u00a0game"));
        Assert.Contains("sysQuit", UnityPlayerActivity.calls);
        Assert.Contains("XQYSCL", UnityPlayerActivity.calls);

        // The restart is followed by two frames so the new scene's objects can run. Both toggles
        // then read back as off, so the settings were kept across the reload.
        Play.Restart();
        Play.Until(() => Application.loadedLevelName == "MainScene");
        Play.Frames(2);
        Assert.Equal("Cover-SoundOff", SpriteOf(NGUI_CoverPanel.instance.m_sound));
        Assert.Equal("Cover-MusicOff", SpriteOf(NGUI_CoverPanel.instance.m_music));
        Assert.False(NGUI_Sound.instance.m_backaudioSource.isPlaying);
        // Turning music on from the restored off state starts the source again, so the toggle
        // follows the stored setting.
        Play.Click(NGUI_CoverPanel.instance.m_music);
        Assert.True(NGUI_Sound.instance.m_backaudioSource.isPlaying);
    }

    [Fact]
    public void StartChoosesAMachineAndALevelAndLoadsItThroughLoadingScene()
    {
        // Boot is used instead of ToMain so the save can be written before MainScene loads. Normal
        // level 0 is marked complete with 3 stars, and the level board must reflect that.
        Play.Boot();
        GameSave.instance.SetCompleteOfLevel(EPlayerType.Normal, 0);
        GameSave.instance.SetStarsOfLevel(3, EPlayerType.Normal, 0);
        Play.Until(() => Application.loadedLevelName == "MainScene");
        Play.Frames(2);
        var task = NGUI_Task.instance;
        // Start opens the task panel on its mode board with two modes, and neither buy prompt is
        // shown.
        Play.Click(NGUI_CoverPanel.instance.m_startBtn);
        Assert.True(task.m_mgr.activeSelf && task.m_modeBoardMgr.activeSelf);
        Assert.Equal(2, task.m_modeButtons.Count);
        Assert.False(task.m_miniBuyPromptMgr.activeInHierarchy);
        Assert.False(task.m_buyPromptMgr.activeInHierarchy);

        // Cleared so that "AD_showInsert" can only come from picking the machine.
        UnityPlayerActivity.calls.Clear();
        // Picking the first mode's excavator moves on to the level board and asks the platform for
        // an interstitial.
        Play.Click(((Mode)task.m_modeButtons[0]).m_excavatorBtn);
        Assert.True(task.m_middleTaskBoarMgr.activeSelf);
        Assert.Contains("AD_showInsert", UnityPlayerActivity.calls);
        var levels = task.m_middleTaskButtons.Cast<TaskButton>().ToList();
        Assert.Equal(16, levels.Count);
        // The 16 level buttons are split over two pages of the grid, with 8 under each child.
        Assert.Equal(new[] { 8, 8 }, task.m_middleUITaskGrid.transform.Cast<Transform>().Select(p => p.childCount));
        // Level 0, passed with 3 stars, shows the plain "Level-Bg" sprite and three of its five
        // stars lit.
        Assert.Equal("Level-Bg", SpriteOf(levels[0].m_btn));
        Assert.Equal(new[] { "Task-StarOn", "Task-StarOn", "Task-StarOn", "Task-StarOff", "Task-StarOff" },
            levels[0].m_stars.Cast<GameObject>().Select(s => s.GetComponent<UISprite>().spriteName));
        // Level 1, the one after the passed level, is open but has no stars yet. Level 2 shows
        // "Level-Locked", and Play.Click reports that click as not taken.
        Assert.True(levels[1].m_btn.GetComponent<UIButton>().isEnabled);
        Assert.False(levels[1].m_starMgr.activeSelf);
        Assert.Equal("Level-Locked", SpriteOf(levels[2].m_btn));
        Assert.False(Play.Click(levels[2].m_btn));

        // Back, board by board, to the cover.
        Play.Click(task.m_backBtn);
        // The first back only returns from the levels to the mode board. The second back closes
        // the task panel, and the 60 frames give the closing time to finish before the panel and
        // state are checked.
        Assert.True(task.m_modeBoardMgr.activeSelf);
        Assert.False(task.m_middleTaskBoarMgr.activeSelf);
        Play.Click(task.m_backBtn);
        Play.Frames(60);
        Assert.False(task.m_mgr.activeSelf);
        Assert.Equal(NGUI_EGameState.Cover, NGUI_GameState.m_gameState);

        // The board is reopened the same way, and the level buttons gathered earlier are clicked
        // again, so the same button objects are reused.
        Play.Click(NGUI_CoverPanel.instance.m_startBtn);
        Play.Click(((Mode)task.m_modeButtons[0]).m_excavatorBtn);
        var loads = new List<string>();
        // Every scene load is recorded by name until the finally removes the handler, so loads in
        // later tests never reach this list.
        Engine.sceneLoading += loads.Add;
        // An empty level01 scene is registered when the engine has none, so the chosen level has
        // something to load.
        if (!Engine.HasScene("level01")) Engine.AddScene("level01", () => { });
        try
        {
            Play.Click(levels[0].m_btn);
            Play.Until(() => Application.loadedLevelName == "level01", 10);
        }
        finally { Engine.sceneLoading -= loads.Add; }
        // The level is reached through LoadingScene first and only then level01. The chosen level
        // is stored zero-based in GameConfig.nLevel, and the state becomes Loading.
        Assert.Equal(new[] { "LoadingScene", "level01" }, loads);
        Assert.Equal(0, GameConfig.nLevel);
        Assert.Equal(NGUI_EGameState.Loading, NGUI_GameState.m_gameState);
    }

    [Fact]
    public void AFullScreenAdThatIsNotShownStillFinishes()
    {
        Play.ToMain();
        // Under the Normal policy no interstitial is shown.
        XQSystem.instance.Policy = XQSystem.ADPolicy.Normal;
        bool finished = false;
        // The callback must run inside showAD itself, since finished is checked straight after
        // with no frames in between.
        XQFullInsert.instance.showAD(() => finished = true);
        Assert.True(finished);
    }

    [Fact]
    public void LoadingScreenStaysShownAfterLoadingLightRestartsIt()
    {
        Play.ToMain();
        // The target is set to a scene name that does not exist, and LoadingScene is loaded
        // directly. Three frames later its loading panel must still be shown.
        LoadingScene.curScene = "not-a-scene";
        Application.LoadLevel("LoadingScene");
        Play.Frames(3);
        Assert.True(Loading.instance.m_mgr.activeSelf);
    }

    [Fact]
    public void GarageShowsTheChosenMachineAndGoesBackToTheCover()
    {
        Play.ToMain();
        var garage = NGUI_Garage.instance;
        // The garage opens with its 3D camera on and three machines to choose from.
        Play.Click(NGUI_CoverPanel.instance.m_garageBtn);
        Assert.True(garage.m_mgr.activeSelf && garage.m_3dCamera.activeSelf);
        Assert.Equal(3, garage.m_arrExcavator.Count);

        // Choosing the second machine shows its "SmallDescEN" description and leaves only the
        // matching cover model active. It also makes that model the touch target and points the
        // camera at it to within 0.1 degree.
        Play.Click(((Excavator)garage.m_arrExcavator[1]).gameObject);
        Assert.Equal("SmallDescEN", garage.m_desc.GetComponent<UISprite>().spriteName);
        var models = NGUI_CoverPanel.instance.m_arrExcavator.Cast<GameObject>().ToList();
        Assert.Equal(new[] { false, true, false }, models.Select(m => m.activeSelf));
        Transform camera = garage.m_3dCamera.transform;
        Assert.Same(models[1].transform, EasyTouchMyInput.instance.m_target);
        Assert.True(Vector3.Angle(camera.forward, models[1].transform.position - camera.position) < 0.1f);

        // A swipe across turns the camera around the machine, still looking at it; picking a
        // machine puts it back in front.
        Vector3 front = camera.position;
        DrivingTests.Swipe();
        Vector3 machine = models[1].transform.position;
        // The expected spot turns the camera's offset from the machine by 30 degrees about the
        // vertical, machine + rotation·(front − machine), to within a millimetre. The camera still
        // faces the machine afterwards.
        Assert.True(Vector3.Distance(machine + Quaternion.AngleAxis(30, Vector3.up) * (front - machine), camera.position) < 0.001f);
        Assert.True(Vector3.Angle(camera.forward, machine - camera.position) < 0.1f);
        // Choosing a machine puts the camera exactly at that model's position plus m_cameraOffset,
        // which undoes the swipe.
        Play.Click(((Excavator)garage.m_arrExcavator[0]).gameObject);
        Assert.Equal(models[0].transform.position + EasyTouchMyInput.instance.m_cameraOffset, camera.position);

        // The garage's gold button opens the shop. The shop's back button returns to the garage
        // with its 3D camera still on.
        Play.Click(garage.m_dibuGoldBuy);
        Assert.True(GoldShop.instance.m_mgr.activeSelf);
        Play.Click(GoldShop.instance.m_backBtn);
        Assert.True(garage.m_mgr.activeSelf && garage.m_3dCamera.activeSelf);

        // After back and 30 frames the garage is closed and the cover is open. No model is left
        // active, and Start accepts a click again.
        Play.Click(garage.m_backBtn);
        Play.Frames(30);
        Assert.False(garage.m_mgr.activeSelf);
        Assert.True(NGUI_CoverPanel.instance.m_mgr.activeSelf);
        Assert.DoesNotContain(models, m => m.activeSelf);
        Assert.True(Play.Click(NGUI_CoverPanel.instance.m_startBtn));
    }

    [Fact]
    public void PrestigePanelListsEveryAchievementSortedWithTheScore()
    {
        // Boot again, so the prestige data is in place before MainScene loads. The Gold100000
        // achievement is marked shown by saving an encrypted int under "PrestigeIsShow" plus its
        // number, and the score is set to 100.
        Play.Boot();
        EncryptPref.SaveInt("PrestigeIsShow" + (int)EPrestige.Gold100000, 1);
        PrestigeScore.SetPrestigeScore(100);
        Play.Until(() => Application.loadedLevelName == "MainScene");
        Play.Frames(2);
        Play.Click(NGUI_CoverPanel.instance.m_startBtn);
        // The prestige panel is reached from the task panel, and its score label shows the stored
        // score as plain text.
        Play.Click(NGUI_Task.instance.m_prestigeBtn);
        var prestige = NGUI_Prestige.instance;
        Assert.True(prestige.m_mgr.activeSelf);
        Assert.Equal("100", prestige.m_scoreLabel.GetComponent<UILabel>().text);

        // One row is read per grid child, through its PrestigeItem, and there must be a row for
        // every English config entry.
        var rows = prestige.m_uiGrid.transform.Cast<Transform>().Select(t => t.GetComponentInChildren<PrestigeItem>()).ToList();
        Assert.Equal(PrestigeItemConfig.instance.m_prestigeItemConfigEN.Count, rows.Count);
        // The achievement marked shown sorts first, with its text, the received icon and a yellow
        // label.
        Assert.Equal("Won 100000 coins.", rows[0].m_label.GetComponent<UILabel>().text);
        Assert.Equal("Prestige-Received", rows[0].m_icon.GetComponent<UISprite>().spriteName);
        Assert.Equal(Color.yellow, rows[0].m_label.GetComponent<UILabel>().color);
        // The other rows are in ascending order of reward, parsed as integers so the order is
        // numeric rather than textual.
        var rewards = rows.Skip(1).Select(r => int.Parse(r.m_score.GetComponent<UILabel>().text)).ToList();
        Assert.Equal(rewards.OrderBy(r => r), rewards);
        // Every row's label and score match the config entry for its own m_index: Key is the text
        // and Value is the score.
        foreach (PrestigeItem row in rows)
        {
            var item = PrestigeItemConfig.instance.GetPrestigeItem((EPrestige)row.m_index);
            Assert.Equal(item.Key, row.m_label.GetComponent<UILabel>().text);
            Assert.Equal(item.Value, row.m_score.GetComponent<UILabel>().text);
        }
        Assert.All(rows.Skip(1), r => Assert.Equal("Prestige-NotReceived", r.m_icon.GetComponent<UISprite>().spriteName));

        // Back from the prestige panel returns to the task panel, not to the cover.
        Play.Click(prestige.m_backBtn);
        Assert.False(prestige.m_mgr.activeSelf);
        Assert.True(NGUI_Task.instance.m_mgr.activeSelf);
    }

    [Fact]
    public void GoldPackIsPaidOnlyWhenTheDeviceSaysSoAndShopGoesBack()
    {
        Play.ToMain();
        Play.Click(NGUI_CoverPanel.instance.m_garageBtn);
        Play.Click(NGUI_Garage.instance.m_dibuGoldBuy);
        var shop = GoldShop.instance;
        // Pack3 is looked up by its path under the shop's Mgr.
        GameObject pack = GameObject.Find("UI Root/Camera/GoldShop/Mgr/Pack3");

        // Cleared so the pay call checked below can only come from this click.
        UnityPlayerActivity.calls.Clear();
        // Without a confirmation from the device, the click still sends "Pay_payGold:3" but adds
        // no gold. The shadow is off again two frames later.
        Play.Click(pack);
        Play.Frames(2);
        Assert.Contains("Pay_payGold:3", UnityPlayerActivity.calls);
        Assert.False(shop.m_Shadow.activeSelf);
        Assert.Equal(0, GameSave.instance.goldNum);

        // PayNext lets the next payment succeed. The same pack then adds 22000 gold, shown in both
        // the shop's and the garage's gold labels.
        UnityPlayerActivity.PayNext();
        Play.Click(pack);
        Play.Frames(2);
        Assert.False(shop.m_Shadow.activeSelf);
        Assert.Equal(22000, GameSave.instance.goldNum);
        Assert.Equal("22000", shop.m_goldNum.GetComponent<UILabel>().text);
        Assert.Equal("22000", NGUI_Garage.instance.m_dibuGoldNum.GetComponent<UILabel>().text);

        // The shop's back button closes the shop, and the garage's back button still accepts a
        // click.
        Play.Click(shop.m_backBtn);
        Assert.False(shop.m_mgr.activeSelf);
        Assert.True(Play.Click(NGUI_Garage.instance.m_backBtn));
    }

    [Fact]
    public void SavesSurviveARestart()
    {
        Play.ToMain();
        // Sets one value of each saved kind: gold, a passed Mini level with 4 stars, a shown
        // prestige, the prestige score and a way entry.
        GameSave.instance.goldNum = 1234;
        GameSave.instance.SetCompleteOfLevel(EPlayerType.Mini, 0);
        GameSave.instance.SetStarsOfLevel(4, EPlayerType.Mini, 0);
        PrestigeIsShow.instance.SetPrestigeIsShow((int)EPrestige.Move100, 1);
        PrestigeScore.SetPrestigeScore(20);
        Ways.instance.SetWays(1, 2, 1);

        Play.Restart();
        Play.Until(() => Application.loadedLevelName == "MainScene");
        Play.Frames(2);
        Assert.Equal(1234, GameSave.instance.goldNum);
        // After the reload, Mini level 0 reads as passed and level 1 as unlocked. The star total
        // for Mini is the 4 stars given to level 0.
        Assert.Equal(GameSave.ELevelState.Pass, GameSave.instance.GetLevelState(EPlayerType.Mini, 0));
        Assert.Equal(GameSave.ELevelState.Unlock, GameSave.instance.GetLevelState(EPlayerType.Mini, 1));
        Assert.Equal(4, GameSave.instance.GetStarsOfType(EPlayerType.Mini));
        Assert.Equal(1, PrestigeIsShow.instance.GetPrestigeIsShow((int)EPrestige.Move100));
        Assert.Equal(20, PrestigeScore.GetPrestigeScore());
        Assert.Equal(1, Ways.instance.GetWays(1, 2));
    }
}
