// Stand-in for the Unity engine: Component, Behaviour, MonoBehaviour (Invoke, coroutines) and the
// yield instructions.
using System;
using System.Collections;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject m_gameObject;

        /// <summary>
        /// A destroyed component still returns its old object here, while Unity throws
        /// MissingReferenceException on that access.
        /// </summary>
        public GameObject gameObject { get { return m_gameObject; } }
        public Transform transform { get { return m_gameObject.transform; } }
        public override string name { get { return m_gameObject.name; } set { m_gameObject.name = value; } }
        public string tag { get { return m_gameObject.tag; } set { m_gameObject.tag = value; } }
        public bool CompareTag(string tag) { return m_gameObject.CompareTag(tag); }

        public T GetComponent<T>() { return m_gameObject.GetComponent<T>(); }
        public Component GetComponent(Type type) { return m_gameObject.GetComponent(type); }
        public Component GetComponent(string type) { return m_gameObject.GetComponent(type); }
        public T[] GetComponents<T>() { return m_gameObject.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return m_gameObject.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return m_gameObject.GetComponentsInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return m_gameObject.GetComponentsInChildren<T>(includeInactive); }

        public void SendMessage(string methodName) { m_gameObject.SendMessage(methodName); }
        public void SendMessage(string methodName, object value) { m_gameObject.SendMessage(methodName, value); }
        public void SendMessage(string methodName, object value, SendMessageOptions options) { m_gameObject.SendMessage(methodName, value, options); }
    }

    public class Behaviour : Component
    {
        internal bool m_enabled = true;

        public bool enabled
        {
            get { return m_enabled; }
            set
            {
                if (m_enabled == value) return;
                m_enabled = value;
                Engine.OnEnabledChanged(this);
            }
        }
        public bool isActiveAndEnabled { get { return m_enabled && m_gameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool m_awoken, m_started;

        public static void print(object message) { Debug.Log(message); }

        public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time, -1); }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.AddInvoke(this, methodName, time, repeatRate); }
        public void CancelInvoke() { Engine.CancelInvoke(this, null); }
        public void CancelInvoke(string methodName) { Engine.CancelInvoke(this, methodName); }
        public bool IsInvoking(string methodName) { return Engine.IsInvoking(this, methodName); }

        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
        public Coroutine StartCoroutine(string methodName)
        {
            return StartCoroutine((IEnumerator)Engine.Call(this, methodName, null, false));
        }
        public void StopCoroutine(Coroutine routine) { Engine.StopCoroutine(this, routine); }
        public void StopAllCoroutines() { Engine.StopCoroutine(this, null); }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_seconds;
        public WaitForSeconds(float seconds) { m_seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_owner;
        internal readonly System.Collections.Generic.Stack<IEnumerator> m_stack = new System.Collections.Generic.Stack<IEnumerator>();
        internal object m_wait;
        internal float m_resumeAt;
        internal int m_frame;
        internal bool m_done;
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public void Reset() { }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal bool m_done;
        public bool isDone { get { return m_done; } }
        /// <summary>
        /// progress jumps straight from 0 to 1 in this stub, while Unity reports values in between
        /// as the load proceeds.
        /// </summary>
        public float progress { get { return m_done ? 1f : 0f; } }
    }
}
