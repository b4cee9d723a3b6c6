/*
 * Drives one entry of the mode list, for index 0–2 mapped to the Normal, Mini and Huge player
 * types. create instantiates the prefab and calls Init. Init picks CN or EN sprites according to
 * the GameSave lock state, sets m_mode, shows the star count, applies the waiting state and wires
 * the trial and excavator clicks. Clicks write the chosen type, mode and level into GameConfig,
 * then either load a trial scene, open the Mini buy prompt or move on to the task board.
 * payComplete unlocks the type and redraws the entry as unlocked.
 */
using UnityEngine;

public class Mode : MonoBehaviour {

    public GameObject m_modeItem;
    public GameObject m_excavatorBtn;
    public GameObject m_starBg;
    public GameObject m_starNum;
    public GameObject m_waiting;
    public GameObject m_name;
    public int m_index;
    public EPlayerType m_mode;
    /// <summary>
    /// Indexed by m_index. Entry 0 is empty, so only indices 1 and 2 name trial scenes.
    /// </summary>
    public static string[] m_trialSceneName ={ string.Empty,
                                        "level00mini",
                                     "level00big"
                                   };
    /// <summary>
    /// Init also casts the index straight to EPlayerType for GameSave lookups, so this order has to
    /// match the enum order.
    /// </summary>
    public static EPlayerType[] m_modeConfig ={
                                        EPlayerType.Normal,
                                        EPlayerType.Mini,
                                        EPlayerType.Huge
                                      };
    /// <summary>
    /// Rows are mode indices. The columns are the excavator button sprite base, the trial button
    /// sprite and the title sprite, and the first column is the same in the CN and EN tables.
    /// </summary>
    public static string[,] m_modeItemCN ={ { "Excavator-Normal0", "Trial-CN", "Normal-Title-CN" },
                                          { "Excavator-Mini0", "Trial-CN", "Mini-Title-CN"},
                                          {"Excavator-Huge0", "Trial-CN", "Giant-Title-CN"}
                                        };
    public static string[,] m_modeItemEN ={ { "Excavator-Normal0", "Trial-EN", "Normal-Title-EN"},
                                          { "Excavator-Mini0", "Trial-EN", "Mini-Title-EN"},
                                          {"Excavator-Huge0", "Trial-EN", "Giant-Title-EN"}
                                        };
    public GameObject m_trialBtn;

    public static Mode create(Transform parentTrans, GameObject prefab, int index) {
        GameObject go = Instantiate(prefab) as GameObject;
        go.SetActive(true);
        go.name = " mode " + index;
        // Reparenting keeps the world scale, so the local scale is reset to 1 afterwards.
        go.transform.parent = parentTrans;
        go.transform.localScale = new Vector3(1, 1, 1);
        Mode mode = go.GetComponent<Mode>();

        mode.Init(index);
        return mode;
    }

    public void Init(int index) {
        m_index = index;

        if (GameConfig.m_gameLanguage == GameLanguage.CN)
        {
            // A Lock state selects the "-Lock" excavator sprite and the trial button, and any
            // other state selects the plain sprite.
            SetTaskItem(m_modeItemCN[index, 0], m_modeItemCN[index, 1], m_modeItemCN[index, 2], GameSave.instance.GetPlayerState((EPlayerType)(index)) == GameSave.EPlayerState.Lock);

        }
        else if (GameConfig.m_gameLanguage == GameLanguage.EN)
        {
            SetTaskItem(m_modeItemEN[index, 0], m_modeItemEN[index, 1], m_modeItemEN[index, 2], GameSave.instance.GetPlayerState((EPlayerType)(index)) == GameSave.EPlayerState.Lock);
        }
        SetMode(index);
        (m_starNum.GetComponent("UILabel") as UILabel).text = GameSave.instance.GetStarsOfType((EPlayerType)(index)).ToString();

        // Runs after SetTaskItem, so its trial button and star visibility overrides what
        // SetTaskItem chose.
        InitWaiting();

        UIEventListener.Get(m_trialBtn).onClick = TrialClick;
        UIEventListener.Get(m_excavatorBtn).onClick = ExcavatorClick;

    }

    /// <summary>
    /// Only indices 0 and 1 are playable. Index 2 shows the waiting sprite, hides the stars and
    /// trial button, and disables the excavator collider so it cannot be clicked.
    /// </summary>
    public void InitWaiting() {
        if (m_index < 2) {

            m_starBg.SetActive(true);
            // For example, a Mini type that is still locked keeps its trial button visible.
            if (GameSave.instance.GetPlayerState((EPlayerType)m_index) == GameSave.EPlayerState.UnLock) {
                m_trialBtn.SetActive(false);
            }
            else {
                m_trialBtn.SetActive(true);
            }
            m_waiting.SetActive(false);
        }
        else {

            m_starBg.SetActive(false);
            m_trialBtn.SetActive(false);

            m_waiting.SetActive(true);
            if (GameConfig.m_gameLanguage == GameLanguage.EN) {
                NGUITools.SetSprite(m_waiting, "waitingen");

            }
            m_excavatorBtn.transform.GetComponent<BoxCollider>().enabled = false;


        }

    }

    public void TrialClick(GameObject obj) {
        GameConfig.nPlayerType = this.m_mode;
        MonoSingleton<NGUI_Sound>.instance.PlaySound(SoundEnum.Button);
        Debug.Log(" trial " + GameConfig.nPlayerType);
        GameConfig.nGameMode = EGameMode.Trial;
        NGUI_GameState.m_gameState = NGUI_EGameState.Cruise;
        // A trial uses the mode index as its level number, so index 1 loads "level00mini" with
        // nLevel 1.
        GameConfig.nLevel = m_index;
        GameScene.LoadLevel(m_trialSceneName[m_index]);

    }
    public void SetMode(int index) {
        m_mode = m_modeConfig[index];
    }

    /// <summary>
    /// The sprite chosen here also acts as the lock flag, because ExcavatorClick tests the
    /// displayed sprite name for "Lock". The unlocked branch adds 45 to the star background x on
    /// every call, so calling it twice shifts the background 90.
    /// </summary>
    public void SetTaskItem(string excavator, string trial, string title, bool isLock) {
        if (isLock) {

            NGUITools.SetUIImageButtonSprite(m_excavatorBtn, excavator + "-Lock");
            m_trialBtn.SetActive(true);
            NGUITools.SetUIImageButtonSprite(m_trialBtn, trial);
        }
        else {
            m_starBg.transform.localPosition = new Vector3(m_starBg.transform.localPosition.x + 45, m_starBg.transform.localPosition.y, m_starBg.transform.localPosition.z);
            m_trialBtn.SetActive(false);
            NGUITools.SetUIImageButtonSprite(m_excavatorBtn, excavator);
        }
        (m_name.GetComponent("UISprite") as UISprite).spriteName = title;
        m_name.GetComponent<UISprite>().MakePixelPerfect();
    }
    public void ExcavatorClick(GameObject obj) {
        // Index 2 is the waiting entry and its collider is already disabled, so this also guards
        // direct calls.
        if (m_index > 1) {
            return;
        }
        // Switching to a different player type restarts from level 0, and picking the same type
        // keeps the current level.
        if (m_mode != GameConfig.nPlayerType) {
            GameConfig.nLevel = 0;
        }
        GameConfig.nPlayerType = this.m_mode;
        GameConfig.nGameMode = EGameMode.Normal;
        MonoSingleton<NGUI_Sound>.instance.PlaySound(SoundEnum.Button);
        Debug.Log(" choose mode " + GameConfig.nPlayerType);
        // Reads the sprite shown by the button's tween target. Only a locked Mini opens the buy
        // prompt, and a locked Normal or Huge only updates GameConfig.
        if ((m_excavatorBtn.GetComponent("UIButton") as UIButton).tweenTarget.GetComponent<UISprite>().spriteName.Contains("Lock")) {

            if (GameConfig.nPlayerType == EPlayerType.Mini) {

                MonoSingleton<NGUI_Task>.instance.m_miniBuyPromptMgr.SetActive(true);
                NGUITools.EnableButtons(MonoSingleton<NGUI_Task>.instance.m_mgr, false);
                MonoSingleton<GoldShop>.instance.m_isFromGold = false;
                NGUI_Task.m_currentTask = ETask.Mode;
			}
		} else {
			// When unlocked, the task board is shown and filled and the mode board slides back.
			MonoSingleton<NGUI_Task>.instance.PlayTaskBoardMgrTween ();

			MonoSingleton<NGUI_Task>.instance.SetTaskItem (true);


			MonoSingleton<NGUI_Task>.instance.PlayModeBoardMgrTweenBack ();
			NGUI_Task.m_currentTask = ETask.Task;

		}



    }
    /// <summary>
    /// Unlocks the type in GameSave and then mirrors the unlocked branch of SetTaskItem: plain
    /// sprite, star background +45 and the trial button hidden. The plain sprite comes from the CN
    /// table, whose first column matches EN.
    /// </summary>
    public void payComplete() {
        Debug.Log(" you have payed ");

        GameSave.instance.SetPlayerState((EPlayerType)(m_index), GameSave.EPlayerState.UnLock);

        NGUITools.SetUIImageButtonSprite(m_excavatorBtn, m_modeItemCN[m_index, 0]);
        m_starBg.transform.localPosition = new Vector3(m_starBg.transform.localPosition.x + 45, m_starBg.transform.localPosition.y, m_starBg.transform.localPosition.z);
        m_trialBtn.SetActive(false);

        MonoSingleton<NGUI_Task>.instance.SetWayItems();
    }
}
