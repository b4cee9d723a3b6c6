// Stand-in for NGUI: the widgets (they hold their values; nothing is drawn).
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public int width = 100;
    public int height = 100;
    public Color color = Color.white;
    public float alpha { get { return color.a; } set { color.a = value; } }
    /// <summary>Sizes the widget to its art; the blank art has no size of its own.</summary>
    public void MakePixelPerfect() { }
}

public class UITexture : UIWidget
{
}

public class UISprite : UIWidget
{
    public string spriteName = "";
}

public class UILabel : UIWidget
{
    public string text = "";
}
