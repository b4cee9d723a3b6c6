// The helpers the scene table builds with.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static partial class Scenes
{
    static Dictionary<string, GameObject> s_built;

    /// <summary>Registers a scene: its builder runs when the scene loads.</summary>
    static void Scene(string name, Action build)
    {
        Engine.AddScene(name, () =>
        {
            s_built = new Dictionary<string, GameObject>();
            build();
            foreach (GameObject go in s_built.Values.ToList()) FillUnassigned(go, 0);
            s_built = null;
        });
    }

    /// <summary>The object at a path "a/b/c" of this scene (parents made as needed), with these components.</summary>
    static GameObject Add(string path, params Type[] components)
    {
        GameObject go;
        if (!s_built.TryGetValue(path, out go))
        {
            int cut = path.LastIndexOf('/');
            go = new GameObject(path.Substring(cut + 1));
            if (cut > 0) go.transform.SetParent(Add(path.Substring(0, cut)).transform, false);
            s_built[path] = go;
        }
        foreach (Type t in components) go.AddComponent(t);
        return go;
    }

    static T Get<T>(string path) where T : Component { return s_built[path].GetComponent<T>(); }

    /// <summary>Gives every unassigned serialized field of the object's game scripts what a scene
    /// would hold: a blank child for an object or component, a blank asset, an empty array, list or string.</summary>
    static void FillUnassigned(GameObject go, int depth)
    {
        foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
        {
            if (mb.GetType().Assembly == typeof(Engine).Assembly) continue;
            for (Type t = mb.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute)) || (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null)) continue;
                    if (f.GetValue(mb) is object v && !(v is UnityEngine.Object o && !o)) continue;
                    object blank = Blank(f.FieldType, f.Name, go, depth);
                    if (blank != null) f.SetValue(mb, blank);
                }
        }
    }

    static object Blank(Type type, string name, GameObject owner, int depth)
    {
        if (type == typeof(string)) return "";
        if (type.IsArray) return Array.CreateInstance(type.GetElementType(), 0);
        if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(type);
        if (!typeof(UnityEngine.Object).IsAssignableFrom(type) || type.IsAbstract || depth > 1) return null;
        if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
        {
            var child = new GameObject(name);
            child.transform.SetParent(owner.transform, false);
            if (type == typeof(GameObject)) return child;
            Component c = type == typeof(Transform) ? child.transform : child.AddComponent(type);
            FillUnassigned(child, depth + 1);
            return c;
        }
        ConstructorInfo ctor = type.GetConstructor(Type.EmptyTypes);
        return ctor == null ? null : ctor.Invoke(null);
    }
}
