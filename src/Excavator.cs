/*
 * Builds and drives one selectable excavator slot in the garage UI. create instantiates the prefab
 * under a parent. Init records the slot index and picks the unlocked or locked sprite from the
 * saved player state. InitWaiting then shows a waiting overlay for later slots. A click selects
 * the slot in the garage, refreshes the description, border, cover panel and camera, then calls
 * Buy, which uses the current sprite name to decide whether a purchase prompt is due.
 */
using UnityEngine;

public class Excavator : MonoBehaviour {

    /// <summary>
    /// Indexed by m_index; CheckExcavatorIcon casts the same index to EPlayerType when reading the
    /// save, so entry n here pairs with player type n.
    /// </summary>
    public static string[] m_icons =
    {
        "Excavator-Middle",
        "Excavator-Mini",
        "Excavator-Huge"
    };

    /// <summary>
    /// Entry 0 repeats the unlocked name and has no "Lock" in it, so Buy never prompts for slot 0.
    /// </summary>
    public static string[] m_lockedIcon =
    {
        "Excavator-Middle",
        "Excavator-Mini-Lock",
        "Excavator-Huge-Lock"
    };

    public static float m_dist = 180;

    public GameObject m_background;
    public GameObject m_boarder;
    public GameObject m_excavator;
    public GameObject m_waiting;
    public int m_index;

    public static Excavator create(Transform parentTrans, GameObject prefab, int index)
    {
        GameObject obj = (GameObject)UnityEngine.Object.Instantiate(prefab);
        obj.SetActive(true);
        obj.name = "excavator" + index;
        obj.transform.parent = parentTrans;
        // Assigning transform.parent keeps world scale, so local scale is set back to 1 to follow
        // the parent's scale.
        obj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

        Excavator tmpExcavator = obj.GetComponent<Excavator>();
        
        // Init has to run first because InitWaiting reads m_index, which Init sets.
        tmpExcavator.Init(index);
	    tmpExcavator.InitWaiting();
        return tmpExcavator;
    }

    public void InitWaiting()
    {
        // Slots 0 and 1 never show the overlay; slot 2 and above do, and in English the sprite is
        // swapped and scaled to 0.4.
        if(m_index < 2)
        {
            m_waiting.SetActive(false);
        }
        else
        {
            m_waiting.SetActive(true);
            if(GameConfig.m_gameLanguage == GameLanguage.EN)
	        {
		        NGUITools.SetSprite(m_waiting, "waitingen");
		        m_waiting.transform.localScale = new Vector3(0.4f, 0.4f, 1f);
	        }
        }
    }
    public void CheckExcavatorIcon()
    {
	    if (GameSave.instance.GetPlayerState((EPlayerType)m_index) == GameSave.EPlayerState.UnLock)
	    {
			m_background.GetComponent<UISprite>().spriteName = m_icons[m_index];
	    }
	    else
	    {
		    m_background.GetComponent<UISprite>().spriteName = m_lockedIcon[m_index];
	    }
    }

    public void Init(int index)
    {
        m_index = index;

        CheckExcavatorIcon();
    }

    /// <summary>
    /// Sets the unlocked sprite without consulting the save, so Buy's "Lock" test then fails for
    /// this slot.
    /// </summary>
    public void SetBought()
    {
        m_background.GetComponent<UISprite>().spriteName = m_icons[m_index];
    }

    void OnClick()
    {
        MonoSingleton<NGUI_Sound>.instance.PlaySound(SoundEnum.Button);
        MonoSingleton<NGUI_Garage>.instance.m_currentExcavator = m_index;
        MonoSingleton<NGUI_Garage>.instance.SetDesc(m_index);
        MonoSingleton<NGUI_Garage>.instance.ShowBoarder();
        MonoSingleton<NGUI_CoverPanel>.instance.ShowExcavator();
        MonoSingleton<EasyTouchMyInput>.instance.SetTarget();
        MonoSingleton<EasyTouchMyInput>.instance.ReSetCamera();

        Buy();
    }

    public void Buy()
    {
        // The sprite name serves as the lock state: only slot 1 with a locked sprite opens the
        // mini buy prompt and disables the garage buttons.
        if(m_background.GetComponent<UISprite>().spriteName.Contains("Lock") == true)
        {
            if(m_index == 1)
            {
                MonoSingleton<NGUI_Task>.instance.m_miniBuyPromptMgr.SetActive(true);
                NGUITools.EnableButtons(MonoSingleton<NGUI_Garage>.instance.m_mgr, false);
                MonoSingleton<GoldShop>.instance.m_isFromGold = false;
            }
        }
    }

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
