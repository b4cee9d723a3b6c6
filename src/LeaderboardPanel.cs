/*
 * Shows and hides the leaderboard popup and keeps the ranking data for three tabs. Awake registers
 * the static instance, creates one ArrayList per tab, finds the ALeaderboard rows under the grid
 * and numbers them, and remembers the panel's parent object. setRank replaces one tab's list with
 * PlayerData copies. warnGps hides that parent behind a localized GPS message, and updatePanel
 * undoes it.
 */
using UnityEngine;
using System.Collections;

public class LeaderboardPanel : MonoBehaviour
{

    public UISprite _SpriteShade;
    public GameObject _PrefabSimple;

    public UIImageButton _ButtonClose;

    public UIPanel _Panel;
    public UIGrid _Grid;

    public UIScrollBar _ScrollBar;

    /// <summary>
    /// The parent of the scroll panel; warnGps hides it and updatePanel shows it again.
    /// </summary>
    private GameObject _LeaderboardParent;

    public ALeaderboard[] _LeaderboardLines;
    public MyLeaderboard _LeaderboardMy;

    public UILabel _LabelWarn;
    static LeaderboardPanel _instance;

    public static LeaderboardPanel instance
    {
        get { return _instance; }
    }

    /// <summary>
    /// The index is the tab type, 0 to 2, which matches the bound setRank checks.
    /// </summary>
    public System.Collections.ArrayList[] _ArrayDatas = new System.Collections.ArrayList[3];

    public struct PlayerData
    {
        public int rank;
        public int score;
        public string name;
        public string loc;
    }

    private class Message
    {
        public const string LOADING_EN = "Loading....";

        public const string WARNGPS_EN = "Failed to detect your location, please open the GPS.";

        public const string LOADING_CN = "正在载入数据，请稍候....";

        public const string WARNGPS_CN = "未能检测到您的位置信息，请打开GPS.";
    }
    void Awake()
    {
        _instance = this;

        for (int i = 0; i < 3; ++i)
            _ArrayDatas[i] = new System.Collections.ArrayList();


        // The rows are fixed children of the grid; with five rows, the labels read No.1 to No.5.
        _LeaderboardLines = _Grid.GetComponentsInChildren<ALeaderboard>();
        for (int i = 0; i < _LeaderboardLines.Length; i++)
        {
            _LeaderboardLines[i]._LabelIndex.text = "No." + (i + 1);
        }

        _LeaderboardParent = _Panel.transform.parent.gameObject;
    }

    // Use this for initialization
	void Start () 
	{
        UIEventListener.Get(_ButtonClose.gameObject).onClick = OnClose;
    }
	
	void OnClose( GameObject obj )
	{
	}

    public void setEnbaled(bool enabled)
    {
        if (enabled)
        {
            _SpriteShade.alpha = 0;
            // Each show restarts the shade fade, from transparent to opaque over half a second.
            TweenAlpha.Begin(_SpriteShade.gameObject, 0.5f, 1);
            if (!gameObject.activeSelf)
                gameObject.SetActive(true);
        }
        else
        {
            _SpriteShade.alpha = 0;
            if (gameObject.activeSelf)
                gameObject.SetActive(false);
        }
    }

    public void OnChangeTab()
    {
    }

    public void setRank(int type, PlayerData[] datas)
    {
        // Types above 2 are ignored; the list for the type is cleared even when datas is empty.
        if (type > 2) return;
        _ArrayDatas[type].Clear();
        for (int i = 0; i < datas.Length; i++)
        {
            PlayerData data ;
            data = new PlayerData();
            data.name = datas[i].name;
            data.rank = datas[i].rank;
            data.loc = datas[i].loc;
            data.score = datas[i].score;
            _ArrayDatas[type].Add(data);
        }
    }


    private void warnGps()
    {
        _LabelWarn.enabled = true;
        // Any language but CN gets the English text.
        if (GameConfig.m_gameLanguage == GameLanguage.CN)
        {
            _LabelWarn.text = Message.WARNGPS_CN;
        }
        else
        {
            _LabelWarn.text = Message.WARNGPS_EN;
        }
        if (_LeaderboardParent.activeSelf)
            _LeaderboardParent.SetActive(false);
    }

    private void loadingData(int index)
    {

    }

    public void updatePanel()
    {
        _LabelWarn.enabled = false;
        if (!_LeaderboardParent.activeSelf)
            _LeaderboardParent.SetActive(true);
        // Removing the SpringPanel stops any spring movement still running on the panel.
        SpringPanel spring = _Panel.GetComponent<SpringPanel>();
        if (spring)
            Destroy(spring);
    }
}
