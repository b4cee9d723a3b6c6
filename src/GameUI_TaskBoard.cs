/*
 * Builds and drives the task board for the current machine and level. During Awake it creates one
 * item per task string from TaskItemsConfig, stacking them downward under the board background and
 * keeping them in m_arrTaskItem. AddContentToTaskItem writes a percentage on an item and forwards
 * the same fraction to the HUD progress bar, marking the last item. ShowTaskBoard and
 * HideTaskBoard tween the board and the shared background and switch Time.timeScale between 0 and
 * 1. The OK button hands control back to the HUD and starts level timing for analytics.
 */
using UnityEngine;
using System.Collections;

//小任务
public class  GameUI_TaskBoard : MonoSingleton<GameUI_TaskBoard>
{
    public GameObject m_taskBoardMgr;
    public GameObject m_taskBoardBackground;
    public GameObject m_taskBoardOK;
    public GameObject m_taskTitle;
    public GameObject m_taskTitleBg;
    public GameObject m_taskItemContentPrefab;

    /// <summary>
    /// Set to true by HideTaskBoard.
    /// </summary>
    public bool m_isShow;

    /// <summary>
    /// Spawned item objects, in config order, so an item's index here is the task index used by
    /// AddContentToTaskItem.
    /// </summary>
    public ArrayList m_arrTaskItem = new ArrayList();
    protected new void Awake()
    {
        base.Awake();

        // Items are built in Awake, so they exist before Start's InitPercent fills in their
        // percentages.
        SetTaskItemContent();
    }

    public void HideTween()
    {
        
    }
    public void ShowTween()
    {
        
    }

    public void InitEN()
    {
        if (GameConfig.m_gameLanguage == GameLanguage.EN)
        {
            NGUITools.SetUIImageButtonSprite(MonoSingleton<GameUI_TaskBoard>.instance.m_taskBoardOK, "OK-EN");
            NGUITools.SetSprite(m_taskTitleBg, "levelen");
            m_taskTitleBg.transform.localPosition = new Vector3(-150, 0, 0);
            m_taskTitle.transform.localPosition = new Vector3(100, (90 + 53),0);
        }
    }

    /// <summary>
    /// Closes the board and resumes play. The analytics call receives the one-based level, so
    /// nLevel 0 is reported as 1.
    /// </summary>
    public void TaskBoardOKClick(GameObject obj)
    {
        NGUI_GameState.m_gameState = NGUI_EGameState.InGame;
        //Click
        MonoSingleton<NGUI_Sound>.instance.PlaySound(SoundEnum.Button);
        Time.timeScale = 1f;
        HideTaskBoard();
        MonoSingleton<GameUI_MainUI>.instance.ShowMainUI();
        MonoSingleton<GameUI_Finish>.instance.m_controller.SendMessage("ShowControls");

        //ALDEDOR-友盟统计-关卡开始计时
        LorveRo.XQUmengStatistics.instance.GameAnalytics_StartLevel(GameConfig.nLevel + 1);
    }
    
    /// <summary>
    /// The first item goes at y 90. Each later one goes 5 px below the previous label's scaled
    /// height. For example, a label 50 px tall at 0.6 scale places the next item at 90 − 30 − 5 =
    /// 55. An empty config list creates no items.
    /// </summary>
    public void SetTaskItemContent()
    {
        // --Item-- Content Percent
        float posY = 0, posX = 90, preY = posX;
        GameObject content; GameObject percent;
        ArrayList contentList = TaskItemsConfig.instance.getTaskConfig(GameConfig.nPlayerType, GameConfig.nLevel);
        for (int index = 0; index < contentList.Count; index++)
        {
            GameObject taskItem = Instantiate(m_taskItemContentPrefab);
            m_arrTaskItem.Add(taskItem);
            taskItem.SetActive(true);
            taskItem.name = "TaskItem" + index.ToString();
            taskItem.transform.parent = MonoSingleton<GameUI_TaskBoard>.instance.m_taskBoardBackground.transform;
            taskItem.transform.localScale = new Vector3(1f, 1f, 1f);
            if (index == 0) //第一行的内容Item
            {
                // preY holds the starting 90; posY is filled in only after the first item is
                // placed.
                taskItem.transform.localPosition = new Vector3(-312, preY, 0);
            }
            else
            {
                taskItem.transform.localPosition = new Vector3(-312, posY, 0);
            }
            content = taskItem.GetComponent<GameUI_TaskItem>().m_content;
            content.transform.localScale = new Vector3(0.6f, 0.6f, 1f);
            if (GameConfig.m_gameLanguage == GameLanguage.EN)
            {
                // Only the English text sets the typewriter speed, to 20 characters per second.
                content.GetComponent<TypewriterEffect>().charsPerSecond = 20;
            }

            percent = taskItem.GetComponent<GameUI_TaskItem>().m_percent;
            percent.transform.localScale = new Vector3(0.4f, 0.4f, 1f);

            content.GetComponent<UILabel>().text = (string)contentList[index];

            // Label height is read after the text is set and multiplied by the 0.6 content scale
            // so spacing follows the visible size.
            posY = taskItem.transform.localPosition.y - content.GetComponent<UILabel>().height * content.transform.localScale.y - 5;
        }
    }

    void OnGUI()
    {
    }

    /// <summary>
    /// Progress outside 0–1 is logged and ignored. An i at or beyond the item count is also
    /// ignored. 0.456 shows "(45%)", because the cast truncates.
    /// </summary>
    public void AddContentToTaskItem(int i, float progress)
    {
        if (progress > 1f || progress < 0f)
        {
            Debug.Log(" AddContentToTaskItem " + progress);
            return;
        }
        if(i < m_arrTaskItem.Count)
        {
            GameObject item = (GameObject)m_arrTaskItem[i];
            GameObject percent = item.GetComponent<GameUI_TaskItem>().m_percent;
            percent.GetComponent<UILabel>().text = "(" + ((int)(progress * 100)).ToString() + "%)";
            // Every accepted call also updates the single HUD bar; the item with the highest index
            // counts as the last task.
            MonoSingleton<GameUI_MainUI>.instance.SetTaskProgress(progress, i == m_arrTaskItem.Count - 1);
        }
    }

    // Use this for initialization
    protected new void Start()
    {
        base.Start();
        UIEventListener.Get(m_taskBoardOK).onClick = TaskBoardOKClick;

        // The title sprite name is built from the one-based level, so nLevel 2 uses "level3".
        InitLevel();
        // Setting every item to 0 also sets the HUD bar width to 0.
        InitPercent();
    }

    public void InitPercent()
    {
        for(int i=0; i<m_arrTaskItem.Count; i++)
        {
            AddContentToTaskItem(i, 0);
        }
    }

    public void InitLevel()
    {
        NGUITools.SetSprite(m_taskTitle, "level" + (GameConfig.nLevel + 1).ToString());
    }

    public void Show()
    {
        MonoSingleton<GameUI>.instance.m_background.SetActive(true);
        m_taskBoardMgr.SetActive(true);
    }

    /// <summary>
    /// Marks the TaskBoard state, fades in the background and the board, and freezes time.
    /// </summary>
    public void ShowTaskBoard()
    {
        NGUI_GameState.m_gameState = NGUI_EGameState.TaskBoard;
        MonoSingleton<GameUI>.instance.m_background.SetActive(true);
        MonoSingleton<GameUI>.instance.m_background.GetComponent<UIPlayTween>().Play(true);
        m_taskBoardMgr.SetActive(true);
        m_taskBoardBackground.GetComponent<UIPlayTween>().Play(true);
        Time.timeScale = 0f;
    }
    public void HideTaskBoard()
    {
        m_isShow = true;
        MonoSingleton<GameUI>.instance.m_background.GetComponent<UIPlayTween>().Play(false);
        m_taskBoardBackground.GetComponent<UIPlayTween>().Play(false);
        //consider with pause or game over....
        Time.timeScale = 1f;
        // timeScale is set back to 1 before this, so the scaled-time 0.5 s delay can run and
        // deactivate the objects after the reverse tweens.
        Invoke("InActive", 0.5f);
    }

    public void InActive()
    {
        MonoSingleton<GameUI>.instance.m_background.SetActive(false);
        m_taskBoardMgr.SetActive(false);
    }

    void Update()
    {

    }
}
