/*
 * Builds the task list for the current level and runs level completion. GetTask picks hard-coded
 * TaskData from a key of GameConfig.nLevel plus nPlayerType times 16. CompleteTask records a
 * finished task index in GameUI_Finish's table and recolours its board item. Once every board item
 * is recorded, it calls gamePass, hides buttons, and then either schedules CalStars after a delay
 * or starts the pool rise, depending on the key. gamePass stores gold and star results in fields
 * that the delayed CalStars reads, so gamePass must run first.
 */
using UnityEngine;
using System.Collections;
using System;
using LorveRo;

/// <summary>
/// One task entry. Clear gives the numeric fields -1 and the point the origin, and any field a
/// GetTask case does not set keeps those values; a FindWaterSource task, for instance, keeps
/// m_amount -1 and m_depth -1.
/// </summary>
public class TaskData
{
    public TaskCategory m_category;
    public Vector3 m_point;
    public int m_num;
    public float m_amount;
    public float m_depth;
    public int m_specifyRouteWaShuiGou_line;
    public TaskData()
    {
        Clear();
    }
    public void Clear()
    {
        m_category = TaskCategory.None;
        m_point = new Vector3(0f, 0f, 0f);
        m_num = -1;
        m_amount = -1;
        m_depth = -1;
        m_specifyRouteWaShuiGou_line = -1;
    }
}

public class GameTask : MonoSingleton<GameTask>
{
    /// <summary>
    /// Values computed in gamePass. m_getGoldNum and m_starNum are held until the delayed CalStars
    /// reads them; m_rankScore is used within gamePass.
    /// </summary>
    int m_getGoldNum;
    int m_rankScore;
    int m_starNum;
    public GameTask ()
    {
    }
    /// <summary>
    /// Returns a new ArrayList on each call. Each key from 0 to 31 yields exactly one TaskData with
    /// m_num 0; any other key yields an empty list.
    /// </summary>
    public System.Collections.ArrayList GetTask()
    {
        System.Collections.ArrayList tasks = new System.Collections.ArrayList();
        // The key is level + type * 16. Type 1 with level 5 gives 21, the WaTuAndFangTu case; with
        // type 0 the key equals the level.
        switch (GameConfig.nLevel + (int)GameConfig.nPlayerType * 16)
        {
            //TestScene 1-0
            case 0:
                TaskData task0_0 = new TaskData();
                task0_0.m_category = TaskCategory.MoveToSpecifyPoint;
                task0_0.m_point = new Vector3(0, 0, 0);
                task0_0.m_num = 0;
                tasks.Add(task0_0);
                break;
            //TestScene 1-1
            case 1:
                TaskData task1_0 = new TaskData();
                task1_0.m_category = TaskCategory.WaTuHowMuch;
                // Only the amount-based categories (this one, FillCar and WaTuAndFangTu) set
                // m_amount; every other case leaves it at -1 from Clear.
                task1_0.m_amount = 0.5f;
                task1_0.m_num = 0;
                tasks.Add(task1_0);
                break;
            //TestScene 1-2
            case 2:
                TaskData task2_0 = new TaskData();
                task2_0.m_category = TaskCategory.MoveToSpecifyPoint;
                task2_0.m_point = new Vector3(0, 0, 0);
                task2_0.m_num = 0;
                tasks.Add(task2_0);
                break;
            //TestScene 1-3
            case 3:
                TaskData task3_0 = new TaskData();
                task3_0.m_category = TaskCategory.MoveToSpecifyPoint;
                task3_0.m_point = new Vector3(0, 0, 0);
                task3_0.m_num = 0;
                tasks.Add(task3_0);
                break;
            //TestScene 1-4
            case 4:
                TaskData task4_0 = new TaskData();
                task4_0.m_category = TaskCategory.FillCar;
                task4_0.m_amount = 0.5f;
                task4_0.m_num = 0;
                tasks.Add(task4_0);
                break;
            //TestScene 1-5
            case 5:
                TaskData task5_0 = new TaskData();
                task5_0.m_category = TaskCategory.FillCar;
                task5_0.m_amount = 0.5f;
                task5_0.m_num = 0;
                tasks.Add(task5_0);
                break;
            //TestScene 1-6
            case 6:
                TaskData task6_0 = new TaskData();
                task6_0.m_category = TaskCategory.MoveToSpecifyPoint;
                task6_0.m_point = new Vector3(0f, 0f, 0f);
                task6_0.m_num = 0;
                tasks.Add(task6_0);
                break;
            //TestScene 1-7
            case 7:
                TaskData task7_0plus = new TaskData();
                task7_0plus.m_category = TaskCategory.MoveToSpecifyPoint;
                task7_0plus.m_point = new Vector3(0f, 0f, 0f);
                task7_0plus.m_num = 0;
                tasks.Add(task7_0plus);
                break;
            //TestScene 1-8
            case 8:
                TaskData task8_0 = new TaskData();
                // No point or amount is set for this category; both keep their Clear values.
                task8_0.m_category = TaskCategory.ConnectTwoPool;
                task8_0.m_num = 0;
                tasks.Add(task8_0);
                break;
            //TestScene 1-9
            case 9:
                TaskData task9_0 = new TaskData();
                task9_0.m_category = TaskCategory.MoveToSpecifyPoint;
                task9_0.m_point = new Vector3(0, 0, 0);
                task9_0.m_num = 0;
                tasks.Add(task9_0);
                break;
            //TestScene 1-10
            case 10:
                TaskData task10_0 = new TaskData();
                task10_0.m_category = TaskCategory.MoveToSpecifyPoint;
                task10_0.m_point = new Vector3(0f, 0f, 0f);
                task10_0.m_num = 0;
                tasks.Add(task10_0);
                break;
            //TestScene 1-11
            case 11:
                TaskData task11_0 = new TaskData();
                task11_0.m_category = TaskCategory.MoveToSpecifyPoint;
                task11_0.m_point = new Vector3(0f, 0f, 0f);
                task11_0.m_num = 0;
                tasks.Add(task11_0);
                break;
            //TestScene 1-12
            case 12:
                TaskData task12_0 = new TaskData();
                task12_0.m_category = TaskCategory.GetALLObjectsInPool;
                task12_0.m_num = 0;
                tasks.Add(task12_0);
                break;
            //TestScene 1-13
            case 13:
                TaskData task13_0 = new TaskData();
                task13_0.m_category = TaskCategory.FindWaterSource;
                task13_0.m_num = 0;
                tasks.Add(task13_0);
                break;
            //TestScene 1-14
            case 14:
                TaskData task14_0plus = new TaskData();
                task14_0plus.m_category = TaskCategory.MoveToSpecifyPoint;
                task14_0plus.m_point = new Vector3(0f, 0f, 0f);
                task14_0plus.m_num = 0;
                tasks.Add(task14_0plus);
                break;
            //TestScene 1-15
            case 15:
                TaskData task15_0 = new TaskData();
                task15_0.m_category = TaskCategory.MoveToSpecifyPoint;
                task15_0.m_point = new Vector3(0f, 0f, 0f);
                task15_0.m_num = 0;
                tasks.Add(task15_0);
                break;
            //TestScene 1-16
            case 16:
                TaskData task16_0 = new TaskData();
                task16_0.m_category = TaskCategory.MoveToSpecifyPoint;
                task16_0.m_point = new Vector3(0f, 0f, 0f);
                task16_0.m_num = 0;
                tasks.Add(task16_0);
                break;
            //TestScene 1-17
            case 17:
                // m_point is not set here, so it stays at the origin from Clear, the same value
                // the other MoveToSpecifyPoint cases assign explicitly.
                TaskData task17_0 = new TaskData();
                task17_0.m_category = TaskCategory.MoveToSpecifyPoint;
                task17_0.m_num = 0;
                tasks.Add(task17_0);
                break;
            //TestScene 1-18
            case 18:
                TaskData task18_0 = new TaskData();
                task18_0.m_category = TaskCategory.MoveToSpecifyPoint;
                task18_0.m_num = 0;
                tasks.Add(task18_0);
                break;
            //TestScene 1-19
            case 19:
                TaskData task19_0 = new TaskData();
                task19_0.m_category = TaskCategory.MoveToSpecifyPoint;
                task19_0.m_point = new Vector3(0f, 0f, 0f);
                task19_0.m_num = 0;
                tasks.Add(task19_0);
                break;
            //TestScene 1-20
            case 20:
                TaskData task20_0 = new TaskData();
                task20_0.m_category = TaskCategory.MoveToSpecifyPoint;
                task20_0.m_num = 0;
                tasks.Add(task20_0);
                break;
            //TestScene 1-21
            case 21:
            TaskData task21_0 = new TaskData();
                task21_0.m_category = TaskCategory.WaTuAndFangTu;
                task21_0.m_amount = 0.25f;
                task21_0.m_num = 0;
                tasks.Add(task21_0);
                break;
            //TestScene 1-22
            case 22:
                TaskData task22_0plus = new TaskData();
                task22_0plus.m_category = TaskCategory.MoveToSpecifyPoint;
                task22_0plus.m_num = 0;
                tasks.Add(task22_0plus);
                break;
            //TestScene 1-23
            case 23:
                TaskData task23_0 = new TaskData();
                task23_0.m_category = TaskCategory.MoveToSpecifyPoint;
                task23_0.m_point = new Vector3(0f, 0f, 0f);
                task23_0.m_num = 0;
                tasks.Add(task23_0);
                break;
            //TestScene 1-24
            case 24:
                TaskData task24_0plus = new TaskData();
                task24_0plus.m_category = TaskCategory.MoveToSpecifyPoint;
                task24_0plus.m_num = 0;
                tasks.Add(task24_0plus);
                break;
            //TestScene 1-25
            case 25:
                TaskData task25_0 = new TaskData();
                task25_0.m_category = TaskCategory.GetALLObjectsInPool;
                task25_0.m_point = new Vector3(0f, 0f, 0f);
                task25_0.m_num = 0;
                tasks.Add(task25_0);
                break;
            //TestScene 1-26
            case 26:
                TaskData task26_0 = new TaskData();
                task26_0.m_category = TaskCategory.MoveToSpecifyPoint;
                task26_0.m_point = new Vector3(0f, 0f, 0f);
                task26_0.m_num = 0;
                tasks.Add(task26_0);
                break;
            //TestScene 1-27
            case 27:
                TaskData task27_0 = new TaskData();
                task27_0.m_category = TaskCategory.MoveToSpecifyPoint;
                task27_0.m_point = new Vector3(0f, 0f, 0f);
                task27_0.m_num = 0;
                tasks.Add(task27_0);
                break;
            //TestScene 1-28
            case 28:
                     TaskData task28_0 = new TaskData();
                task28_0.m_category = TaskCategory.FindWaterSource;
                task28_0.m_num = 0;
                tasks.Add(task28_0);
                break;
            //TestScene 1-29
            case 29:
                TaskData task29_0 = new TaskData();
                task29_0.m_category = TaskCategory.MoveToSpecifyPoint;
                task29_0.m_num = 0;
                tasks.Add(task29_0);
                break;
            //TestScene 1-30
            case 30:
                TaskData task30_0 = new TaskData();
                task30_0.m_category = TaskCategory.MoveToSpecifyPoint;
                task30_0.m_point = new Vector3(0f, 0f, 0f);
                task30_0.m_num = 0;
                tasks.Add(task30_0);
                break;
            //TestScene 1-31
            case 31:
                TaskData task31_0 = new TaskData();
                task31_0.m_category = TaskCategory.MoveToSpecifyPoint;
                task31_0.m_point = new Vector3(0f, 0f, 0f);
                task31_0.m_num = 0;
                tasks.Add(task31_0);
                break;
            // Keys outside 0 to 31 add nothing, so the list comes back empty.
            default:
                break;
        }
        return tasks;
    }
    /// <summary>
    /// The game state and finish sound are set before any check, so even an out-of-range or
    /// repeated num leaves the state at Finish.
    /// </summary>
    public void CompleteTask(int num)
    {
        NGUI_GameState.m_gameState = NGUI_EGameState.Finish;
        MonoSingleton<NGUI_Sound>.instance.PlaySound(SoundEnum.Finish);
        // Bounds guard: with 2 board items, num 2 gives 2 < 3 and returns before any lookup.
        if (MonoSingleton<GameUI_TaskBoard>.instance.m_arrTaskItem.Count < num + 1)
			return;
        // A null board item skips the marking and recolouring but still reaches the all-done check
        // below.
        if ((GameObject)MonoSingleton<GameUI_TaskBoard>.instance.m_arrTaskItem[num] != null)
        {
            // m_completedTask is keyed by task index. A new index is stored as true; an index
            // already stored as true returns here, so a repeat call cannot run gamePass or
            // schedule CalStars again.
            if (!MonoSingleton<GameUI_Finish>.instance.m_completedTask.Contains(num))
            {
                MonoSingleton<GameUI_Finish>.instance.m_completedTask.Add(num, true);
            }
            else
            {
                if ((bool)MonoSingleton<GameUI_Finish>.instance.m_completedTask[num])
                {
                    return;
                }
            }
            ((GameObject)MonoSingleton<GameUI_TaskBoard>.instance.m_arrTaskItem[num]).GetComponent<GameUI_TaskItem>().m_content.GetComponent<UILabel>().color = new Color(255f, 255f, 0f);
        }
        // Every index from 0 to Count - 1 must be present and true. One missing or false entry
        // keeps allCompleted false, and the call ends with no further effect.
        bool allCompleted = true;
        for (int i = 0; i < MonoSingleton<GameUI_TaskBoard>.instance.m_arrTaskItem.Count; i++)
        {
            if (!MonoSingleton<GameUI_Finish>.instance.m_completedTask.Contains(i) || !(bool)MonoSingleton<GameUI_Finish>.instance.m_completedTask[i])
            {
                allCompleted = false;
            }
        }
        if (allCompleted)
        {
            gamePass();
            MonoSingleton<GameUI_MainUI>.instance.HideButtons();
            // Uses the same key as GetTask. Keys 4, 5 and 8 wait 5 seconds before CalStars, and
            // keys 13 and 28 start the pool rise with no CalStars scheduled here. All other keys
            // wait 3 seconds. Invoke finds CalStars by its name string, so renaming that method
            // breaks the call without a compile error.
            switch((int)GameConfig.nPlayerType * 16 + GameConfig.nLevel)
            {
                case 4:
                case 5:
                case 8:
                    Invoke("CalStars", 5f);
                    break;
                case 13:
                case 28:
                    // The leading slash makes Find match only a root object named Pool; if there
                    // is none, nothing more happens.
                    GameObject pool = GameObject.Find("/Pool");
                    if (pool)
                    {
                        pool.GetComponent<Pool>().BeginRise();
                    }
                    break;
                default:
                    Invoke("CalStars", 3f);
                    break;
            }
            
        }
    }
    /// <summary>
    /// Records the pass before any reward is computed: the pass count, completion flag and save
    /// come first. Gold, stars and rank score all derive from the scene time at this moment.
    /// </summary>
    void gamePass()
    {
        NGUI_GameState.m_gameState = NGUI_EGameState.Finish;
        GameSave.instance.passLevelTime++;
        GameSave.instance.SetCompleteOfLevel(GameConfig.nPlayerType, GameConfig.nLevel);
        GameSave.instance.SaveGameData();
        m_getGoldNum = GoldConfig.GetGoldNum(MonoSingleton<SceneTime>.instance.m_currentSceneTime);
        m_starNum = 1;
        // StarConfig row for this key: column 0 times each of columns 1 to 4 gives four time
        // limits, and a lower time earns more stars. With a row of 100, 1.0, 0.8, 0.6, 0.4 the
        // limits are 100, 80, 60 and 40. A time of 70 (at least 60, below 80) gives 3 stars, 30
        // gives 5, and 120 keeps the starting 1.
        int index = (int)GameConfig.nPlayerType * 16 + GameConfig.nLevel;
        if (MonoSingleton<SceneTime>.instance.m_currentSceneTime >= (StarConfig.m_starConfig[index, 0] * StarConfig.m_starConfig[index, 1]))
        {
            m_starNum = 1;
        }
        // Each later check can overwrite m_starNum, and the bands stay disjoint only while columns
        // 1 to 4 decrease along the row.
        if (MonoSingleton<SceneTime>.instance.m_currentSceneTime >= (StarConfig.m_starConfig[index, 0] * StarConfig.m_starConfig[index, 2]) && MonoSingleton<SceneTime>.instance.m_currentSceneTime < (StarConfig.m_starConfig[index, 0] * StarConfig.m_starConfig[index, 1]))
        {
            m_starNum = 2;
        }
        if (MonoSingleton<SceneTime>.instance.m_currentSceneTime >= (StarConfig.m_starConfig[index, 0] * StarConfig.m_starConfig[index, 3]) && MonoSingleton<SceneTime>.instance.m_currentSceneTime < (StarConfig.m_starConfig[index, 0] * StarConfig.m_starConfig[index, 2]))
        {
            m_starNum = 3;
        }
        if (MonoSingleton<SceneTime>.instance.m_currentSceneTime >= (StarConfig.m_starConfig[index, 0] * StarConfig.m_starConfig[index, 4]) && MonoSingleton<SceneTime>.instance.m_currentSceneTime < (StarConfig.m_starConfig[index, 0] * StarConfig.m_starConfig[index, 3]))
        {
            m_starNum = 4;
        }
        if (MonoSingleton<SceneTime>.instance.m_currentSceneTime < (StarConfig.m_starConfig[index, 0] * StarConfig.m_starConfig[index, 4]))
        {
            m_starNum = 5;
        }
        
        // Uses the all-level star total as GameSave holds it. Reaching 80 goes through
        // CompletePrestige, which awards Stars80 only while its flag is unset; below 80 the
        // current total is reported to Game Center instead.
        if (GameSave.instance.GetStarsOfAll() >= 80)
        {
            MonoSingleton<GamePrestige>.instance.CompletePrestige(PrestigeCategory.GetStars80, EPrestige.Stars80);
        }
        else
        {
            LorveRo.IOS_GameCenter.instance.submitAchievement(GameSave.instance.GetStarsOfAll(), 80, EPrestige.Stars80);
        }

        // Rank score comes from the same scene time as gold and is handed to the finish panel
        // here.
        m_rankScore = GoldConfig.GetRankScore(MonoSingleton<SceneTime>.instance.m_currentSceneTime);
        MonoSingleton<GameUI_Finish>.instance.SetRankScore(m_rankScore);


        //用网路请求自己的服务器
        AspNetSave.instance.setScore(m_rankScore, GameConfig.nPlayerType, GameConfig.nLevel);
        // The posted value is read back from AspNetSave after setScore, not m_rankScore itself, so
        // the post follows whatever setScore kept for this level.
        int tmpScore = AspNetSave.instance.getScoreOfLevel(GameConfig.nPlayerType, GameConfig.nLevel);
        AspNetSave.instance.postScoreOfLevel(tmpScore, GameConfig.nPlayerType, GameConfig.nLevel);
    }
    /// <summary>
    /// Turns m_starNum into five booleans with the first n set; 3 gives true, true, true, false,
    /// false. These go to ShowFinish with the gold and the count. A value outside 1 to 5, such as
    /// the default 0 before gamePass has run, shows nothing, and GetLevelRank is still called.
    /// </summary>
    public void CalStars()
    {
        switch(m_starNum)
        {
            case 1:
                MonoSingleton<GameUI_Finish>.instance.ShowFinish(true, false, false, false, false, m_getGoldNum, m_starNum);
                break;
            case 2:
                MonoSingleton<GameUI_Finish>.instance.ShowFinish(true, true, false, false, false, m_getGoldNum, m_starNum);
                break;
            case 3:
                MonoSingleton<GameUI_Finish>.instance.ShowFinish(true, true, true, false, false, m_getGoldNum, m_starNum);
                break;
            case 4:
                MonoSingleton<GameUI_Finish>.instance.ShowFinish(true, true, true, true, false, m_getGoldNum, m_starNum);
                break;
            case 5:
                MonoSingleton<GameUI_Finish>.instance.ShowFinish(true, true, true, true, true, m_getGoldNum, m_starNum);
                break;
            default:
                break;
        }
        GetLevelRank();
    }

    public void GetLevelRank()
    {
    }

    public void OnGUI()
    {
    }

	/// <summary>
	/// DontDestroyOnLoad keeps this singleton, and the results gamePass stored, alive across scene
	/// loads.
	/// </summary>
	void Awake(){
		base.Awake ();
		DontDestroyOnLoad (this);
	}
    void Start()
    {
        base.Start();
    }
    void Update()
    {
    }
}
