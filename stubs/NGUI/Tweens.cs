// Stand-in for NGUI: tweens. Nothing is animated: a tween that plays lands on its end at once
// (forward on "to", backward on "from").
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public float duration = 1f;
    public float delay;

    /// <summary>
    /// Play sets the end value at once and ignores duration and delay in this stub, unlike NGUI,
    /// which animates toward that value over duration seconds after delay.
    /// </summary>
    public void Play(bool forward) { Sample(forward); }
    protected abstract void Sample(bool forward);
}

public class TweenPosition : UITweener
{
    public Vector3 from, to;
    protected override void Sample(bool forward) { transform.localPosition = forward ? to : from; }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one, to = Vector3.one;
    protected override void Sample(bool forward) { transform.localScale = forward ? to : from; }

    public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
    {
        TweenScale tween = go.GetComponent<TweenScale>() ?? go.AddComponent<TweenScale>();
        tween.from = go.transform.localScale;
        tween.to = scale;
        tween.duration = duration;
        tween.Play(true);
        return tween;
    }
}

public class TweenRotation : UITweener
{
    public Vector3 from, to;
    protected override void Sample(bool forward) { transform.localEulerAngles = forward ? to : from; }
}

public class TweenAlpha : UITweener
{
    public float from = 1f, to = 1f;
    protected override void Sample(bool forward)
    {
        UIWidget widget = GetComponent<UIWidget>();
        if (widget != null) widget.alpha = forward ? to : from;
    }

    public static TweenAlpha Begin(GameObject go, float duration, float alpha)
    {
        TweenAlpha tween = go.GetComponent<TweenAlpha>() ?? go.AddComponent<TweenAlpha>();
        UIWidget widget = go.GetComponent<UIWidget>();
        tween.from = widget != null ? widget.alpha : 1f;
        tween.to = alpha;
        tween.duration = duration;
        tween.Play(true);
        return tween;
    }
}

/// <summary>Plays the tweens on its object forward or backward.</summary>
public class UIPlayTween : MonoBehaviour
{
    public void Play(bool forward)
    {
        foreach (UITweener tween in GetComponents<UITweener>()) tween.Play(forward);
    }
}
