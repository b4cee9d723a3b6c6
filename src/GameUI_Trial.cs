/*
 * Shows the trial-over panel that offers an unlock. ShowTrial hides the HUD and controls, sets the
 * Collider state and fades in the panel over the shared background. Unlock (ContinueClick) spends
 * 3800 gold if there is enough, or otherwise opens the buy prompt. Exit resets the clock and
 * returns to the main scene. HideTween deactivates the panel and background after the alpha
 * tween's duration, then restores the HUD and controls.
 */
using UnityEngine;

//体验关 购买？
public class GameUI_Trial: MonoSingleton<GameUI_Trial>
{

    public GameObject m_bg;
    public GameObject m_unlock;
    public GameObject m_exit;
    public GameObject m_title;
    public GameObject m_money;
    public GameObject m_trialMgr;

    /// <summary>
    /// Static, so the value is shared across scenes rather than stored per panel.
    /// </summary>
    public static float m_trialTime = 60f;

    public bool m_isShow;

    protected new void Awake()
    {
        base.Awake();
    }
    // Use this for initialization
    protected new void Start()
    {
        base.Start();
        UIEventListener.Get(m_unlock).onClick = ContinueClick;
        UIEventListener.Get(m_exit).onClick = ExitClick;
    }

    public void InitEN()
    {
        NGUITools.SetSprite(m_title, "trial-title-EN");
        NGUITools.SetSprite(m_money, "trial-money-EN");
        NGUITools.SetUIImageButtonSprite(m_unlock, "unlock-EN");
        NGUITools.SetUIImageButtonSprite(m_exit, "Cancel-EN");
    }

    /// <summary>
    /// Unlocks the current player type, then leaves through ExitClick, which resets state and loads
    /// the main scene.
    /// </summary>
    public void payComplete()
    {
        Time.timeScale = 1;
        
        GameSave.instance.SetPlayerState(GameConfig.nPlayerType, GameSave.EPlayerState.UnLock);
        ExitClick(gameObject);
    }

    public void ContinueClick(GameObject obj)
    {
        // With 4000 gold the player is left with 200 after unlocking; at exactly 3800 the purchase
        // goes through and leaves 0.
        if (GameSave.instance.goldNum >= 3800)
        {
            NGUI_GameState.m_gameState = NGUI_EGameState.Task;
            m_isShow = false;
            MonoSingleton<SceneTime>.instance.Reset();
            Time.timeScale = 1;
            //Click
            MonoSingleton<NGUI_Sound>.instance.PlaySound(SoundEnum.Button);
            GameSave.instance.goldNum = GameSave.instance.goldNum - 3800;
            // This branch always unlocks EPlayerType.Mini, whatever the current nPlayerType.
            GameSave.instance.SetPlayerState(EPlayerType.Mini, GameSave.EPlayerState.UnLock);
            GameScene.LoadLevel(GameScene.m_mainScene);
            HideTrial();
        }
        else
        {
            // The panel fades out, and the buy prompt is activated directly through its m_mgr
            // object.
            HideTrial();
            //这里没有购买
            MonoSingleton<GameUI_BuyPrompt>.instance.m_mgr.SetActive(true);
        }
    }

    public void ExitClick(GameObject obj)
    {
        NGUI_GameState.m_gameState = NGUI_EGameState.Task;
        m_isShow = false;
        MonoSingleton<SceneTime>.instance.Reset();
        Time.timeScale = 1;
        MonoSingleton<NGUI_Sound>.instance.PlaySound(SoundEnum.Button);
        GameScene.LoadLevel(GameScene.m_mainScene);
        HideTrial();
    }

    public void ShowTrial()
    {
        Debug.Log(" ShowTrial ");
        //设置主界面
        MonoSingleton<GameUI_MainUI>.instance.m_mainUIMgr.SetActive(false);
        MonoSingleton<GameUI_Finish>.instance.m_controller.SendMessage("HideControls");
        //设置遮罩
        NGUI_GameState.m_gameState = NGUI_EGameState.Collider;
        MonoSingleton<GameUI>.instance.m_background.SetActive(true);
        m_trialMgr.SetActive(true);
        ShowTween();
    }

    public void HideTrial()
    {
        HideTween();
    }

    public void ShowTween()
    {
        m_bg.GetComponent<UIPlayTween>().Play(true);
        MonoSingleton<GameUI>.instance.m_background.GetComponent<UIPlayTween>().Play(true);
    }
    public void HideTween()
    {
        m_bg.GetComponent<UIPlayTween>().Play(false);
        MonoSingleton<GameUI>.instance.m_background.GetComponent<UIPlayTween>().Play(false);
        // Both callbacks wait for the TweenAlpha duration on m_bg so the objects switch off only
        // after the fade; they use scaled time.
        Invoke("TrialInactive", m_bg.GetComponent<TweenAlpha>().duration);
        Invoke("BGInactive", m_bg.GetComponent<TweenAlpha>().duration);
    }

    public void BGInactive()
    {
        MonoSingleton<GameUI>.instance.m_background.SetActive(false);
    }
    public void TrialInactive()
    {
        m_trialMgr.SetActive(false);
        MonoSingleton<GameUI_MainUI>.instance.m_mainUIMgr.SetActive(true);
        MonoSingleton<GameUI_Finish>.instance.m_controller.SendMessage("ShowControls");
    }

    void Update()
    {

    }
}
