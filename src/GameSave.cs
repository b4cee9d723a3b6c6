/*
 * Holds the game's saved progress in one singleton that is created on first access. Sound, music
 * and the help flag go through PlayerPrefs. Distance, dug amount, play time, pass count, stars,
 * level states, player-type unlock states, gold and relives go through device-locked
 * ObscuredPrefs. The constructor sizes the arrays to 3 player types by 16 levels, sets up the
 * device lock and then loads every value into mGameData. Most setters write through and save at
 * once, but distance, dug amount and scene time stay in memory until SaveGameData runs. Completing
 * a level unlocks the next one, and completing a whole row unlocks the next player type.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class GameSave
{
    /// <summary>
    /// In-memory mirror of every saved value. loadGameData fills it and the properties below read
    /// and write it, so each field must stay paired with its key in GameSaveKey.
    /// </summary>
    public struct GameSaveData
    {
        public int nMusic;      //声音音乐

        public int nSound;      //声音效果

        public int nHelpOnce;   //帮助提示

        public float nMoveDistance; //当前奔跑距离

        public float nWaTuAmount;//当前挖土方数

        public float nSceneTime;//当前用时

        /// <summary>
        /// Read and written through passLevelTime under the key nKeyOOPasslevelTime.
        /// </summary>
        public int nPassNumber;
        //star
        public int[,] nLevelStars;
        //level
        public ELevelState[,] nLevelStates;
        //type
        public EPlayerState[] nPlayerStates;

        //Gold

        public int nGoldNum;
        //Relive

        public int nRelive;
    }

    /// <summary>
    /// Storage key names. After a rename, loadGameData finds nothing under the new name and falls
    /// back to its defaults, so the old saved values are no longer read.
    /// </summary>
    public struct GameSaveKey
    {
        public const string nKeySound = "SoundSetting";
        public const string nKeyMusic = "MusicSetting";
        public const string nKeyHelpOnce = "HelpOnce";

        public const string nOOKeyMoveDistance = "OOMoveDistance";
        public const string nKeyOOWaTuAmount = "OOWaTuAmount_";
        public const string nKeyOOSceneTime = "OOSceneTime_";
        public const string nKeyOOPasslevelTime = "OOPasslevelTime";
        public const string nKeyOOLevelState = "OOLevelState";
        public const string nKeyOOGoldNum = "GoldNum";
        public const string nKeyOORelive = "OORelive";
    }

    /// <summary>
    /// The one live copy of the save data. GameSaveData is a struct held in this field, so the
    /// property setters change it in place.
    /// </summary>
    public GameSaveData mGameData;

    /// <summary>
    /// Each state is saved as its int value, so reordering the members would change the meaning of
    /// values already saved. A missing key loads as Lock (0).
    /// </summary>
    public enum ELevelState
    {
        Lock = 0,

        Pass,

        Unlock
    }

    /// <summary>
    /// Unlock state of one player type, saved as its int value. A missing key loads as Lock.
    /// </summary>
    public enum EPlayerState
    {
        Lock = 0,

        UnLock
    }

    private static GameSave _instance = null;

    private GameSave()
    {
        mGameData = new GameSaveData();
        // Rows are the 3 player types and columns the 16 levels. Every loop and bound in this
        // class (i < 3, level < 16) depends on these sizes.
        mGameData.nLevelStars = new int[3, 16];
        mGameData.nLevelStates = new ELevelState[3, 16];
        mGameData.nPlayerStates = new EPlayerState[3];

        // The device lock level and the foreign-save callback are set before ForceLockToDeviceInit
        // and before the first load, so the reads in loadGameData already run under them.
        ObscuredPrefs.lockToDevice = ObscuredPrefs.DeviceLockLevel.Strict;

        ObscuredPrefs.onPossibleForeignSavesDetected = callBack_PossibleForeignSavesDetected;
        ObscuredPrefs.ForceLockToDeviceInit();

        // Runs last because loadGameData writes into the arrays allocated above.
        loadGameData();
    }

    /// <summary>
    /// Wipes both stores, then reloads. mGameData therefore drops to the defaults in loadGameData:
    /// sound, music and help on, level 0 of each type unlocked, and the first two player types
    /// unlocked.
    /// </summary>
    void callBack_PossibleForeignSavesDetected()
    {
        PlayerPrefs.DeleteAll();
        PlayerPrefs.Save();

        ObscuredPrefs.DeleteAll();
        ObscuredPrefs.Save();
        loadGameData();
    }

    public static GameSave instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GameSave();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Every read supplies a default for a missing key, so a fresh install produces a playable
    /// state without writing anything first.
    /// </summary>
    public void loadGameData()
    {
        mGameData.nHelpOnce = PlayerPrefs.GetInt(GameSaveKey.nKeyHelpOnce, 1);
        // Distance starts from 1 when nothing is stored, while the dug amount and scene time start
        // from 0.
        mGameData.nMoveDistance = ObscuredPrefs.GetFloat(GameSaveKey.nOOKeyMoveDistance, 1f);
        mGameData.nWaTuAmount = ObscuredPrefs.GetFloat(GameSaveKey.nKeyOOWaTuAmount, 0f);
        mGameData.nSceneTime = ObscuredPrefs.GetFloat(GameSaveKey.nKeyOOSceneTime, 0f);

        mGameData.nPassNumber = ObscuredPrefs.GetInt(GameSaveKey.nKeyOOPasslevelTime, 0);


        mGameData.nMusic = PlayerPrefs.GetInt(GameSaveKey.nKeyMusic, 1);
        mGameData.nSound = PlayerPrefs.GetInt(GameSaveKey.nKeySound, 1);

        for (int i = 0; i < 3; ++i)
        {

            for (int level = 0; level < 16; ++level)
            {
                // Each (type, level) cell has its own keys: stars via id_stars and state via
                // id_level. The stored int is cast back to ELevelState unchecked.
                mGameData.nLevelStars[i, level] = ObscuredPrefs.GetInt(id_stars((EPlayerType)i, level), 0);

                mGameData.nLevelStates[i, level] = (ELevelState)ObscuredPrefs.GetInt(id_level((EPlayerType)i, level), (int)ELevelState.Lock);
            }

            mGameData.nPlayerStates[i] = (EPlayerState)ObscuredPrefs.GetInt(id_types((EPlayerType)i), (int)EPlayerState.Lock);
        }


        // The first two player types come out unlocked after every load, whatever was stored. This
        // is applied in memory only and not written back.
        if (mGameData.nPlayerStates[0] == EPlayerState.Lock)
            mGameData.nPlayerStates[0] = EPlayerState.UnLock;
        if (mGameData.nPlayerStates[1] == EPlayerState.Lock)
            mGameData.nPlayerStates[1] = EPlayerState.UnLock;

        // Level 0 of each type is at least Unlock. A stored Pass is left as it is.
        for (int i = 0; i < 3; ++i)
        {
            if (mGameData.nLevelStates[i, 0] == ELevelState.Lock)
                mGameData.nLevelStates[i, 0] = ELevelState.Unlock;

        }

        mGameData.nGoldNum = ObscuredPrefs.GetInt(GameSaveKey.nKeyOOGoldNum, 0);
        mGameData.nRelive = ObscuredPrefs.GetInt(GameSaveKey.nKeyOORelive, 0);
    }

    /// <summary>
    /// The setter stores and saves immediately. Unlike goldNum, it does not clamp the value.
    /// </summary>
    public int reliveCount
    {
        get
        {
            return mGameData.nRelive;
        }
        set
        {
            mGameData.nRelive = value;
            ObscuredPrefs.SetInt(GameSaveKey.nKeyOORelive, mGameData.nRelive);
            ObscuredPrefs.Save();
        }
    }

    //gold
    public int goldNum
    {
        get
        {
            return mGameData.nGoldNum;
        }
        set
        {
            // Negative results clamp to 0. For example, spending 50 with 30 left stores 0.
            mGameData.nGoldNum = value;
            mGameData.nGoldNum = Mathf.Max(mGameData.nGoldNum, 0);
            // Each panel refreshes only when its GetInstance check tests true, so a view that is
            // not open is skipped.
            if (GoldShop.GetInstance())
            {
                GoldShop.instance.InitGoldNum();
            }

            if (NGUI_Garage.GetInstance())
            {
                NGUI_Garage.instance.InitGold();
            }

            if (NGUI_Task.GetInstance())
            {
                NGUI_Task.instance.InitGoldNum();
            }

            // A balance of exactly 100000 takes the else branch and reports progress toward the
            // achievement rather than completing it.
            if (mGameData.nGoldNum > 100000)
            {
                GamePrestige.instance.CompletePrestige(PrestigeCategory.Gold, EPrestige.Gold100000);
            }
            else
            {
                LorveRo.IOS_GameCenter.instance.submitAchievement(mGameData.nGoldNum, 100000, EPrestige.Gold100000);
            }
            // The coin score is reported on every change, before the value is persisted.
            LorveRo.IOS_GameCenter.instance.reportScore(mGameData.nGoldNum, LorveRo.GameCenterScore.Coin);

            ObscuredPrefs.SetInt(GameSaveKey.nKeyOOGoldNum, mGameData.nGoldNum);
            ObscuredPrefs.Save();
        }
    }




    //帮助弹出一次全局数据
    public bool showHelpOnce
    {
        get
        {
            // Any stored value other than 1 reads as false.
            return mGameData.nHelpOnce == 1 ? true : false;
        }
        set
        {
            mGameData.nHelpOnce = (value == true) ? 1 : 0;
            PlayerPrefs.SetInt(GameSaveKey.nKeyHelpOnce, mGameData.nHelpOnce);
            PlayerPrefs.Save();
        }
    }

    //------------------------------------------------------
    #region 移动距离变量
    //移动距离数据
    public float moveDistance
    {
        get { return mGameData.nMoveDistance; }
        set
        {
            // Not persisted here. The value reaches storage only when SaveGameData runs.
            mGameData.nMoveDistance = value;
        }
    }
    #endregion
    //------------------------------------------------------
    #region 挖土土方数
    //挖土数据
    public float waTuAmount
    {
        get
        {
            return mGameData.nWaTuAmount;
        }
        set
        {
            // Kept in memory only until SaveGameData writes it.
            mGameData.nWaTuAmount = value;
        }
    }
    #endregion
    //------------------------------------------------------
    #region 场景用时
    //场景用时
    public float sceneTime
    {
        get
        {
            return mGameData.nSceneTime;
        }
        set
        {
            // Kept in memory only until SaveGameData writes it.
            mGameData.nSceneTime = value;
        }
    }
    #endregion
    #region 保存数据
    //保存数据
    public void SaveGameData()
    {
        // Writes the three in-memory counters, saves, then reports scene time in seconds against
        // the play-time achievements. For example, 600 is 10 minutes and 18000 is 5 hours.
        ObscuredPrefs.SetFloat(GameSaveKey.nOOKeyMoveDistance, mGameData.nMoveDistance);
        ObscuredPrefs.SetFloat(GameSaveKey.nKeyOOWaTuAmount, mGameData.nWaTuAmount);
        ObscuredPrefs.SetFloat(GameSaveKey.nKeyOOSceneTime, mGameData.nSceneTime);
        ObscuredPrefs.Save();
        LorveRo.IOS_GameCenter.instance.submitAchievement(mGameData.nSceneTime, 600, EPrestige.Time10m);
        LorveRo.IOS_GameCenter.instance.submitAchievement(mGameData.nSceneTime, 1800, EPrestige.Time30m);
        LorveRo.IOS_GameCenter.instance.submitAchievement(mGameData.nSceneTime, 3600, EPrestige.Time1h);
        LorveRo.IOS_GameCenter.instance.submitAchievement(mGameData.nSceneTime, 7200, EPrestige.Time2h);
        LorveRo.IOS_GameCenter.instance.submitAchievement(mGameData.nSceneTime, 18000, EPrestige.Time5h);
        LorveRo.IOS_GameCenter.instance.submitAchievement(mGameData.nSceneTime, 180000, EPrestige.Time50h);
        // The leaderboard takes an int, so the time is truncated, e.g. 1234.9 is reported as 1234.
        LorveRo.IOS_GameCenter.instance.reportScore((int)mGameData.nSceneTime, LorveRo.GameCenterScore.Time);
    }
    #endregion

    #region 声音效果
    public bool sound
    {
        get
        {
            return mGameData.nSound == 1 ? true : false;
        }
        set
        {
            mGameData.nSound = (value == true) ? 1 : 0;
            PlayerPrefs.SetInt(GameSaveKey.nKeySound, mGameData.nSound);
            PlayerPrefs.Save();
        }
    }

    #endregion

    #region 声音音乐
    public bool music
    {
        get
        {
            return mGameData.nMusic == 1 ? true : false;
        }
        set
        {
            mGameData.nMusic = (value == true) ? 1 : 0;
            PlayerPrefs.SetInt(GameSaveKey.nKeyMusic, mGameData.nMusic);
            PlayerPrefs.Save();
        }
    }
    #endregion

    #region level star
    /// <summary>
    /// Builds a per-type star key such as "Mini_3". Returns null for a type outside the three
    /// cases.
    /// </summary>
    string id_stars(EPlayerType playerType, int level)
    {
        switch (playerType)
        {
            case EPlayerType.Normal:
                {
                    return "Middle_" + level.ToString();
                }
            case EPlayerType.Mini:
                {
                    return "Mini_" + level.ToString();
                }
            case EPlayerType.Huge:
                {
                    return "Huge_" + level.ToString();
                }
        }
        return null;
    }
    public void SetStarsOfLevel(int stars, EPlayerType playerType, int level)
    {
        // Keeps only the best result. With 2 stars stored and a new run of 1, the value stays 2.
        mGameData.nLevelStars[(int)playerType, level] = Mathf.Max(mGameData.nLevelStars[(int)playerType, level], stars);
        // The total is reported after the array update, so it already includes this level's new
        // best.
        LorveRo.IOS_GameCenter.instance.reportScore(GetStarsOfAll(), LorveRo.GameCenterScore.Star);
        ObscuredPrefs.SetInt(id_stars(playerType, level), mGameData.nLevelStars[(int)playerType, level]);
        ObscuredPrefs.Save();
    }
    public int GetStarsOfLevel(EPlayerType playerType, int level)
    {
        return mGameData.nLevelStars[(int)playerType, level];
    }
    public int GetStarsOfType(EPlayerType playerType)
    {
        int sum = 0;
        // Sums one row of 16 levels. The maximum depends only on what SetStarsOfLevel was given.
        for (int i = 0; i < 16; ++i)
        {
            sum += mGameData.nLevelStars[(int)playerType, i];
        }
        return sum;
    }
    public int GetStarsOfAll()
    {
        int sum = 0;
        for (int i = 0; i < 3; ++i)
        {
            sum += this.GetStarsOfType((EPlayerType)i);
        }
        return sum;
    }

    #endregion

    #region level player types

    /// <summary>
    /// Any type other than Normal and Mini maps to the third key.
    /// </summary>
    string id_types(EPlayerType playerType)
    {
        switch (playerType)
        {
            case EPlayerType.Normal:
                return "ExcavatorOwnMiddle0";
            case EPlayerType.Mini:
                return "ExcavatorOwnSmall0";
            default:
                return "ExcavatorOwnBig0";
        }
    }

    public EPlayerState GetPlayerState(EPlayerType playerType)
    {
        return mGameData.nPlayerStates[(int)playerType];
    }
    public void SetPlayerState(EPlayerType playerType, EPlayerState state)
    {
        // Types whose int value is 2 or more return with no change. This includes the call made
        // from SetCompleteOfLevel.
        if ((int)playerType >= 2)
        {
            return;
        }
        mGameData.nPlayerStates[(int)playerType] = state;
        ObscuredPrefs.SetInt(id_types(playerType), (int)mGameData.nPlayerStates[(int)playerType]);
        ObscuredPrefs.Save();
    }


    #endregion
    #region pass （关卡通关次数记录）

    public int passLevelTime
    {
        get
        {
            return mGameData.nPassNumber;
        }
        set
        {
            mGameData.nPassNumber = value;
            // Written without Save, so the value reaches disk with the next ObscuredPrefs.Save
            // call made elsewhere in this class.
            ObscuredPrefs.SetInt(GameSaveKey.nKeyOOPasslevelTime, mGameData.nPassNumber);
        }
    }
    #endregion

    #region level　State  关卡锁定状态
    string id_level(EPlayerType playerType, int level)
    {
        // For example, type value 1 and level 3 give "OOLevelState_1_3".
        return string.Format("OOLevelState_{0}_{1}", (int)playerType, level);

    }
    public void SetCompleteOfLevel(EPlayerType playerType, int level)
    {
        // A level already passed returns early, so the unlocks, the row check and the score report
        // happen once per level.
        if (mGameData.nLevelStates[(int)playerType, level] == ELevelState.Pass)
        {
            return;
        }
        mGameData.nLevelStates[(int)playerType, level] = ELevelState.Pass;
        ObscuredPrefs.SetInt(id_level(playerType, level), (int)mGameData.nLevelStates[(int)playerType, level]);

        int nextLevel = level + 1;
        // The last level (15) has no successor. A successor that is already Unlock or Pass is not
        // touched.
        if (nextLevel < 16 && mGameData.nLevelStates[(int)playerType, nextLevel] == ELevelState.Lock)
        {
            mGameData.nLevelStates[(int)playerType, nextLevel] = ELevelState.Unlock;
            ObscuredPrefs.SetInt(id_level(playerType, nextLevel), (int)mGameData.nLevelStates[(int)playerType, nextLevel]);
        }

        bool complete = true;
        // The row counts as complete only when all 16 levels are Pass. The loop stops at the first
        // level that is not.
        for (int i = 0; i < 16; ++i)
        {
            if (mGameData.nLevelStates[(int)playerType, i] != ELevelState.Pass)
            {
                complete = false;
                break;
            }
        }

        if (complete)
        {
            // Caps at the last type. Type 0 gives 1, while types 1 and 2 both give 2, which
            // SetPlayerState ignores.
            EPlayerType unLockType = (EPlayerType)Mathf.Min((int)playerType + 1, 2);
            SetPlayerState(unLockType, EPlayerState.UnLock);
        }
        // One Save covers the level write, the successor write and any player-state write above.
        ObscuredPrefs.Save();

        LorveRo.IOS_GameCenter.instance.reportScore(GetCompleteOfAll(), LorveRo.GameCenterScore.Level);
    }

    public void SetUnlockOfLevel(EPlayerType playerType, int level)
    {
        // Only Lock becomes Unlock. Pass and Unlock are left as they are, so a passed level is
        // never downgraded.
        if (mGameData.nLevelStates[(int)playerType, level] != ELevelState.Lock)
        {
            return;
        }

        mGameData.nLevelStates[(int)playerType, level] = ELevelState.Unlock;
        ObscuredPrefs.SetInt(id_level(playerType, level), (int)mGameData.nLevelStates[(int)playerType, level]);
        ObscuredPrefs.Save();

        LorveRo.IOS_GameCenter.instance.reportScore(GetCompleteOfAll(), LorveRo.GameCenterScore.Level);
    }

    public ELevelState GetLevelState(EPlayerType playerType, int level)
    {
        return mGameData.nLevelStates[(int)playerType, level];
    }
    /// <summary>
    /// Counts Pass cells over all 3 × 16 = 48 levels. This count is the value sent as the Level
    /// score.
    /// </summary>
    public int GetCompleteOfAll()
    {
        int sum = 0;
        for (int i = 0; i < 3; ++i)
        {
            for (int j = 0; j < 16; ++j)
            {
                if (mGameData.nLevelStates[i, j] == ELevelState.Pass)
                {
                    ++sum;
                }
            }
        }
        return sum;
    }

    #endregion
}
