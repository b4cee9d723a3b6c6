/*
 * Keeps the player's server id, name, per-level best scores and post setting in PlayerPrefs, and
 * holds in memory only the ranks the server reports. Scores and ranks sit in 3 by 16 arrays
 * indexed by mode (EPlayerType cast to int) and level. Awake allocates the arrays and loads the
 * saved values, so any access through instance first creates the object and fills it.
 * postScoreOfLevel links this store to AspNetConnect and writes the returned rank back with
 * setRankOfLevel.
 */
using UnityEngine;
using BestHTTP;
using LitJson;

public class AspNetSave : MonoBehaviour {

    static AspNetSave _instance = null;
    public static AspNetSave instance
    {
        get
        {
            // Like Location, this is kept across scene loads, so a rank that arrives in a level
            // still shows on the level board.
            if (AspNetSave._instance == null)
            {
                GameObject _go = new GameObject("AspNetSave");
                AspNetSave._instance = _go.AddComponent<AspNetSave>();
                DontDestroyOnLoad(_go);
            }
            return AspNetSave._instance;
        }
    }

     /// <summary>
     /// PlayerPrefs key names; the score key is only a prefix, and keyOfLevel completes it.
     /// </summary>
     private struct AspNetSaveKey
    {
        public const string nKeyUserID = "CouponUserID";
        public const string nKeyUserName = "CouponCodeUsed";
        public const string nKeyScoreLevel = "RankScore";
        public const string nKeyRankPost = "RankPost";
    }

    public struct AspNetSaveData
    {
        //userid and username.
        public int nUserID;
        public string nUserName;

        //score.
        public int[,] nScoreOfLevels;

        //enablePost.
        public bool nEnablePost;
    }
    /// <summary>
    /// Persisted values; each setter updates this copy, then writes and saves PlayerPrefs at once.
    /// </summary>
    private AspNetSaveData m_AspNetSaveData;

    /// <summary>
    /// Ranks are never saved; loadData resets them to int.MaxValue, and that value stays until the
    /// server answers.
    /// </summary>
    private int[,] m_RankOfLevels;
    private int m_RankOfGame;

    void Awake()
    {
        // Set here so the instance is already known when AddComponent in the getter runs Awake,
        // and so a copy placed in a scene also becomes the instance.
        _instance = this;
        m_AspNetSaveData.nScoreOfLevels = new int[3, 16];
        m_RankOfLevels = new int[3, 16];
        // The arrays must exist before loadData fills them.
        loadData();
    }

    public void loadData()
    {
        m_AspNetSaveData.nUserID = PlayerPrefs.GetInt(AspNetSaveKey.nKeyUserID, 0);
        m_AspNetSaveData.nUserName = PlayerPrefs.GetString(AspNetSaveKey.nKeyUserName, string.Empty);
        for (int m = 0; m < 3; m++)
        {
            for (int i = 0; i < 16; i++)
            {
                m_RankOfLevels[m, i] = int.MaxValue;
                // A level that was never saved reads 0.
                m_AspNetSaveData.nScoreOfLevels[m,i] = PlayerPrefs.GetInt(keyOfLevel(AspNetSaveKey.nKeyScoreLevel, m, i), 0);
            }
        }

       
        m_RankOfGame = int.MaxValue;
        // Only a stored 1 enables posting; the default 0 leaves it off.
        m_AspNetSaveData.nEnablePost = (PlayerPrefs.GetInt(AspNetSaveKey.nKeyRankPost, 0) == 1);
    }

    public bool enablePost
    {
        set
        {
            m_AspNetSaveData.nEnablePost = value;
            PlayerPrefs.SetInt(AspNetSaveKey.nKeyRankPost, m_AspNetSaveData.nEnablePost == true ? 1 : 0);
            PlayerPrefs.Save();
        }
        get
        {
            return m_AspNetSaveData.nEnablePost;
        }
    }

    /// <summary>
    /// Flattens mode and level into one number; for example, mode 2 and level 5 give the key
    /// RankScore37.
    /// </summary>
    private string keyOfLevel(string key, int mode,int level)
    {
        return (key + (mode*16+level));
    }

    public int userID
    {
        set
        {
            m_AspNetSaveData.nUserID = value;
            PlayerPrefs.SetInt(AspNetSaveKey.nKeyUserID, m_AspNetSaveData.nUserID);
            PlayerPrefs.Save();
        }
        get
        {
            return m_AspNetSaveData.nUserID;
        }
    }

    public string userName
    {
        set
        {
            m_AspNetSaveData.nUserName = value;
            PlayerPrefs.SetString(AspNetSaveKey.nKeyUserName, m_AspNetSaveData.nUserName);
            PlayerPrefs.Save();
        }
        get
        {
            return m_AspNetSaveData.nUserName;
        }
    }
    
    public void setScore(int score,EPlayerType mode, int level )
    {
        // Keeps only a new best: an equal or lower score is ignored and nothing is written.
        if(score <= m_AspNetSaveData.nScoreOfLevels[(int)mode,level]) return;
        m_AspNetSaveData.nScoreOfLevels[(int)mode,level] = score;
        PlayerPrefs.SetInt(keyOfLevel(AspNetSaveKey.nKeyScoreLevel,(int)mode,level), m_AspNetSaveData.nScoreOfLevels[(int)mode,level]);
        PlayerPrefs.Save();
    }
    
    public int getScoreOfLevel(EPlayerType mode,int level)
    {
        return m_AspNetSaveData.nScoreOfLevels[(int)mode,level];
    }

    /// <summary>
    /// The sum of all 48 stored bests across the three modes.
    /// </summary>
    public int getScore()
    {
        int ret = 0;
        for (int m = 0; m < 3; m++)
        {
            for (int i = 0; i < 16; i++)
            {
                ret = ret + m_AspNetSaveData.nScoreOfLevels[m,i];
            }
        }
        return ret;
    }

    public void setRankOfLevel(int rank,EPlayerType mode,int level)
    {
        m_RankOfLevels[(int)mode,level] = rank;
    }

    public int getRankOfLevel(EPlayerType mode,int level)
    {
        return m_RankOfLevels[(int)mode,level];
    }

    public void setRankOfGame(int rank)
    {
        m_RankOfGame = rank;
    }

    public int getRankOfGame()
    {
        return m_RankOfGame;
    }

    /// <summary>
    /// Sends a level's best score to our server under the player's id (asked for once, then
    /// saved) and keeps the rank the server answers. A failed request changes nothing.
    /// </summary>
    public void postScoreOfLevel(int score, EPlayerType mode, int level)
    {
        // 0 is the default loadData reads when no id was ever saved, so the first post asks the
        // server for a new user, stores its id and name, and then calls this method again, which
        // now takes the update path.
        if (userID == 0)
        {
            // Any language other than EN is sent as cn.
            string language = GameConfig.m_gameLanguage == GameLanguage.EN ? "en" : "cn";
            AspNetConnect.instance.GenerateUser(language, (request, response) =>
            {
                if (response == null || !response.IsSuccess) return;
                JsonData user = JsonMapper.ToObject(response.DataAsText);
                userID = (int)user["id"];
                userName = (string)user["name"];
                postScoreOfLevel(score, mode, level);
            });
            return;
        }
        // This is the same number keyOfLevel uses; for example, mode 1 and level 3 give 19.
        string key = ((int)mode * 16 + level).ToString();
        AspNetConnect.instance.UpdateScoreOfLevel(userID.ToString(), key, score.ToString(), (request, response) =>
        {
            if (response == null || !response.IsSuccess) return;
            // The rank request is sent only after the score update succeeds.
            AspNetConnect.instance.RankOfLevel(userID.ToString(), key, (rankRequest, rankResponse) =>
            {
                if (rankResponse == null || !rankResponse.IsSuccess) return;
                // This replaces the int.MaxValue that loadData set for this level.
                setRankOfLevel((int)JsonMapper.ToObject(rankResponse.DataAsText)["rank"], mode, level);
            });
        });
    }
}
