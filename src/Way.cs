/*
 * Drives one route button (Normal, Fun or Kid) for the player type currently held in
 * GameConfig.nPlayerType. create instantiates the prefab, and Init maps the index to m_way and
 * draws the unlocked or locked sprite for the current language from the Ways store. OnClick
 * records the choice in the shared m_currentWay. It then asks the pay manager for payment if the
 * shown sprite is a locked one, and otherwise moves from the way board to the task board.
 * payComplete swaps in the unlocked sprite and stores the unlock in Ways.
 */
using UnityEngine;

public class Way : MonoBehaviour {

    public GameObject m_wayBtn;
    public int m_index;
    public EWay m_way;
    /// <summary>
    /// Static, so every Way instance shares the last clicked route. It is set even when the route
    /// is locked and only a payment request follows.
    /// </summary>
    public static EWay m_currentWay = EWay.Normal;

    public EWay[] m_wayConfig ={
                                        EWay.Normal,
                                        EWay.Fun,
                                        EWay.Kid
                                      };
    /// <summary>
    /// Each row is [unlocked, locked] for one way. Normal uses the same name twice with no "Lock"
    /// in it, so it always counts as unlocked on click.
    /// </summary>
    public static string[][] m_waysCN ={ new string[]{"Way-Normal-CN", "Way-Normal-CN"},
                                         new string[]{"Way-Fun-CN", "Way-Fun-Lock-CN"},new string[]{"Way-Kid-CN", "Way-Kid-Lock-CN"}};
    public static string[][] m_waysEN ={ new string[]{"Way-Normal-EN", "Way-Normal-EN"},
                                         new string[]{"Way-Fun-EN", "Way-Fun-Lock-EN"},
                                         new string[]{"Way-Kid-EN", "Way-Kid-Lock-EN"}
                                        };

    public static Way create(Transform parentTrans, GameObject prefab, int index) {
        GameObject go = Instantiate(prefab) as GameObject;
        go.SetActive(true);
        go.name = " way " + index;
        go.transform.parent = parentTrans;
        go.transform.localScale = new Vector3(1, 1, 1);
        Way way = go.GetComponent<Way>();

        way.Init(index);
        return way;
    }

    public void Init(int index) {
        m_index = index;
        SetWays(index);
        SetItems();
    }

    public void SetItems() {
        if (GameConfig.m_gameLanguage == GameLanguage.CN) {
            // A stored value of 1 means unlocked, and any other value shows the locked sprite. For
            // example, Fun for a Mini player with a stored 0 shows "Way-Fun-Lock-CN".
            if (MonoSingleton<Ways>.instance.GetWays((int)GameConfig.nPlayerType, (int)m_way) == 1) {
                UpdateItems(m_waysCN[(int)m_way][0]);
            }
            else {
                UpdateItems(m_waysCN[(int)m_way][1]);
            }


        }
        else if (GameConfig.m_gameLanguage == GameLanguage.EN) {
            if (MonoSingleton<Ways>.instance.GetWays((int)GameConfig.nPlayerType, (int)m_way) == 1) {
                UpdateItems(m_waysEN[(int)m_way][0]);
            }
            else {
                UpdateItems(m_waysEN[(int)m_way][1]);
            }
        }
    }

    public void SetWays(int index) {
        m_way = m_wayConfig[index];
    }

    public void UpdateItems(string bg) {
        NGUITools.SetUIImageButtonSprite(m_wayBtn, bg);

    }

    public void OnClick() {
        m_currentWay = m_way;
        MonoSingleton<NGUI_Sound>.instance.PlaySound(SoundEnum.Button);
        Debug.Log(" choose way " + m_way);
        // Lock detection reads the displayed sprite name, as in Mode. The three player-type
        // branches make the same PayForMoney call, passing this gameObject.
        if ((m_wayBtn.GetComponent("UIButton") as UIButton).tweenTarget.GetComponent<UISprite>().spriteName.Contains("Lock")) {
            if (GameConfig.nPlayerType == EPlayerType.Normal) {
                LorveRo.PayManager.instance.PayForMoney(this.gameObject, string.Empty, "gas", string.Empty);
            }
            else if (GameConfig.nPlayerType == EPlayerType.Mini) {
                LorveRo.PayManager.instance.PayForMoney(this.gameObject, string.Empty, "gas", string.Empty);

            }
            else if (GameConfig.nPlayerType == EPlayerType.Huge) {
                LorveRo.PayManager.instance.PayForMoney(this.gameObject, string.Empty, "gas", string.Empty);
            }
        }
        else {
            MonoSingleton<NGUI_Task>.instance.PlayWayBoardMgrTweenBack();
            MonoSingleton<NGUI_Task>.instance.PlayTaskBoardMgrTween();
            MonoSingleton<NGUI_Task>.instance.SetTaskItem(true);
        }

        // Set in both branches, including the locked path where no board tween is played.
        NGUI_Task.m_currentTask = ETask.Task;
    }


    /// <summary>
    /// Stores 1 for this player type and way, so later SetItems calls also draw it unlocked.
    /// </summary>
    public void payComplete() {
        Debug.Log(" you have payed ");

        if (GameConfig.m_gameLanguage == GameLanguage.CN) {

            NGUITools.SetUIImageButtonSprite(m_wayBtn, m_waysCN[(int)m_way][0]);

        }
        else if (GameConfig.m_gameLanguage == GameLanguage.EN) {

            NGUITools.SetUIImageButtonSprite(m_wayBtn, m_waysEN[(int)m_way][0]);
        }
        MonoSingleton<Ways>.instance.SetWays((int)GameConfig.nPlayerType, (int)m_way, 1);

    }

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
