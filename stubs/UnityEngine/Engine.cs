// Stand-in for the Unity engine: the frame loop, the scenes, and Unity's message dispatch
// (Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate, OnGUI, OnDisable, OnDestroy, Invoke,
// coroutines, SendMessage). The host registers its scene builders here and steps the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>Seconds of unscaled time per frame.</summary>
        public static float step = 0.02f;

        /// <summary>Raised when a scene starts loading, before its objects are built.</summary>
        public static event Action<string> sceneLoading;

        static readonly Dictionary<string, Action> s_scenes = new Dictionary<string, Action>();
        static readonly Dictionary<Type, int> s_order = new Dictionary<Type, int>();
        static readonly List<GameObject> s_objects = new List<GameObject>();
        static readonly List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
        static List<MonoBehaviour> s_sorted;
        static int s_defer;
        static readonly List<Component> s_deferred = new List<Component>();
        static readonly List<Object> s_destroyQueue = new List<Object>();
        static readonly List<KeyValuePair<Object, float>> s_destroyLater = new List<KeyValuePair<Object, float>>();
        static readonly List<Invocation> s_invokes = new List<Invocation>();
        static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
        static string s_pendingScene;
        static AsyncOperation s_pendingOp;
        static float s_fixedAccum;

        class Invocation { public MonoBehaviour owner; public string method; public float at, repeat; }

        public static void AddScene(string name, Action build) { s_scenes[name] = build; }
        public static bool HasScene(string name) { return s_scenes.ContainsKey(name); }

        /// <summary>Script execution order: lower runs first (Awake, OnEnable, Start, updates).</summary>
        public static void SetExecutionOrder(Type type, int order) { s_order[type] = order; s_sorted = null; }

        /// <summary>Destroys every object and forgets time, queued calls and the pending scene.</summary>
        public static void Reset()
        {
            foreach (GameObject go in s_objects.Where(g => g.transform.m_parent == null).ToList()) DestroyNow(go);
            s_objects.Clear(); s_behaviours.Clear(); s_sorted = null;
            s_destroyQueue.Clear(); s_destroyLater.Clear(); s_invokes.Clear(); s_coroutines.Clear();
            s_deferred.Clear(); s_defer = 0;
            s_pendingScene = null; s_pendingOp = null; s_fixedAccum = 0;
            Time.Reset();
            Application.loadedLevelName = "";
        }

        /// <summary>Runs one frame.</summary>
        public static void Step()
        {
            Time.BeginFrame(step);
            RunStarts();
            s_fixedAccum += Time.deltaTime;
            // There is no cap on catch-up fixed steps here, unlike Unity, which limits the time
            // one frame simulates by Time.maximumDeltaTime.
            while (s_fixedAccum >= Time.fixedDeltaTime - 1e-6f && Time.timeScale > 0)
            {
                s_fixedAccum -= Time.fixedDeltaTime;
                float dt = Time.deltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                Broadcast("FixedUpdate");
                Physics.Simulate();
                Time.deltaTime = dt;
            }
            Broadcast("Update");
            RunInvokes();
            RunCoroutines();
            Broadcast("LateUpdate");
            // OnGUI is sent once per frame in this stub, while Unity calls it several times a
            // frame, once for each GUI event such as layout and repaint.
            Broadcast("OnGUI");
            EndOfFrame();
        }

        static void EndOfFrame()
        {
            for (int i = s_destroyLater.Count - 1; i >= 0; i--)
                if (Time.time >= s_destroyLater[i].Value) { s_destroyQueue.Add(s_destroyLater[i].Key); s_destroyLater.RemoveAt(i); }
            while (s_destroyQueue.Count > 0)
            {
                var queue = s_destroyQueue.ToList();
                s_destroyQueue.Clear();
                foreach (Object o in queue) DestroyNow(o);
            }
            if (s_pendingScene != null) LoadPending();
        }

        static void LoadPending()
        {
            string name = s_pendingScene;
            AsyncOperation op = s_pendingOp;
            s_pendingScene = null; s_pendingOp = null;
            foreach (GameObject go in s_objects.Where(g => g.transform.m_parent == null && !g.m_keepOnLoad).ToList())
                DestroyNow(go);
            Application.loadedLevelName = name;
            Time.LevelLoaded();
            sceneLoading?.Invoke(name);
            BeginDeferAwake();
            try { s_scenes[name](); }
            finally { EndDeferAwake(); }
            // An asynchronous load completes at the end of the frame that requested it here, while
            // Unity loads in the background over later frames.
            if (op != null) op.m_done = true;
        }

        internal static void LoadLevel(string name, AsyncOperation op)
        {
            if (!s_scenes.ContainsKey(name))
            {
                Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            s_pendingScene = name;
            s_pendingOp = op;
        }

        // ---- objects and components ----

        internal static List<GameObject> AllObjects() { return s_objects.Where(g => !g.m_destroyed).ToList(); }

        internal static void Register(GameObject go) { s_objects.Add(go); }

        static List<MonoBehaviour> Sorted()
        {
            // Scripts of equal execution order are ordered here by instance ID, while Unity gives
            // no fixed order between them.
            if (s_sorted == null)
                s_sorted = s_behaviours.OrderBy(OrderOf).ThenBy(b => b.GetInstanceID()).ToList();
            return s_sorted;
        }
        static int OrderOf(Component c) { int o; return s_order.TryGetValue(c.GetType(), out o) ? o : 0; }

        internal static void OnComponentAdded(Component c)
        {
            if (c is MonoBehaviour mb) { s_behaviours.Add(mb); s_sorted = null; }
            if (s_defer > 0) s_deferred.Add(c);
            else if (c.gameObject.activeInHierarchy) Awaken(c);
        }

        internal static void BeginDeferAwake() { s_defer++; }
        internal static void EndDeferAwake()
        {
            if (--s_defer > 0) return;
            var list = s_deferred.OrderBy(OrderOf).ThenBy(c => c.GetInstanceID()).ToList();
            s_deferred.Clear();
            foreach (Component c in list)
                if (c && c.gameObject.activeInHierarchy) Awaken(c);
        }

        static void Awaken(Component c)
        {
            var mb = c as MonoBehaviour;
            if (mb == null || mb.m_awoken) return;
            mb.m_awoken = true;
            Message(mb, "Awake");
            if (mb && mb.m_enabled && mb.gameObject.activeInHierarchy) Message(mb, "OnEnable");
        }

        internal static void OnActivated(GameObject go)
        {
            foreach (MonoBehaviour mb in go.m_components.OfType<MonoBehaviour>().ToList())
            {
                if (!mb || !go.activeInHierarchy) continue;
                if (s_defer > 0 && !mb.m_awoken) { if (!s_deferred.Contains(mb)) s_deferred.Add(mb); }
                else if (!mb.m_awoken) Awaken(mb);
                else if (mb.m_enabled) Message(mb, "OnEnable");
            }
        }

        internal static void OnDeactivated(GameObject go)
        {
            foreach (MonoBehaviour mb in go.m_components.OfType<MonoBehaviour>().ToList())
            {
                if (mb.m_awoken && mb.m_enabled) Message(mb, "OnDisable");
                StopCoroutine(mb, null);
            }
        }

        internal static void OnEnabledChanged(Behaviour b)
        {
            var mb = b as MonoBehaviour;
            if (mb == null || !mb.m_awoken || !mb.gameObject.activeInHierarchy) return;
            Message(mb, mb.m_enabled ? "OnEnable" : "OnDisable");
        }

        static void RunStarts()
        {
            bool any = true;
            while (any)
            {
                any = false;
                foreach (MonoBehaviour mb in Sorted().ToList())
                {
                    if (mb.m_started || !mb.m_awoken || !mb || !mb.isActiveAndEnabled) continue;
                    mb.m_started = true;
                    any = true;
                    object r = Message(mb, "Start");
                    if (r is IEnumerator e) StartCoroutine(mb, e);
                }
            }
        }

        static void Broadcast(string message)
        {
            foreach (MonoBehaviour mb in Sorted().ToList())
                if (mb.m_started && mb && mb.isActiveAndEnabled) Message(mb, message);
        }

        // ---- destruction ----

        internal static void QueueDestroy(Object obj)
        {
            if (obj && !s_destroyQueue.Contains(obj)) s_destroyQueue.Add(obj);
        }
        internal static void DestroyLater(Object obj, float t) { s_destroyLater.Add(new KeyValuePair<Object, float>(obj, Time.time + t)); }

        internal static void DestroyNow(Object obj)
        {
            if (!obj) return;
            if (obj is GameObject go)
            {
                var tree = new List<GameObject>();
                Tree(go, tree);
                foreach (GameObject g in tree)
                    if (g.activeInHierarchy)
                        foreach (MonoBehaviour mb in g.m_components.OfType<MonoBehaviour>().ToList())
                            if (mb.m_awoken && mb.m_enabled) Message(mb, "OnDisable");
                foreach (GameObject g in tree)
                    foreach (MonoBehaviour mb in g.m_components.OfType<MonoBehaviour>().ToList())
                        if (mb.m_awoken) Message(mb, "OnDestroy");
                Transform p = go.transform.m_parent;
                if (p != null) p.m_children.Remove(go.transform);
                foreach (GameObject g in tree)
                {
                    foreach (Component c in g.m_components) Forget(c);
                    g.m_destroyed = true;
                    s_objects.Remove(g);
                }
                return;
            }
            if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
                return;
            }
            if (obj is Component comp)
            {
                if (comp is MonoBehaviour mb && mb.m_awoken)
                {
                    if (mb.m_enabled && mb.gameObject.activeInHierarchy) Message(mb, "OnDisable");
                    Message(mb, "OnDestroy");
                }
                comp.gameObject.m_components.Remove(comp);
                Forget(comp);
                return;
            }
            obj.m_destroyed = true;
        }

        static void Tree(GameObject go, List<GameObject> into)
        {
            into.Add(go);
            foreach (Transform c in go.transform.m_children) Tree(c.gameObject, into);
        }

        static void Forget(Component c)
        {
            c.m_destroyed = true;
            if (c is MonoBehaviour mb)
            {
                s_behaviours.Remove(mb);
                s_sorted = null;
                CancelInvoke(mb, null);
                StopCoroutine(mb, null);
            }
        }

        // ---- messages ----

        static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo[]> s_methods = new Dictionary<KeyValuePair<Type, string>, MethodInfo[]>();

        /// <summary>The methods named so on the most-derived class that declares one (private ones
        /// included; a base class's are hidden by it).</summary>
        static MethodInfo[] Methods(Type type, string name)
        {
            var key = new KeyValuePair<Type, string>(type, name);
            MethodInfo[] found;
            if (s_methods.TryGetValue(key, out found)) return found;
            found = new MethodInfo[0];
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(m => m.Name == name && m.GetParameters().Length <= 1 && !m.ContainsGenericParameters).ToArray();
                if (found.Length > 0) break;
            }
            s_methods[key] = found;
            return found;
        }

        /// <summary>Sends a lifecycle message; returns what the method returned.</summary>
        internal static object Message(MonoBehaviour mb, string name)
        {
            if (name == "OnGUI") GUILayout.Begin();
            MethodInfo m = Methods(mb.GetType(), name).FirstOrDefault(x => x.GetParameters().Length == 0);
            return m == null ? null : Call(mb, m, null);
        }

        /// <summary>Sends a message with one argument (collisions, triggers) to the scripts of an
        /// active object, disabled ones too, as Unity does; methods declared without the parameter
        /// are called without it.</summary>
        internal static void SendEvent(GameObject go, string name, object arg)
        {
            if (!go.activeInHierarchy) return;
            foreach (MonoBehaviour mb in go.m_components.OfType<MonoBehaviour>().ToList())
                if (mb && mb.m_awoken) Call(mb, name, arg, true);
        }

        static object Call(MonoBehaviour mb, MethodInfo m, object[] args)
        {
            try { return m.Invoke(mb, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
            catch (ArgumentException e) { Debug.LogError("Failed to call function " + m.Name + " of class " + mb.GetType().Name + ": " + e.Message); return null; }
        }

        internal static object Call(MonoBehaviour mb, string name, object arg, bool hasArg)
        {
            MethodInfo[] ms = Methods(mb.GetType(), name);
            MethodInfo m = ms.FirstOrDefault(x => hasArg && x.GetParameters().Length == 1 && x.GetParameters()[0].ParameterType.IsInstanceOfType(arg))
                ?? ms.FirstOrDefault(x => x.GetParameters().Length == (hasArg ? 1 : 0)) ?? ms.FirstOrDefault();
            if (m == null) return null;
            int n = m.GetParameters().Length;
            if (n == 1 && !hasArg)
            {
                Debug.LogError("Failed to call function " + name + " of class " + mb.GetType().Name +
                               "\nCalling function " + name + " with no parameters but the function requires 1.");
                return null;
            }
            return Call(mb, m, n == 1 ? new[] { arg } : null);
        }

        static bool HasMethod(MonoBehaviour mb, string name) { return Methods(mb.GetType(), name).Length > 0; }

        internal static void SendMessage(GameObject go, string name, object arg, bool hasArg, SendMessageOptions options)
        {
            bool received = false;
            if (go.activeInHierarchy)
                foreach (MonoBehaviour mb in go.m_components.OfType<MonoBehaviour>().ToList())
                {
                    if (!mb || !HasMethod(mb, name)) continue;
                    received = true;
                    Call(mb, name, arg, hasArg);
                }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + name + " has no receiver!");
        }

        // ---- Invoke ----

        internal static void AddInvoke(MonoBehaviour mb, string method, float time, float repeat)
        {
            s_invokes.Add(new Invocation { owner = mb, method = method, at = Time.time + time, repeat = repeat });
        }
        internal static void CancelInvoke(MonoBehaviour mb, string method)
        {
            s_invokes.RemoveAll(i => i.owner == (object)mb && (method == null || i.method == method));
        }
        internal static bool IsInvoking(MonoBehaviour mb, string method)
        {
            return s_invokes.Any(i => i.owner == (object)mb && i.method == method);
        }

        static void RunInvokes()
        {
            foreach (Invocation inv in s_invokes.OrderBy(i => i.at).ToList())
            {
                if (!s_invokes.Contains(inv) || Time.time < inv.at) continue;
                if (inv.repeat > 0) inv.at += inv.repeat; else s_invokes.Remove(inv);
                if (!inv.owner) continue;
                if (!HasMethod(inv.owner, inv.method))
                    Debug.LogError("Trying to Invoke method: " + inv.owner.GetType().Name + "." + inv.method + " couldn't be called.");
                else Call(inv.owner, inv.method, null, false);
            }
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine)
        {
            if (routine == null) return null;
            if (!mb.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { m_owner = mb };
            co.m_stack.Push(routine);
            s_coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutine(MonoBehaviour mb, Coroutine co)
        {
            foreach (Coroutine c in s_coroutines.Where(c => c.m_owner == (object)mb && (co == null || c == co)).ToList())
            {
                c.m_done = true;
                s_coroutines.Remove(c);
            }
        }

        static void Advance(Coroutine co)
        {
            while (!co.m_done)
            {
                if (co.m_stack.Count == 0) { co.m_done = true; s_coroutines.Remove(co); return; }
                IEnumerator top = co.m_stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    co.m_done = true; s_coroutines.Remove(co);
                    return;
                }
                if (!moved) { co.m_stack.Pop(); continue; }
                object y = top.Current;
                if (y is IEnumerator nested) { co.m_stack.Push(nested); continue; }
                co.m_wait = y;
                co.m_resumeAt = y is WaitForSeconds w ? Time.time + w.m_seconds : 0;
                co.m_frame = Time.frameCount;
                return;
            }
        }

        static bool Ready(Coroutine co)
        {
            object y = co.m_wait;
            if (y is Coroutine c) return c.m_done;
            if (y is AsyncOperation op) return op.isDone;
            if (Time.frameCount <= co.m_frame) return false;
            return !(y is WaitForSeconds) || Time.time >= co.m_resumeAt;
        }

        static void RunCoroutines()
        {
            foreach (Coroutine co in s_coroutines.ToList())
                if (!co.m_done && co.m_owner && Ready(co)) Advance(co);
        }
    }
}
