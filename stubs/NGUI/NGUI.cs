// Stand-in for NGUI: the root, the event camera, input, localization, real time and NGUITools
// (with the project's own additions: EnableButtons, SetSprite, SetUIImageButtonSprite,
// GetAudioClip, FormatTime).
using UnityEngine;

public class UIRoot : MonoBehaviour
{
    public int manualHeight = 768;
}

public class UICamera : MonoBehaviour
{
    public LayerMask eventReceiverMask = -1;
}

public class UIInput : MonoBehaviour
{
    public string value = "";
}

public class TypewriterEffect : MonoBehaviour
{
    public int charsPerSecond = 20;
}

public static class Localization
{
    public static string language = "";
}

public static class RealTime
{
    public static float deltaTime { get { return Engine.step; } }
}

public static class NGUITools
{
    /// <summary>Turns every button under the root on or off.</summary>
    public static void EnableButtons(GameObject root, bool state)
    {
        foreach (UIButton button in root.GetComponentsInChildren<UIButton>(true)) button.isEnabled = state;
    }

    /// <summary>Shows the named sprite on the object's UISprite.</summary>
    public static void SetSprite(GameObject go, string spriteName)
    {
        UISprite sprite = go.GetComponent<UISprite>();
        if (sprite != null) sprite.spriteName = spriteName;
    }

    /// <summary>Shows the named sprite on the button: on the sprite of its tweenTarget.</summary>
    public static void SetUIImageButtonSprite(GameObject go, string spriteName)
    {
        UIButton button = go.GetComponent<UIButton>();
        SetSprite(button != null && button.tweenTarget != null ? button.tweenTarget : go, spriteName);
    }

    /// <summary>A one-shot sound; nothing is heard.</summary>
    public static void PlaySound(AudioClip clip, float volume, float pitch = 1f) { }

    public static AudioClip GetAudioClip(string path) { return Resources.Load<AudioClip>(path); }

    /// <summary>Seconds as a clock, "mm:ss".</summary>
    public static string FormatTime(float seconds)
    {
        int s = Mathf.FloorToInt(seconds);
        return (s / 60).ToString("00") + ":" + (s % 60).ToString("00");
    }
}
