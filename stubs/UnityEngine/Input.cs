// Stand-in for the Unity engine's Input: the device's touches, mouse and axes, holding what the host
// or a test feeds in between frames (SetTouch, EndTouch, SetAxis). A touch shows in the next frame
// as Began, then as Moved (in a frame after it was fed a new position) or Stationary; an ended one
// shows as Ended for one frame, then is gone. The mouse follows the first touch, as on a touch
// device: its button goes down in the frame that touch began and is held while it lasts.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Input
    {
        /// <summary>A finger and the frames it began, last moved and ended in.</summary>
        class Finger { public int id, began, moved, ended = int.MaxValue; public Vector2 position; }

        static readonly List<Finger> s_fingers = new List<Finger>();
        static readonly Dictionary<string, float> s_axes = new Dictionary<string, float>();
        static Vector3 s_mousePosition;
        static int s_seen;

        /// <summary>Forgets the fingers of a former run of the engine (its frames counted higher).</summary>
        static void Sync()
        {
            if (Time.frameCount < s_seen) s_fingers.Clear();
            s_seen = Time.frameCount;
        }

        /// <summary>The frame that what is fed now shows in.</summary>
        static int Next { get { return Time.frameCount + 1; } }

        /// <summary>Feed: the finger is down at this screen position (pixels, y from the bottom).</summary>
        public static void SetTouch(int fingerId, Vector2 position)
        {
            Sync();
            Finger f = s_fingers.Find(x => x.id == fingerId && x.ended == int.MaxValue);
            if (f == null) s_fingers.Add(f = new Finger { id = fingerId, began = Next, position = position });
            else if (f.position != position) { f.position = position; f.moved = Next; }
        }

        /// <summary>Feed: the finger is lifted.</summary>
        public static void EndTouch(int fingerId)
        {
            Sync();
            Finger f = s_fingers.Find(x => x.id == fingerId && x.ended == int.MaxValue);
            if (f != null) f.ended = Next;
        }

        /// <summary>Feed: an axis ("Horizontal", "Vertical") holds this value until fed another.</summary>
        public static void SetAxis(string axisName, float value) { s_axes[axisName] = value; }

        public static float GetAxis(string axisName)
        {
            float v;
            return s_axes.TryGetValue(axisName, out v) ? v : 0f;
        }

        /// <summary>The fingers this frame shows.</summary>
        static List<Finger> Fingers()
        {
            Sync();
            int now = Time.frameCount;
            s_fingers.RemoveAll(f => f.ended < now);
            return s_fingers.FindAll(f => f.began <= now);
        }

        public static int touchCount { get { return Fingers().Count; } }

        public static Touch GetTouch(int index)
        {
            Finger f = Fingers()[index];
            int now = Time.frameCount;
            TouchPhase phase = f.ended == now ? TouchPhase.Ended : f.began == now ? TouchPhase.Began
                : f.moved == now ? TouchPhase.Moved : TouchPhase.Stationary;
            return new Touch { fingerId = f.id, position = f.position, phase = phase };
        }

        public static Vector3 mousePosition
        {
            get
            {
                if (touchCount > 0) s_mousePosition = GetTouch(0).position;
                return s_mousePosition;
            }
        }

        /// <summary>The mouse button went down this frame (for GUI).</summary>
        internal static bool mouseWentDown { get { return touchCount > 0 && GetTouch(0).phase == TouchPhase.Began; } }

        /// <summary>The mouse button is held this frame (for GUI).</summary>
        internal static bool mouseHeld { get { return touchCount > 0 && GetTouch(0).phase != TouchPhase.Ended; } }
    }
}
