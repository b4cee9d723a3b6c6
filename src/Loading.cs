/*
 * Loading panel. The base Start sizes the background and hides the panel, and then this Start
 * shows it again; ShowTween plays the background tween through a zero-delay Invoke.
 */
using UnityEngine;

public class Loading : UI_PanelSingleton<Loading>
{
    public Loading ()
	{
	}
    public override void InitEN()
    {

    }

    public override void ShowTween()
    {
        Invoke("PlayBackgroundTween", 0f);
    }
    public override void HideTween()
    {

    }
    public void PlayBackgroundTween()
    {
        m_background.GetComponent<UIPlayTween>().Play(true);
    }
    void Awake()
    {
        base.Awake();
    }
    public void Start()
    {
        base.Start();
        Show();
    }
    void Update()
    {

    }
}
