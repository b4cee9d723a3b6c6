// Stand-in for the iTween package: MoveTo along a path (iTweenPath, a named list of nodes in the
// scene) at constant speed in scaled time, then the "oncomplete" message to the moved object.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
    Vector3[] m_path;
    float m_time, m_elapsed;
    string m_onComplete;

    public static Hashtable Hash(params object[] args)
    {
        var table = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
        return table;
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.m_path = (Vector3[])args["path"];
        tween.m_time = System.Convert.ToSingle(args["time"]);
        tween.m_onComplete = args["oncomplete"] as string;
    }

    void Update()
    {
        m_elapsed += Time.deltaTime;
        float t = m_time > 0 ? Mathf.Clamp01(m_elapsed / m_time) : 1f;
        transform.position = PointAt(t);
        if (t < 1f) return;
        Destroy(this);
        if (m_onComplete != null) gameObject.SendMessage(m_onComplete, SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>The point a fraction t of the path's length along it.</summary>
    Vector3 PointAt(float t)
    {
        float length = 0;
        for (int i = 1; i < m_path.Length; i++) length += Vector3.Distance(m_path[i - 1], m_path[i]);
        float left = t * length;
        for (int i = 1; i < m_path.Length; i++)
        {
            float d = Vector3.Distance(m_path[i - 1], m_path[i]);
            if (left <= d && d > 0) return Vector3.Lerp(m_path[i - 1], m_path[i], left / d);
            left -= d;
        }
        return m_path[m_path.Length - 1];
    }
}

public class iTweenPath : MonoBehaviour
{
    public string pathName = "";
    public List<Vector3> nodes = new List<Vector3>();

    public static Vector3[] GetPath(string requestedName)
    {
        foreach (GameObject go in Engine.AllObjects())
            foreach (iTweenPath path in go.GetComponents<iTweenPath>())
                if (path.pathName == requestedName) return path.nodes.ToArray();
        return null;
    }
}
