// Stand-in for the EasyTouch package: the touch events the game subscribes to, the reserved screen
// areas, the gesture handed to the handlers, and the joystick component.
using System.Collections.Generic;
using UnityEngine;

public class Gesture
{
    public int fingerIndex;
    public int touchCount;
    public Vector2 position;
    public float deltaPinch;

    /// <summary>Whether the touch lies in the rect (a GUI rect counts y from the top of the screen).</summary>
    public bool IsInRect(Rect rect, bool guiRect)
    {
        Vector2 p = guiRect ? new Vector2(position.x, Screen.height - position.y) : position;
        return rect.Contains(p);
    }
}

public static class EasyTouch
{
    public delegate void TouchStartHandler(Gesture gesture);
    public delegate void TouchDownHandler(Gesture gesture);
    public delegate void TouchUpHandler(Gesture gesture);
    public delegate void SwipeStartHandler(Gesture gesture);
    public delegate void SwipeHandler(Gesture gesture);
    public delegate void SwipeEndHandler(Gesture gesture);
    public delegate void PinchInHandler(Gesture gesture);
    public delegate void PinchOutHandler(Gesture gesture);

    public static event TouchStartHandler On_TouchStart;
    public static event TouchDownHandler On_TouchDown;
    public static event TouchUpHandler On_TouchUp;
    public static event SwipeStartHandler On_SwipeStart;
    public static event SwipeHandler On_Swipe;
    public static event SwipeEndHandler On_SwipeEnd;
    public static event PinchInHandler On_PinchIn;
    public static event PinchOutHandler On_PinchOut;

    /// <summary>Screen areas kept for the game's own controls (no gesture starts there).</summary>
    static readonly List<Rect> s_reservedAreas = new List<Rect>();
    public static void AddReservedArea(Rect rect) { s_reservedAreas.Add(rect); }
    public static void RemoveReservedArea(Rect rect) { s_reservedAreas.Remove(rect); }
}

public class EasyJoystick : MonoBehaviour
{
}
