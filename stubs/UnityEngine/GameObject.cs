// Stand-in for the Unity engine: GameObject (components, activation, tags, layers, Find, SendMessage).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Imitates Unity's GameObject outside the engine: each object owns its Transform and component
    /// list and keeps its activation and tag state. It passes registration, activation changes,
    /// added components and messages to Engine, whose object list backs Find and the tag searches.
    /// ChangeActivation compares activeInHierarchy across the subtree before and after a change, so
    /// Engine hears only about objects whose effective state flipped.
    /// </summary>
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_components = new List<Component>();
        internal bool m_activeSelf = true;
        internal string m_tag = "Untagged";
        internal int m_layer;
        internal bool m_keepOnLoad;
        readonly Transform m_transform;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            m_transform = new Transform();
            m_transform.m_gameObject = this;
            m_components.Add(m_transform);
            Engine.Register(this);
        }

        public Transform transform { get { return m_transform; } }
        public GameObject gameObject { get { return this; } }
        /// <summary>
        /// The setter takes any int, while Unity logs an error for a layer outside 0 to 31.
        /// </summary>
        public int layer { get { return m_layer; } set { m_layer = value; } }
        public string tag
        {
            get { return m_tag; }
            set { Tags.Check(value); m_tag = value; }
        }
        public bool CompareTag(string tag) { Tags.Check(tag); return m_tag == tag; }

        public bool activeSelf { get { return m_activeSelf; } }
        public bool activeInHierarchy
        {
            get { return m_activeSelf && !m_destroyed && (m_transform.m_parent == null || m_transform.m_parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (m_activeSelf == value) return;
            ChangeActivation(this, () => m_activeSelf = value);
        }

        /// <summary>Runs a change, then sends the activation messages to the objects of this subtree
        /// whose activeInHierarchy it changed.</summary>
        internal static void ChangeActivation(GameObject root, Action change)
        {
            var tree = new List<GameObject>();
            Collect(root, tree);
            var was = tree.Select(g => g.activeInHierarchy).ToList();
            change();
            for (int i = 0; i < tree.Count; i++)
            {
                bool now = tree[i].activeInHierarchy;
                if (now == was[i]) continue;
                if (now) Engine.OnActivated(tree[i]); else Engine.OnDeactivated(tree[i]);
            }
        }

        static void Collect(GameObject go, List<GameObject> into)
        {
            into.Add(go);
            foreach (Transform c in go.m_transform.m_children) Collect(c.gameObject, into);
        }

        public T GetComponent<T>()
        {
            foreach (Component c in m_components) if (c is T t && !c.m_destroyed) return t;
            return default(T);
        }
        public Component GetComponent(Type type)
        {
            foreach (Component c in m_components) if (type.IsInstanceOfType(c) && !c.m_destroyed) return c;
            return null;
        }
        /// <summary>By class name, as Unity's string form.</summary>
        public Component GetComponent(string type)
        {
            foreach (Component c in m_components) if (c.GetType().Name == type && !c.m_destroyed) return c;
            return null;
        }
        public T[] GetComponents<T>()
        {
            return m_components.Where(c => c is T && !c.m_destroyed).Cast<T>().ToArray();
        }
        public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>(false).FirstOrDefault(); }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var found = new List<T>();
            Gather(this, includeInactive, found);
            return found.ToArray();
        }
        static void Gather<T>(GameObject go, bool includeInactive, List<T> found)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            found.AddRange(go.GetComponents<T>());
            foreach (Transform c in go.m_transform.m_children) Gather(c.gameObject, includeInactive, found);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type) { return AddComponentInternal(type, true); }

        internal Component AddComponentInternal(Type type, bool required)
        {
            if (type == typeof(Transform)) return m_transform;
            // Only the first type named by each RequireComponent attribute (m_Type0) is added,
            // while Unity also adds the second and third types such an attribute can name.
            if (required)
                foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                    if (GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
            var c = (Component)Activator.CreateInstance(type, true);
            c.m_gameObject = this;
            m_components.Add(c);
            Engine.OnComponentAdded(c);
            return c;
        }

        public void SendMessage(string methodName) { Engine.SendMessage(this, methodName, null, false, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value) { Engine.SendMessage(this, methodName, value, true, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value, SendMessageOptions options) { Engine.SendMessage(this, methodName, value, true, options); }
        public void SendMessage(string methodName, SendMessageOptions options) { Engine.SendMessage(this, methodName, null, false, options); }

        /// <summary>Finds an active object by name, or by a path "a/b" of names ("/a/b" from a root).</summary>
        public static GameObject Find(string name)
        {
            bool rooted = name.StartsWith("/");
            string[] parts = name.TrimStart('/').Split('/');
            foreach (GameObject go in Engine.AllObjects())
            {
                if (!go.activeInHierarchy || go.name != parts[parts.Length - 1]) continue;
                Transform t = go.m_transform;
                int i = parts.Length - 2;
                for (; i >= 0; i--)
                {
                    t = t.m_parent;
                    if (t == null || t.gameObject.name != parts[i]) break;
                }
                if (i >= 0) continue;
                if (rooted && t.m_parent != null) continue;
                return go;
            }
            return null;
        }

        public static GameObject FindGameObjectWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }
        public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            Tags.Check(tag);
            return Engine.AllObjects().Where(g => g.m_tag == tag && g.activeInHierarchy).ToArray();
        }
    }

    /// <summary>The project's tag table (Unity's built-in tags and the ones the scenes use).</summary>
    static class Tags
    {
        static readonly HashSet<string> s_tags = new HashSet<string> {
            "Untagged", "Respawn", "Finish", "EditorOnly", "MainCamera", "Player", "GameController",
            "Terrain", "DynamicWater", "Static" };
        internal static void Check(string tag)
        {
            if (!s_tags.Contains(tag)) throw new UnityException("Tag: " + tag + " is not defined.");
        }
    }

    public class UnityException : Exception { public UnityException(string message) : base(message) { } }
}
