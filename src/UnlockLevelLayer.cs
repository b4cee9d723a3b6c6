/*
 * Runs the panel that unlocks level m_iIndex, either for 1800 gold or by watching a video ad.
 * Awake registers the static instance, switches to English art when needed, wires the buttons and
 * hides the panel; showLayer later opens it with the video button for the current language. Each
 * success path records the unlock in GameSave, refreshes the task list, hides the panel and
 * re-enables the task screen's buttons.
 */
using UnityEngine;
using LorveRo;

public class UnlockLevelLayer : MonoBehaviour
{
    public int m_iIndex;
    public GameObject m_Layer;
    public UISprite m_LayerBG;
    public UIButton m_ButtonOK;
    public UIButton m_ButtonCancel;
    public UISprite m_SpriteTitle;
    public UILabel m_LabelMessage;
    public GameObject m_UnLockByMedia_CN;
    public GameObject m_UnLockByMedia_EN;

    public GameObject ObjLLWX;
    public GameObject ObjOther;
    public UITexture m_ButtonPayOK;
    public UITexture m_ButtonPayCancel;
    public UITexture m_ButtonClose;
    public UITexture m_ButtonVedio;
    /// <summary>
    /// Set in Awake, so it holds whichever panel woke most recently.
    /// </summary>
    private static UnlockLevelLayer _instance;
    public static UnlockLevelLayer instance
    {
        get { return _instance; }
    }

    void Awake()
    {
        _instance = this;

        ObjLLWX.SetActive(false);
        ObjOther.SetActive(true);

        if (GameConfig.m_gameLanguage == GameLanguage.EN)
        {
            m_SpriteTitle.spriteName = "Level-Prompt-Title-EN";
            m_SpriteTitle.MakePixelPerfect();
            NGUITools.SetUIImageButtonSprite(m_ButtonOK.gameObject, "Level-Prompt-Unlock-EN");
        }

        UIEventListener.Get(m_ButtonOK.gameObject).onClick += OnOK;
        UIEventListener.Get(m_ButtonCancel.gameObject).onClick += OnCancel;
        // Plain assignment replaces any click handler already on these objects, unlike the += used
        // for OK and Cancel.
        UIEventListener.Get(m_UnLockByMedia_CN).onClick = onPayVedio;
        UIEventListener.Get(m_UnLockByMedia_EN).onClick = onPayVedio;

        // Only the current language's video button stays visible.
        if (GameConfig.m_gameLanguage == GameLanguage.CN)
        {
            m_UnLockByMedia_EN.gameObject.SetActive(false);
        }
        else
        {
            m_UnLockByMedia_CN.gameObject.SetActive(false);
        }

        m_Layer.gameObject.SetActive(false);
    }

    public void showLayer()
    {
        if (GameConfig.m_gameLanguage == GameLanguage.CN)
        {
            m_UnLockByMedia_CN.SetActive(true);
        }
        else
        {
            m_UnLockByMedia_EN.SetActive(true);
        }
        // The CN button's local position, with x set to 0, is applied to both buttons, so the
        // visible one sits horizontally centred at the CN button's height.
        Vector3 position = m_UnLockByMedia_CN.transform.localPosition;
        position.x = 0;
        m_UnLockByMedia_CN.transform.localPosition = position;
        m_UnLockByMedia_EN.transform.localPosition = position;
        // OK is hidden here, so the panel as shown offers only the video route to unlock.
        m_ButtonOK.gameObject.SetActive(false);
        m_Layer.SetActive(true);
    }

    public void hideLayer()
    {
        m_Layer.SetActive(false);
    }

    void onPayVedio(GameObject obj)
    {
        NGUI_Sound.instance.PlaySound(SoundEnum.Button);
        LorveRo.XQVedio.instance.playAD(callbackUnlockSuccess, callbackUnlockFail, LorveRo.XQVedio.VedioType.unlockLevel);
    }
    void onPayConfirm(GameObject obj)
    {
        NGUI_Sound.instance.PlaySound(SoundEnum.Button);
        LorveRo.XQPayManager.instance.setUnlockLevel(GameConfig.nPlayerType, m_iIndex);

        LorveRo.XQPayManager.instance.pay(callbackUnlockSuccess, callbackUnlockFail, LorveRo.XQPayManager.PayType.unlockLevel);
    }
    void onPayCancel(GameObject obj)
    {
        NGUI_Sound.instance.PlaySound(SoundEnum.Button);
        NGUITools.EnableButtons(MonoSingleton<NGUI_Task>.instance.m_mgr, true);
        instance.hideLayer();
    }
    public void callbackUnlockSuccess()
    {
        // The unlock is saved before the checks, so it is kept even when the task UI is already
        // gone.
        GameSave.instance.SetUnlockOfLevel(GameConfig.nPlayerType, m_iIndex);
        if (MonoSingleton<NGUI_Task>.GetInstance() != null && instance != null
            && MonoSingleton<NGUI_Task>.instance != null)
        {
            MonoSingleton<NGUI_Task>.GetInstance().SetTaskItem(false);
            instance.hideLayer();
            NGUITools.EnableButtons(MonoSingleton<NGUI_Task>.instance.m_mgr, true);
        }
    }
    public void callbackUnlockFail()
    {
        // A failure can arrive after the task scene is gone too.
        if (MonoSingleton<NGUI_Task>.GetInstance() != null && instance != null)
        {
            NGUITools.EnableButtons(MonoSingleton<NGUI_Task>.instance.m_mgr, true);
            instance.hideLayer();
        }
    }

    void OnOK(GameObject obj)
    {
        NGUI_Sound.instance.PlaySound(SoundEnum.Button);
        // 1800 gold is the price; holding exactly 1800 is enough and leaves 0.
        if (GameSave.instance.goldNum >= 1800)
        {
            // The analytics label numbers levels 16 per player type, in two digits: type 1, level
            // 2 gives 1*16+2+1 = 19, and type 0, level 0 gives 01.
            XQUmengStatistics.instance.GameAnalytics_Buy("解锁关卡" + (((int)GameConfig.nPlayerType) * 16 + GameConfig.nLevel + 1).ToString("d02"), 1, 1800);
            XQUmengStatistics.instance.GameAnalytics_Use("解锁关卡" + (((int)GameConfig.nPlayerType) * 16 + GameConfig.nLevel + 1).ToString("d02"), 1, 1800);
            GameSave.instance.goldNum -= 1800;
            GameSave.instance.SetUnlockOfLevel(GameConfig.nPlayerType, m_iIndex);
            MonoSingleton<NGUI_Task>.GetInstance().SetTaskItem(false);
            instance.hideLayer();
            NGUITools.EnableButtons(MonoSingleton<NGUI_Task>.instance.m_mgr, true);
        }
        else
        {
            // Without enough gold the panel closes and the buy prompt opens instead; the task
            // buttons are not re-enabled on this path.
            instance.hideLayer();
            MonoSingleton<NGUI_Task>.instance.m_buyPromptMgr.SetActive(true);
        }
    }

    void OnCancel(GameObject obj)
    {
        NGUI_Sound.instance.PlaySound(SoundEnum.Button);
        NGUITools.EnableButtons(MonoSingleton<NGUI_Task>.instance.m_mgr, true);
        instance.hideLayer();
    }
}
