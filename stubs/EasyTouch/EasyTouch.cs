// Stand-in for the EasyTouch package: the touch events the game subscribes to, the reserved screen
// areas, the gesture handed to the handlers, and the joystick component. Each frame (the Update of a
// hidden object "EasyTouch", made on the first subscription and kept across scene loads) it reads
// Input's touches: a touch raises On_TouchStart when it begins, On_TouchDown while it is held and
// On_TouchUp when it ends. A finger that began outside the reserved areas swipes (On_SwipeStart at
// its first move, On_Swipe at each move, On_SwipeEnd when it ends); two such fingers pinch
// (On_PinchIn or On_PinchOut with deltaPinch, the change of their distance) instead.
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

    static TouchStartHandler s_touchStart;
    static TouchDownHandler s_touchDown;
    static TouchUpHandler s_touchUp;
    static SwipeStartHandler s_swipeStart;
    static SwipeHandler s_swipe;
    static SwipeEndHandler s_swipeEnd;
    static PinchInHandler s_pinchIn;
    static PinchOutHandler s_pinchOut;

    public static event TouchStartHandler On_TouchStart { add { Reader.Make(); s_touchStart += value; } remove { s_touchStart -= value; } }
    public static event TouchDownHandler On_TouchDown { add { Reader.Make(); s_touchDown += value; } remove { s_touchDown -= value; } }
    public static event TouchUpHandler On_TouchUp { add { Reader.Make(); s_touchUp += value; } remove { s_touchUp -= value; } }
    public static event SwipeStartHandler On_SwipeStart { add { Reader.Make(); s_swipeStart += value; } remove { s_swipeStart -= value; } }
    public static event SwipeHandler On_Swipe { add { Reader.Make(); s_swipe += value; } remove { s_swipe -= value; } }
    public static event SwipeEndHandler On_SwipeEnd { add { Reader.Make(); s_swipeEnd += value; } remove { s_swipeEnd -= value; } }
    public static event PinchInHandler On_PinchIn { add { Reader.Make(); s_pinchIn += value; } remove { s_pinchIn -= value; } }
    public static event PinchOutHandler On_PinchOut { add { Reader.Make(); s_pinchOut += value; } remove { s_pinchOut -= value; } }

    /// <summary>Screen areas kept for the game's own controls (no gesture starts there).</summary>
    static readonly List<Rect> s_reservedAreas = new List<Rect>();
    public static void AddReservedArea(Rect rect) { s_reservedAreas.Add(rect); }
    public static void RemoveReservedArea(Rect rect) { s_reservedAreas.Remove(rect); }

    /// <summary>Per finger: whether it may make gestures (it began outside the reserved areas), and
    /// whether it swipes.</summary>
    static readonly Dictionary<int, bool> s_free = new Dictionary<int, bool>(), s_swiping = new Dictionary<int, bool>();
    static float s_pinchDistance = -1;

    static void Read()
    {
        int count = Input.touchCount;
        var free = new List<Touch>();
        for (int i = 0; i < count; i++)
        {
            Touch t = Input.GetTouch(i);
            var g = new Gesture { fingerIndex = t.fingerId, position = t.position, touchCount = count };
            bool ended = t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled, isFree, swiping;
            if (t.phase == TouchPhase.Began)
            {
                Vector2 gui = new Vector2(t.position.x, Screen.height - t.position.y);
                s_free[t.fingerId] = !s_reservedAreas.Exists(r => r.Contains(gui));
                s_swiping[t.fingerId] = false;
                s_touchStart?.Invoke(g);
            }
            else if (ended) s_touchUp?.Invoke(g);
            else s_touchDown?.Invoke(g);
            s_free.TryGetValue(t.fingerId, out isFree);
            s_swiping.TryGetValue(t.fingerId, out swiping);
            if (!ended) { if (isFree) free.Add(t); continue; }
            if (swiping) s_swipeEnd?.Invoke(g);
            s_free.Remove(t.fingerId);
            s_swiping.Remove(t.fingerId);
        }
        if (free.Count == 2)
        {
            float distance = Vector2.Distance(free[0].position, free[1].position);
            if (s_pinchDistance >= 0 && distance != s_pinchDistance)
            {
                var g = new Gesture { fingerIndex = free[0].fingerId, position = (free[0].position + free[1].position) / 2, touchCount = count,
                                      deltaPinch = Mathf.Abs(distance - s_pinchDistance) };
                if (distance < s_pinchDistance) s_pinchIn?.Invoke(g); else s_pinchOut?.Invoke(g);
            }
            s_pinchDistance = distance;
            return;
        }
        s_pinchDistance = -1;
        foreach (Touch t in free)
        {
            if (t.phase != TouchPhase.Moved) continue;
            var g = new Gesture { fingerIndex = t.fingerId, position = t.position, touchCount = count };
            if (!s_swiping[t.fingerId]) { s_swiping[t.fingerId] = true; s_swipeStart?.Invoke(g); }
            s_swipe?.Invoke(g);
        }
    }

    /// <summary>The hidden object that reads the touches each frame, before the game's scripts.</summary>
    class Reader : MonoBehaviour
    {
        static Reader s_instance;

        internal static void Make()
        {
            if (s_instance) return;
            Engine.SetExecutionOrder(typeof(Reader), -10000);
            s_instance = new GameObject("EasyTouch").AddComponent<Reader>();
            DontDestroyOnLoad(s_instance);
        }

        void Update() { Read(); }
    }
}

public class EasyJoystick : MonoBehaviour
{
}
