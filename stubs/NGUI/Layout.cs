// Stand-in for NGUI: panels, grids and scroll views. A grid lays its children out in a row of
// cells; a scroll view moves its content by moving itself; nothing is clipped or drawn.
using System.Collections.Generic;
using UnityEngine;

public class UIPanel : MonoBehaviour
{
    public Vector4 baseClipRegion;
}

public class UIGrid : MonoBehaviour
{
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public System.Comparison<Transform> onCustomSort;

    /// <summary>Orders the active children (by onCustomSort if set) and puts child i in cell i.</summary>
    public void Reposition()
    {
        var list = new List<Transform>();
        foreach (Transform child in transform) if (child.gameObject.activeSelf) list.Add(child);
        if (onCustomSort != null) list.Sort(onCustomSort);
        for (int i = 0; i < list.Count; i++)
        {
            transform.m_children.Remove(list[i]);
            transform.m_children.Insert(i, list[i]);
            list[i].localPosition = new Vector3(i * cellWidth, 0f, 0f);
        }
    }
}

public class UIScrollView : MonoBehaviour
{
    Vector3? m_origin;

    /// <summary>Where the content sat before it was first scrolled.</summary>
    Vector3 Origin()
    {
        if (m_origin == null) m_origin = transform.localPosition;
        return m_origin.Value;
    }

    public void ResetPosition() { transform.localPosition = Origin(); }

    public void MoveRelative(Vector3 relative) { Origin(); transform.localPosition += relative; }

    /// <summary>Scrolls so that the content's point sits at the view's centre.</summary>
    public void MoveToPoint(Vector3 point) { transform.localPosition = Origin() - point; }
}

public class UICenterOnChild : MonoBehaviour
{
    public void Recenter() { }
}

public class SpringPanel : MonoBehaviour
{
}

public class UIScrollBar : MonoBehaviour
{
}
