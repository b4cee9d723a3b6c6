// Stand-in for the Unity engine: Object with Unity's destroyed-object equality, Instantiate, Destroy,
// DontDestroyOnLoad and FindObjectOfType; the serialization attributes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int s_nextId;
        readonly int m_id = ++s_nextId;
        string m_name = "";
        internal bool m_destroyed;

        public virtual string name { get { return m_name; } set { m_name = value; } }
        public int GetInstanceID() { return m_id; }
        public override int GetHashCode() { return m_id; }
        public override bool Equals(object o) { return o is Object other ? this == other : o == null && !Alive(this); }
        /// <summary>
        /// Unity writes the full type name here, as in "Cube (UnityEngine.GameObject)", while this
        /// stub writes only the short name, giving "Cube (GameObject)".
        /// </summary>
        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        static bool Alive(Object o) { return !ReferenceEquals(o, null) && !o.m_destroyed; }
        public static implicit operator bool(Object o) { return Alive(o); }
        public static bool operator ==(Object a, Object b)
        {
            bool la = Alive(a), lb = Alive(b);
            if (!la || !lb) return la == lb;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static void Destroy(Object obj) { Engine.QueueDestroy(obj); }
        public static void Destroy(Object obj, float t) { if (t <= 0) Engine.QueueDestroy(obj); else Engine.DestroyLater(obj, t); }
        public static void DestroyObject(Object obj) { Destroy(obj); }
        public static void DestroyImmediate(Object obj) { Engine.DestroyNow(obj); }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.m_keepOnLoad = true;
        }

        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
        public static Object FindObjectOfType(Type type)
        {
            foreach (GameObject go in Engine.AllObjects())
            {
                if (!go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) return go;
                foreach (Component c in go.m_components)
                    if (type.IsInstanceOfType(c) && c) return c;
            }
            return null;
        }

        public static Object Instantiate(Object original) { return Cloner.Clone(original, null); }
        public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Clone(original, null); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            Object copy = Cloner.Clone(original, null, true, position, rotation);
            return copy;
        }

        /// <summary>Copy made when an asset or a component of this kind is instantiated.</summary>
        internal virtual Object CloneAsset() { return (Object)MemberwiseClone(); }
    }

    /// <summary>Copies a GameObject with its children and components, as Instantiate does.</summary>
    static class Cloner
    {
        internal static Object Clone(Object original, Transform parent, bool placed = false, Vector3 pos = default(Vector3), Quaternion rot = default(Quaternion))
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null)
            {
                Object asset = original.CloneAsset();
                asset.m_destroyed = false;
                asset.name = original.name + "(Clone)";
                return asset;
            }
            var map = new Dictionary<Object, Object>();
            Engine.BeginDeferAwake();
            GameObject copy;
            try
            {
                copy = CopyTree(src, map);
                copy.name = src.name + "(Clone)";
                foreach (var pair in map)
                    if (pair.Key is Component c && !(c is Transform)) CopyFields(c, (Component)pair.Value, map);
                if (parent != null) copy.transform.SetParent(parent, false);
                if (placed) { copy.transform.position = pos; copy.transform.rotation = rot; }
            }
            finally { Engine.EndDeferAwake(); }
            return original is Component oc ? map[oc] : copy;
        }

        static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name);
            go.m_activeSelf = src.m_activeSelf;
            go.m_tag = src.m_tag;
            go.m_layer = src.m_layer;
            map[src] = go;
            map[src.transform] = go.transform;
            Transform t = src.transform;
            go.transform.m_localPosition = t.m_localPosition;
            go.transform.m_localRotation = t.m_localRotation;
            go.transform.m_localScale = t.m_localScale;
            foreach (Component c in src.m_components)
            {
                if (c is Transform || !c) continue;
                map[c] = go.AddComponentInternal(c.GetType(), false);
            }
            foreach (Transform child in t.m_children)
                CopyTree(child.gameObject, map).transform.SetParent(go.transform, false);
            return go;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            bool stub = from.GetType().Assembly == typeof(Object).Assembly;
            for (Type t = from.GetType(); t != null && t != typeof(Component); t = t.BaseType)
            {
                if (t == typeof(Behaviour) || t == typeof(MonoBehaviour)) continue;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute))) continue;
                    if (!stub && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    if (!Serialized(f.FieldType)) continue;
                    f.SetValue(to, Remap(f.GetValue(from), map));
                }
            }
            if (from is Behaviour b) ((Behaviour)to).m_enabled = b.m_enabled;
        }

        /// <summary>Unity copies no delegate and no collection but arrays and List&lt;T&gt;
        /// (an ArrayList or Hashtable keeps the copy's own first value).</summary>
        static bool Serialized(Type type)
        {
            if (typeof(Delegate).IsAssignableFrom(type)) return false;
            if (type == typeof(string) || type.IsArray || !typeof(IEnumerable).IsAssignableFrom(type) || typeof(Object).IsAssignableFrom(type)) return true;
            return type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>);
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out Object m) ? m : o;
            if (value is Array arr && !arr.GetType().GetElementType().IsPrimitive)
            {
                Array copy = (Array)arr.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
                return copy;
            }
            if (value is Array prim) return prim.Clone();
            if (value is IList list && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(Remap(item, map));
                return copy;
            }
            // Any other value, such as an instance of a plain class, is handed over as the same
            // reference, so the original and the copy share it. Unity instead deep-copies the
            // fields of a [Serializable] class, and it leaves a field of a non-serializable class
            // at the value the copy's own initializer gave it.
            return value;
        }
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;
        /// <summary>
        /// Only one required type can be given here. Unity also has constructors that take two or
        /// three types and fill m_Type1 and m_Type2.
        /// </summary>
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }
}
