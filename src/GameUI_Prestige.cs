/*
 * Shows queued reputation messages one at a time. ShowPrestige appends a content string and a
 * score string as a pair to m_arrContent. Update shows the front pair, greys out the HUD buttons,
 * counts m_deltaTime down, then drops the pair and hides the panel. The first message stays up for
 * 2 s (set in Start), and each later one for 1 s. For example, two queued messages are shown for 2
 * s and then 1 s. Time.deltaTime is scaled, so the countdown stops while the game is paused.
 */
using UnityEngine;
using System.Collections;

public class GameUI_Prestige : MonoSingleton<GameUI_Prestige>
{

    public GameObject m_prestigeMgr;
    public GameObject m_prestigeBackground;
    public GameObject m_prestigeContent;
    public GameObject m_prestigeScore;
    public GameObject m_prestigeSeal;

    public float m_deltaTime;
    public bool m_bShow;

    /// <summary>
    /// Flat list of alternating content and score strings, so the count is always even and index 0
    /// and 1 form the current pair.
    /// </summary>
    public ArrayList m_arrContent = new ArrayList();

    public void HidePrestige()
    {
        m_prestigeMgr.SetActive(false);
        NGUITools.EnableButtons(MonoSingleton<GameUI_MainUI>.instance.m_mainUIMgr, true);
    }

    public void ShowPrestige(string content, string score)
    {
        m_arrContent.Add(content);
        m_arrContent.Add(score);
    }

    public void InitEN()
    {
    }

    public void HideTween()
    {
    }
    public void ShowTween()
    {
    }
    /// <summary>
    /// Lays out the panel for the current board width. With a width of 1024 the background is 1024
    /// wide, the seal sits at x −256 and the score at x +256. The panel is left hidden afterwards.
    /// </summary>
    public void SetPrestigePage()
    {
        m_prestigeMgr.SetActive(true);
        MonoSingleton<GameUI>.instance.m_background.SetActive(false);

        m_prestigeBackground.GetComponent<UISprite>().width = (int)(MonoSingleton<GameUI>.instance.m_boardWidth);
        m_prestigeSeal.transform.localPosition = new Vector3(-MonoSingleton<GameUI>.instance.m_boardWidth / 4, 0, 0);
        m_prestigeScore.transform.localPosition = new Vector3(MonoSingleton<GameUI>.instance.m_boardWidth / 4, 0, 0);

        m_prestigeMgr.SetActive(false);
    }

    protected new void Awake()
    {
        base.Awake();
    }
    
    protected new void Start()
    {
        base.Start();
        m_deltaTime = 2f;
        m_bShow = true;
    }

    public void Show()
    {
        m_prestigeMgr.SetActive(true);
    }

    public void Hide()
    {
        m_prestigeMgr.SetActive(false);
    }
    
    /// <summary>
    /// m_bShow ensures the labels and button greying are set only on the first frame of each
    /// message.
    /// </summary>
    void Update()
    {
        if (m_arrContent.Count > 0)
        {
            if (m_deltaTime > 0f)
            {
                m_deltaTime -= Time.deltaTime;
                if (m_bShow)
                {
                    m_bShow = false;
                    m_prestigeMgr.SetActive(true);
                    m_prestigeContent.GetComponent<UILabel>().text = (string)m_arrContent[0];
                    m_prestigeScore.GetComponent<UILabel>().text = (string)m_arrContent[1];
                    //Button 变成灰色
                    NGUITools.EnableButtons(MonoSingleton<GameUI_MainUI>.instance.m_mainUIMgr, false);
                }
            }
            else
            {
                m_bShow = true;
                // Later messages get 1 s rather than Start's initial 2 s.
                m_deltaTime = 1f;
                m_arrContent.RemoveAt(0);
                m_arrContent.RemoveAt(0);
                HidePrestige();
            }
        }
    }
}
