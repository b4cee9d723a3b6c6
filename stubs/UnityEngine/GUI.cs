// Stand-in for the Unity engine's immediate-mode GUI: the calls the game makes in OnGUI; nothing is
// drawn. A button is pressed when the mouse (Input's, y from the bottom) went down inside its rect
// (GUI y from the top) that frame; a slider takes the value under the mouse while the mouse is held
// over it. GUILayout stacks its controls from the top left of the screen, anew in each script's
// OnGUI. Also Gizmos, the editor's scene drawing (no-ops).
namespace UnityEngine
{
    public static class GUI
    {
        public static int depth;
        public static void Box(Rect position, string text) { }
        public static void DrawTexture(Rect position, Texture image) { }

        public static bool Button(Rect position, string text) { return Input.mouseWentDown && position.Contains(MouseInGUI()); }

        internal static Vector2 MouseInGUI()
        {
            Vector3 m = Input.mousePosition;
            return new Vector2(m.x, Screen.height - m.y);
        }

        internal static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue)
        {
            Vector2 m = MouseInGUI();
            if (!Input.mouseHeld || !position.Contains(m)) return value;
            return Mathf.Lerp(leftValue, rightValue, (m.x - position.x) / position.width);
        }
    }

    public sealed class GUILayoutOption
    {
        internal float m_width;
    }

    public static class GUILayout
    {
        /// <summary>Height of a row of the layout, in pixels.</summary>
        const float k_row = 20;
        static float s_y;

        /// <summary>A script's OnGUI begins (the engine calls it).</summary>
        internal static void Begin() { s_y = 0; }

        public static GUILayoutOption Width(float width) { return new GUILayoutOption { m_width = width }; }

        public static float HorizontalSlider(float value, float leftValue, float rightValue, params GUILayoutOption[] options)
        {
            var rect = new Rect(0, s_y, options.Length > 0 ? options[0].m_width : Screen.width, k_row);
            s_y += k_row;
            return GUI.HorizontalSlider(rect, value, leftValue, rightValue);
        }
    }

    public class GUIStyleState
    {
        public Color textColor = Color.black;
    }

    public class GUIStyle
    {
        public GUIStyleState normal = new GUIStyleState();
        public int fontSize;
    }

    public static class Gizmos
    {
        public static Color color;
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }
}
