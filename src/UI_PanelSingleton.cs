/*
 * Base for singleton UI panels. Start stretches the background and border to the screen's aspect
 * at the UIRoot manual height and records that width. It then runs the subclass's InitEN and hides
 * the panel, so every panel starts hidden until Show activates m_mgr. Subclasses provide the text
 * setup and the show and hide tweens.
 */
using UnityEngine;

public abstract class UI_PanelSingleton<T> : MonoSingleton<T> where T : UI_PanelSingleton<T>
{
    public GameObject m_mgr;
    public GameObject m_background;
    public GameObject m_border;
    public float m_boardWidth;
    public float m_screenWidthToHeightRatio;
    public float m_backgroundWidth;
    public abstract void InitEN();
    public abstract void ShowTween();
    public abstract void HideTween();

	public void Awake(){
		base.Awake ();
	}

    public void Start()
    {
        base.Start();
        m_screenWidthToHeightRatio = (float)Screen.width / (float)Screen.height;
        if (m_background != null)
        {
            if (m_background.GetComponent<UISprite>() != null)
            {
                // A 1920 by 1080 screen with manualHeight 640 gives a ratio of about 1.778 and a
                // width of 1137 after truncation, while m_backgroundWidth keeps the unrounded
                // 1137.78.
                m_background.GetComponent<UISprite>().width = (int)(m_screenWidthToHeightRatio * gameObject.transform.root.GetComponent<UIRoot>().manualHeight);
            }
            else if (m_background.GetComponent<UITexture>() != null)
            {
                m_background.GetComponent<UITexture>().width = (int)(m_screenWidthToHeightRatio * gameObject.transform.root.GetComponent<UIRoot>().manualHeight);
            }
            m_backgroundWidth = m_screenWidthToHeightRatio * gameObject.transform.root.GetComponent<UIRoot>().manualHeight;
        }
        // When m_border is assigned, it must carry a UISprite.
        if (m_border != null)
        {            
            m_border.GetComponent<UISprite>().width = (int)(m_screenWidthToHeightRatio * gameObject.transform.root.GetComponent<UIRoot>().manualHeight);
        }
        m_boardWidth = m_screenWidthToHeightRatio * gameObject.transform.root.GetComponent<UIRoot>().manualHeight;
        InitEN();
        // Because Hide runs last, a subclass that wants to be visible calls Show after base.Start,
        // as Loading does.
        Hide();
    }

    public virtual void Show()
    {
        m_mgr.SetActive(true);
    }

    public void Hide()
    {
        m_mgr.SetActive(false);
    }
}
