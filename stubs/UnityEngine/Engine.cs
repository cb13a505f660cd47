// Stand-in for the Unity player's loop: frames on a simulated clock, the messages Unity sends by name
// (Awake, OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy, OnLevelWasLoaded), coroutines,
// Invoke, Destroy at the frame's end, Instantiate as a deep copy, and level loading through a loader
// that the player registers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class YieldInstruction { }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string method;
        internal object wait;
        internal float resumeAt;
        internal bool done;
    }
    public class AsyncOperation : YieldInstruction
    {
        internal string level;
        internal bool additive;
        public bool isDone { get; internal set; }
        public float progress { get { return isDone ? 1 : 0; } }
    }

    /// <summary>The player loop. Not a Unity type: the Player and the tests drive it.</summary>
    public static class Engine
    {
        internal class Invocation { public MonoBehaviour owner; public string method; public float at, rate; }

        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<float, Object>> destroys = new List<KeyValuePair<float, Object>>();
        static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
        internal static int building;

        /// <summary>Builds the named scene's objects under the current roots (set by the player).</summary>
        public static Action<string> LevelLoader;
        /// <summary>Called when Application.Quit is called.</summary>
        public static Action OnQuit;

        /// <summary>Destroys every object that a scene made or that is not kept with DontDestroyOnLoad, and what
        /// was queued: a new start of the player within this process (the game's static state stays, and so do
        /// the kept objects its scripts made).</summary>
        public static void Reset()
        {
            foreach (var r in roots.ToArray()) if (!r.keep || r.fromScene) DestroyNow(r);
            destroys.Clear(); loads.Clear();
            building = 0;
            Input.Reset();
            Application.Reset();
        }

        /// <summary>Sends a message to every active behaviour (OnApplicationPause, OnApplicationQuit).</summary>
        public static void Broadcast(string message, object value)
        {
            foreach (var c in AllComponents(false)) if (c is MonoBehaviour mb && mb.enabled && c.awoken) Send(c, message, value);
        }

        // ---- the tree ----
        public static List<GameObject> AllObjects(bool includeInactive)
        {
            var list = new List<GameObject>();
            foreach (var r in roots.ToArray()) Walk(r.transform, includeInactive, list);
            return list;
        }
        static void Walk(Transform t, bool includeInactive, List<GameObject> list)
        {
            if (t.gameObject.destroyed || (!includeInactive && !t.gameObject.activeSelf)) return;
            list.Add(t.gameObject);
            foreach (var c in t.children.ToArray()) Walk(c, includeInactive, list);
        }
        internal static List<Component> AllComponents(bool includeInactive)
        {
            var list = new List<Component>();
            foreach (var go in AllObjects(includeInactive))
                foreach (var c in go.components) if (!c.destroyed) list.Add(c);
            return list;
        }
        internal static List<T> Collect<T>(GameObject go, bool children, bool includeInactive, bool firstOnly)
        {
            var list = new List<T>();
            var objs = new List<GameObject>();
            if (children) Walk(go.transform, includeInactive, objs); else objs.Add(go);
            if (children && !includeInactive && !go.activeInHierarchy) objs.Clear();
            foreach (var o in objs)
                foreach (var c in o.components)
                    if (c is T t && !c.destroyed) { list.Add(t); if (firstOnly) return list; }
            return list;
        }
        public static string PathOf(GameObject go)
        {
            var path = go.name;
            for (var t = go.transform.parent; t != null; t = t.parent) path = t.name + "/" + path;
            return path;
        }
        /// <summary>The active object whose '/'-joined name path ends with the given path.</summary>
        public static GameObject FindByPath(string path)
        {
            foreach (var go in AllObjects(false))
                if (go.activeInHierarchy && ("/" + PathOf(go)).EndsWith("/" + path)) return go;
            return null;
        }

        // ---- messages ----
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        static MethodInfo Find(Type type, string name)
        {
            var key = type.FullName + ":" + name;
            if (methods.TryGetValue(key, out var m)) return m;
            for (var t = type; t != null && m == null; t = t.BaseType)
                foreach (var mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (mi.Name == name && mi.GetParameters().Length <= 1) { m = mi; break; }
            return methods[key] = m;
        }
        /// <summary>Calls a method by name, with the value when it takes one; null when there is none.</summary>
        internal static object Call(Component c, string name, object value)
        {
            var m = Find(c.GetType(), name);
            if (m == null) return null;
            var args = m.GetParameters().Length == 1 ? new[] { value } : null;
            try { return m.Invoke(c, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
        }
        /// <summary>Sends a Unity message: an IEnumerator result runs as a coroutine.</summary>
        internal static void Send(Component c, string name, object value)
        {
            if (c.destroyed) return;
            if (Call(c, name, value) is IEnumerator r && c is MonoBehaviour mb) StartCoroutine(mb, r, name);
        }
        internal static void AwakeComponent(Component c)
        {
            if (c.awoken || c.destroyed) return;
            c.awoken = true;
            if (!(c is MonoBehaviour mb)) return;
            Send(c, "Awake", null);
            if (mb.enabled && c.gameObject.activeInHierarchy) SetEnabled(c, true);
        }
        /// <summary>OnEnable or OnDisable, once for each change, as Unity sends them.</summary>
        internal static void SetEnabled(Component c, bool on)
        {
            if (c.enableSent == on) return;
            c.enableSent = on;
            Send(c, on ? "OnEnable" : "OnDisable", null);
        }
        /// <summary>An object became active in the hierarchy: Awake what never woke, OnEnable the rest.</summary>
        internal static void Activate(GameObject go)
        {
            if (building > 0) return;
            foreach (var o in AllUnder(go, false))
                foreach (var c in o.components.ToArray())
                {
                    if (!c.awoken) AwakeComponent(c);
                    else if (c is MonoBehaviour mb && mb.enabled && c.gameObject.activeInHierarchy) SetEnabled(c, true);
                }
        }
        internal static void SendDisable(GameObject go)
        {
            if (building > 0) return;
            foreach (var o in AllUnder(go, false))
                foreach (var c in o.components.ToArray())
                    if (c is MonoBehaviour mb && c.awoken)
                    {
                        if (mb.enabled) SetEnabled(c, false);
                        StopCoroutines(mb, x => true);
                    }
        }
        static List<GameObject> AllUnder(GameObject go, bool includeInactive)
        {
            var list = new List<GameObject>();
            Walk(go.transform, includeInactive, list);
            return list;
        }
        /// <summary>Wakes a tree built while waking was held back (a loaded scene or a copy).</summary>
        internal static void AwakeTree(GameObject go)
        {
            if (go.activeInHierarchy) Activate(go);
        }

        // ---- destroy ----
        internal static void Destroy(Object obj, float t)
        {
            if (!ReferenceEquals(obj, null)) destroys.Add(new KeyValuePair<float, Object>(Time.time + t, obj));
        }
        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed) return;
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy) SendDisable(go);
                foreach (var o in AllUnder(go, true))
                    foreach (var c in o.components.ToArray())
                        if (c.awoken && c is MonoBehaviour) Send(c, "OnDestroy", null);
                if (go.transform.parentT != null) go.transform.parentT.children.Remove(go.transform);
                else roots.Remove(go);
                foreach (var o in AllUnder(go, true)) Forget(o);
            }
            else if (obj is Component c && !(c is Transform))
            {
                if (c is MonoBehaviour mb && c.awoken)
                {
                    if (mb.enabled && c.gameObject.activeInHierarchy) SetEnabled(c, false);
                    Send(c, "OnDestroy", null);
                    StopCoroutines(mb, x => true);
                }
                c.gameObject.components.Remove(c);
                c.destroyed = true;
                invokes.RemoveAll(i => i.owner == (object)c);
            }
            else obj.destroyed = true;
        }
        static void Forget(GameObject go)
        {
            go.destroyed = true;
            foreach (var c in go.components)
            {
                c.destroyed = true;
                invokes.RemoveAll(i => i.owner == (object)c);
                coroutines.RemoveAll(x => x.owner == (object)c);
            }
        }

        // ---- instantiate ----
        internal static Object Clone(Object original)
        {
            if (original is GameObject go) return CloneTree(go, null);
            if (original is Component c) return CloneTree(c.gameObject, null).GetComponent(c.GetType());
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            return (Object)CopyFields(original, Activator.CreateInstance(original.GetType(), true), new Dictionary<object, object>());
        }
        internal static GameObject CloneTree(GameObject original, Transform parent)
        {
            var map = new Dictionary<object, object>();
            building++;
            GameObject copy;
            try
            {
                copy = Mirror(original, map);
                copy.name = original.name + "(Clone)";
                copy.keep = false;
                foreach (var pair in new List<KeyValuePair<object, object>>(map))
                    if (pair.Key is Component c && !(c is Transform)) CopyFields(c, pair.Value, map);
                    else if (pair.Key is Transform t)
                    {
                        var ct = (Transform)pair.Value;
                        ct.localPosition = t.localPosition; ct.localRotation = t.localRotation; ct.localScale = t.localScale;
                    }
                if (parent != null) copy.transform.SetParent(parent, false);
            }
            finally { building--; }
            if (building == 0) AwakeTree(copy);
            return copy;
        }
        static GameObject Mirror(GameObject src, Dictionary<object, object> map)
        {
            var dst = new GameObject(src.name) { layer = src.layer, tag = src.tag, active = src.active };
            map[src] = dst;
            map[src.transform] = dst.transform;
            foreach (var c in src.components)
                if (!(c is Transform) && !c.destroyed)
                {
                    var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                    nc.go = dst;
                    dst.components.Add(nc);
                    map[c] = nc;
                }
            foreach (var child in src.transform.children)
            {
                var d = Mirror(child.gameObject, map);
                roots.Remove(d);
                d.transform.parentT = dst.transform;
                dst.transform.children.Add(d.transform);
            }
            return dst;
        }
        /// <summary>Copies the serialized fields (public or [SerializeField]); references into the copied tree point into the copy.</summary>
        static object CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            for (var t = src.GetType(); t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute)) || f.IsDefined(typeof(System.NonSerializedAttribute))) continue;
                    if (!f.IsPublic && !f.IsDefined(typeof(SerializeField))) continue;
                    f.SetValue(dst, MapValue(f.GetValue(src), map));
                }
            return dst;
        }
        static object MapValue(object v, Dictionary<object, object> map)
        {
            if (v == null) return null;
            if (v is Object && map.TryGetValue(v, out var m)) return m;
            if (v is Array a)
            {
                var na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) na.SetValue(MapValue(a.GetValue(i), map), i);
                return na;
            }
            if (v is IList l && v.GetType().IsGenericType)
            {
                var nl = (IList)Activator.CreateInstance(v.GetType());
                foreach (var e in l) nl.Add(MapValue(e, map));
                return nl;
            }
            // a [Serializable] class of the game is serialized by value: each copy gets its own
            if (!(v is Object) && v.GetType().IsClass && v.GetType().IsDefined(typeof(SerializableAttribute), false) && !(v.GetType().Namespace ?? "").StartsWith("System"))
            {
                if (map.TryGetValue(v, out var done)) return done;
                var copy = Activator.CreateInstance(v.GetType(), true);
                map[v] = copy;
                return CopyFields(v, copy, map);
            }
            return v;
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string method)
        {
            var c = new Coroutine { owner = owner, routine = routine, method = method };
            coroutines.Add(c);
            Advance(c);
            return c;
        }
        internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> which)
        {
            foreach (var c in coroutines.ToArray())
                if (c.owner == (object)owner && which(c)) { c.done = true; coroutines.Remove(c); }
        }
        static void Advance(Coroutine c)
        {
            while (!c.done)
            {
                bool more;
                try { more = c.routine.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); more = false; }
                if (!more) { c.done = true; coroutines.Remove(c); return; }
                var y = c.routine.Current;
                if (y is IEnumerator inner) y = StartCoroutine(c.owner, inner, null);
                c.wait = y;
                if (y is WaitForSeconds w) c.resumeAt = Time.time + w.seconds;
                if (y is Coroutine sub && sub.done) continue;
                return;
            }
        }
        static bool Ready(Coroutine c, bool endOfFrame)
        {
            if (c.wait is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame) return false;
            if (c.wait is WaitForSeconds) return Time.time >= c.resumeAt;
            if (c.wait is Coroutine sub) return sub.done;
            if (c.wait is AsyncOperation op) return op.isDone;
            return true;
        }
        static void RunCoroutines(bool endOfFrame)
        {
            foreach (var c in coroutines.ToArray())
                if (!c.done && c.owner.gameObject.activeInHierarchy && Ready(c, endOfFrame)) Advance(c);
        }

        // ---- levels ----
        internal static AsyncOperation QueueLoad(string level, bool additive)
        {
            var op = new AsyncOperation { level = level, additive = additive };
            loads.Add(op);
            return op;
        }
        /// <summary>Loads a level now: a single load destroys every object not kept with DontDestroyOnLoad.</summary>
        public static void LoadNow(string level, bool additive)
        {
            if (!additive)
                foreach (var r in roots.ToArray()) if (!r.keep) DestroyNow(r);
            var before = new HashSet<GameObject>(roots);
            building++;
            try { LevelLoader(level); }
            finally { building--; }
            foreach (var r in roots.ToArray()) if (!before.Contains(r)) { r.fromScene = true; AwakeTree(r); }
            if (additive) return;
            Application.loadedLevelName = level;
            foreach (var c in AllComponents(false)) if (c is MonoBehaviour) Send(c, "OnLevelWasLoaded", Application.loadedLevel);
        }

        // ---- the frame ----
        /// <summary>Runs one frame of the game.</summary>
        public static void Step()
        {
            Time.Advance();
            var behaviours = AllComponents(false).FindAll(c => c is MonoBehaviour mb && mb.enabled && c.awoken);
            foreach (var c in behaviours)
                if (!((MonoBehaviour)c).started && !c.destroyed && c.gameObject.activeInHierarchy)
                {
                    ((MonoBehaviour)c).started = true;
                    Send(c, "Start", null);
                }
            foreach (var c in behaviours) if (IsLive(c)) Send(c, "Update", null);
            foreach (var i in invokes.ToArray())
            {
                if (Time.time < i.at || !invokes.Contains(i)) continue;
                if (i.rate > 0) i.at += i.rate; else invokes.Remove(i);
                if (!i.owner.destroyed) Send(i.owner, i.method, null);
            }
            RunCoroutines(false);
            foreach (var c in behaviours) if (IsLive(c)) Send(c, "LateUpdate", null);
            RunCoroutines(true);
            foreach (var d in destroys.ToArray())
                if (Time.time >= d.Key) { destroys.Remove(d); DestroyNow(d.Value); }
            foreach (var op in loads.ToArray())
            {
                loads.Remove(op);
                LoadNow(op.level, op.additive);
                op.isDone = true;
            }
            Input.EndFrame();
        }
        static bool IsLive(Component c) { return !c.destroyed && ((MonoBehaviour)c).enabled && c.gameObject.activeInHierarchy; }

        /// <summary>Runs frames for the given seconds of game time.</summary>
        public static void Run(float seconds)
        {
            float end = Time.time + seconds - 0.0001f;
            do Step(); while (Time.time < end);
        }
    }
}
