// Stand-in for NGUI: the widgets (they hold their values; nothing is drawn).
using UnityEngine;

public class UIWidget : MonoBehaviour
{
}

public class UITexture : UIWidget
{
}
