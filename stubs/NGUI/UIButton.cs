// Stand-in for NGUI: buttons and the click receiver. NGUI's camera sends "OnClick" to the clicked
// object; UIEventListener is one receiver of that message and hands it to its delegate.
using UnityEngine;

public class UIButton : MonoBehaviour
{
    /// <summary>The object whose sprite shows the button's state (the button itself if unset).</summary>
    public GameObject tweenTarget;

    /// <summary>A disabled button takes no clicks: its collider is off (or the button, without one).</summary>
    public bool isEnabled
    {
        get { Collider c = GetComponent<Collider>(); return enabled && (c == null || c.enabled); }
        set { Collider c = GetComponent<Collider>(); if (c != null) c.enabled = value; else enabled = value; }
    }
}

public class UIImageButton : MonoBehaviour
{
}

public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public VoidDelegate onClick;

    void OnClick() { if (onClick != null) onClick(gameObject); }

    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        return listener != null ? listener : go.AddComponent<UIEventListener>();
    }
}
