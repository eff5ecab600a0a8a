// Stand-in for Unity's player loop (stand-in API for the host and the tests): runs frames, sends the
// lifecycle messages, destroys objects and holds the registries that Clear() resets.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Player
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Behaviour> behaviours = new List<Behaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<Object> pending = new List<Object>();
        internal static readonly List<KeyValuePair<Object, double>> delayed = new List<KeyValuePair<Object, double>>();

        internal class Invocation { public MonoBehaviour owner; public string method; public double due; public float rate; public bool cancelled; }

        // stand-in API: raised by Clear() so other stand-ins can reset their statics.
        public static event Action Cleared;

        // stand-in API: every live scene GameObject (assets and prefabs excluded), active or not.
        public static IEnumerable<GameObject> Objects { get { return objects.Where(g => !g.destroyed && !g.InAsset).ToArray(); } }

        // stand-in API: marks a hierarchy built in code as an asset (a prefab): it gets no messages,
        // is not in the scene and survives scene loads; Instantiate makes live copies of it.
        public static GameObject Prefab(GameObject root, bool active = true)
        {
            if (root.Live) Deactivate(root);
            root.asset = true;
            root.activeSelfFlag = active;
            return root;
        }

        // stand-in API: one frame of `unscaledDeltaTime` seconds.
        public static void Frame(float unscaledDeltaTime)
        {
            // Only Start, Update, LateUpdate and OnGUI are sent per frame; FixedUpdate is never
            // sent here, unlike Unity, which calls it on its fixed timestep.
            Time.Advance(unscaledDeltaTime);
            objects.RemoveAll(g => g.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
            var snap = behaviours.ToArray();
            foreach (var b in snap)
                if (!b.started && Runs(b))
                {
                    b.started = true;
                    var r = Send(b, "Start");
                    if (r is System.Collections.IEnumerator e && b is MonoBehaviour mb) mb.StartCoroutine(e);
                }
            foreach (var b in snap) if (b.started && Runs(b)) Send(b, "Update");
            foreach (var c in coroutines.ToArray()) if (!c.done && c.Ready()) c.Step();
            foreach (var i in invokes.ToArray())
            {
                if (i.cancelled || Time.t < i.due) continue;
                if (i.owner == null) { i.cancelled = true; continue; }
                if (i.rate > 0f) i.due += i.rate; else i.cancelled = true;
                var m = Messages.Find(i.owner.GetType(), i.method, 0);
                if (m == null) Debug.LogError("InvokeRepeating: " + i.owner.GetType().Name + " has no method " + i.method + " without parameters");
                else Messages.Call(i.owner, m, null);
            }
            invokes.RemoveAll(i => i.cancelled);
            foreach (var b in snap) if (b.started && Runs(b)) Send(b, "LateUpdate");
            // OnGUI is sent once a frame here, unlike Unity, which calls it at least twice a frame
            // (a Layout event and a Repaint event), plus once for each input event.
            foreach (var b in snap) if (b.started && Runs(b)) Send(b, "OnGUI");
            foreach (var d in delayed.Where(d => Time.t >= d.Value).ToArray()) { delayed.Remove(d); pending.Add(d.Key); }
            FlushDestroys();
            SceneManager.Advance();
            Input.EndFrame();
        }

        // stand-in API: destroys every object (assets too) and resets the engine's statics.
        public static void Clear()
        {
            FlushDestroys();
            foreach (var g in objects.ToArray()) if (g.transform.parentT == null) DestroyNow(g);
            objects.Clear();
            behaviours.Clear();
            coroutines.Clear();
            invokes.Clear();
            pending.Clear();
            delayed.Clear();
            Time.Reset();
            Input.Reset();
            PlayerPrefs.cache = null;
            Resources.registry.Clear();
            SceneManager.Reset();
            Application.OpenedURL = null;
            Screen.sleepTimeout = SleepTimeout.SystemSetting;
            Cleared?.Invoke();
        }

        static bool Runs(Behaviour b) { return !b.destroyed && b.enabledFlag && b.gameObject.Live; }

        static object Send(Component c, string message)
        {
            var m = Messages.Find(c.GetType(), message, 0);
            return m == null ? null : Messages.Call(c, m, null);
        }

        internal static void FlushDestroys()
        {
            while (pending.Count > 0)
            {
                var a = pending.ToArray();
                pending.Clear();
                foreach (var o in a) DestroyNow(o);
            }
        }

        // A GameObject's liveness may have changed (SetActive, a new parent): run Awake/OnEnable or OnDisable.
        internal static void LiveChanged(GameObject g, bool was)
        {
            bool now = g.Live;
            if (!was && now) Activate(g);
            else if (was && !now) Deactivate(g);
        }

        internal static void Activate(GameObject g)
        {
            foreach (var c in g.comps.ToArray())
            {
                if (!g.Live) return;
                Activate(c);
            }
            foreach (var t in g.transform.children.ToArray())
                if (t.gameObject.activeSelfFlag && g.Live) Activate(t.gameObject);
        }

        // Awake once, then OnEnable if enabled (or OnDisable once disabled).
        internal static void Activate(Component c)
        {
            if (!(c is Behaviour b) || b.destroyed) return;
            if (!b.awoken) { b.awoken = true; Send(b, "Awake"); }
            if (!b.gameObject.Live || b.destroyed) return;
            if (b.enabledFlag && !b.onEnabled) { b.onEnabled = true; Send(b, "OnEnable"); }
            else if (!b.enabledFlag && b.onEnabled) { b.onEnabled = false; Send(b, "OnDisable"); }
        }

        internal static void Deactivate(GameObject g)
        {
            foreach (var c in g.comps.ToArray())
                if (c is Behaviour b)
                {
                    if (b.onEnabled) { b.onEnabled = false; Send(b, "OnDisable"); }
                    if (b is MonoBehaviour mb) mb.StopAllCoroutines();
                }
            foreach (var t in g.transform.children.ToArray())
                if (t.gameObject.activeSelfFlag) Deactivate(t.gameObject);
        }

        internal static void DestroyNow(Object o)
        {
            if (o == null) return;
            if (o is GameObject g)
            {
                if (g.Live) Deactivate(g);
                DestroyTree(g);
                g.transform.parentT?.children.Remove(g.transform);
                g.transform.parentT = null;
            }
            else if (o is Transform) Debug.LogError("Destroy on the Transform of " + o.name + ": a Transform goes only with its GameObject");
            else if (o is Component c)
            {
                if (c is Behaviour b && b.onEnabled) { b.onEnabled = false; Send(b, "OnDisable"); }
                if (c is Behaviour a && a.awoken) Send(a, "OnDestroy");
                if (c is MonoBehaviour mb) mb.StopAllCoroutines();
                c.gameObject.comps.Remove(c);
                c.destroyed = true;
            }
            else o.destroyed = true;
        }

        static void DestroyTree(GameObject g)
        {
            foreach (var c in g.comps.ToArray())
            {
                if (c is Behaviour b && b.awoken) Send(b, "OnDestroy");
                if (c is MonoBehaviour mb) mb.StopAllCoroutines();
            }
            foreach (var t in g.transform.children.ToArray()) DestroyTree(t.gameObject);
            foreach (var c in g.comps) c.destroyed = true;
            g.destroyed = true;
        }
    }

    // Finds messages by name on the most derived declaration, any access level; cached per type.
    internal static class Messages
    {
        static readonly Dictionary<(Type, string, int), MethodInfo> cache = new Dictionary<(Type, string, int), MethodInfo>();

        internal static MethodInfo Find(Type type, string name, int parameters)
        {
            var key = (type, name, parameters);
            if (cache.TryGetValue(key, out var m)) return m;
            for (var t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == parameters && !x.IsGenericMethodDefinition);
            return cache[key] = m;
        }

        // Calls it; an exception is logged, as Unity does, and the caller goes on.
        internal static object Call(object target, MethodInfo m, object[] args)
        {
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            catch (ArgumentException e) { Debug.LogException(e); }
            return null;
        }
    }
}
