using UnityEngine;
using System.Collections;
#if UNITY_EDITOR
using UnityEditor;
#endif
using LitJson;
using System.Threading;

public class TaskButton : MonoBehaviour {
    public GameObject m_scrollTask;
    public GameObject m_uiGrid;
    public GameObject m_taskButton;
    public int m_index;

    public GameObject m_btn;
    public GameObject m_num;
    public GameObject m_title;
    public GameObject m_starMgr;
    public GameObject m_star0;
    public GameObject m_star1;
    public GameObject m_star2;
    public GameObject m_star3;
    public GameObject m_star4;
    public ArrayList m_stars = new ArrayList();
    public GameObject m_levelNum;
    public GameObject m_rank;
    public GameObject m_adText;

    public static TaskButton create(Transform parentTrans, GameObject prefab, int index) {
        GameObject go = Instantiate(prefab);
        go.SetActive(true);
        go.name = "task" + index;
        go.transform.parent = parentTrans;
        go.transform.localScale = Vector3.one;
        TaskButton tb = go.GetComponent<TaskButton>();
        tb.init(index);
        tb.SetStar(GameSave.instance.GetStarsOfLevel(GameConfig.nPlayerType, index));

        return tb;
    }

    public void init(int index) {
        m_index = index;

        UIEventListener.Get(m_btn).onClick = SceneClick;
        m_stars.Add(m_star0);
        m_stars.Add(m_star1);
        m_stars.Add(m_star2);
        m_stars.Add(m_star3);
        m_stars.Add(m_star4);
        UpdateButton(m_index);
    }

    public void InitLevelPromptContent() {

    }

    public void SetTaskItem(string btn) {
        NGUITools.SetUIImageButtonSprite(m_btn, btn);


    }

    public void SetTaskTitle(string title) {
        (m_num.GetComponent("UILabel") as UILabel).text = title.ToString();
    }

    public void SetStar(int stars) {


        if (stars == 0) {
            m_starMgr.SetActive(false);
        }
        else {
            m_starMgr.SetActive(true);
            for (int i = 0; i < m_stars.Count; i++) {
                GameObject star = (GameObject)m_stars[i];
                if (stars > i) {
                    star.GetComponent<UISprite>().spriteName = "Task-StarOn";
                }
                else {
                    star.GetComponent<UISprite>().spriteName = "Task-StarOff";
                }
            }
        }
    }

    public static void CheckIsShow() {

    }
    public void UpdateButton(int index) {

        GameSave.ELevelState state = GameSave.instance.GetLevelState(GameConfig.nPlayerType, index);

        m_levelNum.GetComponent<UILabel>().text = (index + 1).ToString();
        if (state == GameSave.ELevelState.Lock) {
            SetTaskItem("Level-Locked");

            m_title.SetActive(false);
            m_starMgr.SetActive(false);
            m_rank.SetActive(false);
            m_adText.SetActive(false);
            (m_btn.GetComponent("UIButton") as UIButton).isEnabled = false;
        }
        else if (state == GameSave.ELevelState.Pass) {
            SetTaskItem("Level-Bg");
            m_title.SetActive(false);
            m_adText.SetActive(false);
            if (GameSave.instance.GetStarsOfLevel(GameConfig.nPlayerType, index) == 0) {
                m_starMgr.SetActive(false);
            }
            else {
                m_starMgr.SetActive(true);
                SetStar(GameSave.instance.GetStarsOfLevel(GameConfig.nPlayerType, index));
            }

            (m_btn.GetComponent("UIButton") as UIButton).isEnabled = true;
        }
        else if (state == GameSave.ELevelState.Unlock) {
            m_adText.SetActive(false);
            SetTaskItem("Level-Bg");
            m_title.SetActive(false);
            m_starMgr.SetActive(false);
            m_rank.SetActive(false);
            (m_btn.GetComponent("UIButton") as UIButton).isEnabled = true;
        }

        if (AspNetSave.instance.getScoreOfLevel(GameConfig.nPlayerType, m_index) > 0) {
            if (AspNetSave.instance.getRankOfLevel(GameConfig.nPlayerType, m_index) == int.MaxValue) {
                m_rank.GetComponent<UILabel>().text = string.Empty;
            }
            else {

                if (GameConfig.m_gameLanguage == GameLanguage.EN) {
                    m_rank.GetComponent<UILabel>().text = "Rank: " + AspNetSave.instance.getRankOfLevel(GameConfig.nPlayerType, m_index).ToString();
                }
                else {
                    m_rank.GetComponent<UILabel>().text = "排名: " + AspNetSave.instance.getRankOfLevel(GameConfig.nPlayerType, m_index).ToString();
                }
            }
        }
        else {
            m_rank.GetComponent<UILabel>().text = string.Empty;
        }

    }
    public void payComplete() {

    }
    void SceneClick(GameObject obj) {
        Debug.Log(" click level : " + m_index);
        MonoSingleton<NGUI_Sound>.instance.PlaySound(SoundEnum.Button);
        GameSave.ELevelState state = GameSave.instance.GetLevelState(GameConfig.nPlayerType, m_index);
        if (state == GameSave.ELevelState.Lock) {
            InitLevelPromptContent();
            UnlockLevelLayer.instance.m_iIndex = m_index;
            NGUITools.EnableButtons(MonoSingleton<NGUI_Task>.instance.m_mgr, false);
            MonoSingleton<GoldShop>.instance.m_isFromGold = false;
            UnlockLevelLayer.instance.showLayer();
        }
        else {
            GameConfig.nLevel = m_index;
            MonoSingleton<NGUI_Task>.instance.HideTween();
            GameScene.LoadLevel(GameConfig.nPlayerType, GameConfig.nLevel);
        }
    }

	// Use this for initialization
	void Start () {
	
	}
}
