// Stand-in for the Unity engine's immediate-mode GUI: the calls the game makes in OnGUI; nothing is
// drawn.
namespace UnityEngine
{
    public static class GUI
    {
        public static int depth;
        public static void Box(Rect position, string text) { }
        public static void DrawTexture(Rect position, Texture image) { }
    }
}
