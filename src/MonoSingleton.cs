using UnityEngine;

/// <summary>
/// Base of the game's singleton components. instance finds the live one, or creates it on a new
/// GameObject named after the class; GetInstance returns the live one or null and never creates.
/// Subclasses call base.Awake(), which registers the component as the instance.
/// </summary>
public class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
{
    private static T m_instance;

    public static T instance
    {
        get
        {
            if (GetInstance() == null)
            {
                m_instance = new GameObject(typeof(T).Name).AddComponent<T>();
            }
            return m_instance;
        }
    }

    public static T GetInstance()
    {
        if (m_instance == null)
        {
            m_instance = (T)FindObjectOfType(typeof(T));
        }
        return m_instance;
    }

    protected void Awake()
    {
        m_instance = (T)this;
    }

    protected void Start()
    {
    }
}
