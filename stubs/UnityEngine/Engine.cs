// Stand-in for the Unity engine's player loop (Engine host API, Time, Input, Debug, Application, SceneManager, coroutines).
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> routines = new List<Coroutine>();
        static readonly List<Timer> timers = new List<Timer>();
        static readonly List<Object> doomed = new List<Object>();
        static readonly ConcurrentQueue<Action> posted = new ConcurrentQueue<Action>();
        static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        static readonly HashSet<object> keysNext = new HashSet<object>(), keysNow = new HashSet<object>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static readonly Stopwatch clock = Stopwatch.StartNew();
        static AsyncOperation pendingLoad;
        [ThreadStatic] static int fillDepth;
        internal static int frames, activeScene = -1;
        internal static event Action Resetting;
        internal static float Now => (float)clock.Elapsed.TotalSeconds;

        class Timer { public MonoBehaviour owner; public string name; public float due; public Action act; }

        public static bool QuitRequested { get; internal set; }
        public static void Post(Action a) { if (a != null) posted.Enqueue(a); }
        public static void RegisterScene(int index, Action build) => scenes[index] = build;
        public static void PressKey(KeyCode k) => Press(k);
        internal static void Press(object key) { lock (keysNext) keysNext.Add(key); }
        internal static bool Down(object key) { lock (keysNext) return keysNow.Contains(key); }
        public static List<GameObject> Roots() => objects.Where(g => !g.destroyed && g.transform.parent == null).ToList();

        public static string Redirect(string url)
        {
            string stub = Environment.GetEnvironmentVariable("STUB_SERVER");
            if (string.IsNullOrEmpty(stub) || url == null || !(url.StartsWith("http://") || url.StartsWith("https://"))) return url;
            int slash = url.IndexOf('/', url.IndexOf("//") + 2);
            return stub.TrimEnd('/') + (slash < 0 ? "/" : url.Substring(slash));
        }

        public static void Frame()
        {
            frames++;
            float now = Now;
            Time.deltaTime = now - Time.time;
            Time.time = now;
            lock (keysNext) { keysNow.Clear(); keysNow.UnionWith(keysNext); keysNext.Clear(); }
            for (int n = posted.Count; n > 0 && posted.TryDequeue(out var a); n--) Try(a);
            if (pendingLoad != null) { var op = pendingLoad; pendingLoad = null; LoadNow(op.scene); op.isDone = true; }
            for (int pass = 0; pass < 10; pass++)
            {
                var todo = behaviours.Where(b => !b.started && b.isActiveAndEnabled).ToList();
                if (todo.Count == 0) break;
                foreach (var b in todo) if (!b.started && !b.destroyed && b.isActiveAndEnabled) { b.started = true; Call(b, "Start"); }
            }
            foreach (var b in behaviours.ToArray()) if (b.started && !b.destroyed && b.isActiveAndEnabled) Call(b, "Update");
            foreach (var r in routines.ToArray()) if (!r.done && r.lastFrame != frames) r.Step();
            routines.RemoveAll(r => r.done);
            var due = timers.Where(t => t.due <= Time.time).ToList();
            timers.RemoveAll(due.Contains);
            foreach (var t in due) Try(t.act);
            while (doomed.Count > 0) { var list = doomed.ToArray(); doomed.Clear(); foreach (var o in list) DestroyNow(o); }
            lock (keysNext) keysNow.Clear();
        }

        public static void Run(float seconds)
        {
            float end = Now + seconds;
            do
            {
                float t0 = Now;
                Frame();
                if (QuitRequested) break;
                int left = (int)((0.01f - (Now - t0)) * 1000);
                if (left > 0) Thread.Sleep(left);
            } while (Now < end);
        }

        public static void Reset()
        {
            foreach (var g in Roots()) DestroyNow(g);
            objects.Clear(); behaviours.Clear(); routines.Clear(); timers.Clear(); doomed.Clear(); scenes.Clear();
            while (posted.TryDequeue(out _)) { }
            lock (keysNext) { keysNext.Clear(); keysNow.Clear(); }
            pendingLoad = null; activeScene = -1; QuitRequested = false;
            Resetting?.Invoke();
        }

        static void Try(Action a) { try { a(); } catch (Exception e) { Debug.LogException(e); } }

        // ---- components and lifecycle ----
        internal static Component Add(GameObject go, Type t)
        {
            if (typeof(Transform).IsAssignableFrom(t)) return go.transform;
            var c = (Component)Activator.CreateInstance(t, true);
            c.gameObject = go;
            go.comps.Add(c);
            if (c is MonoBehaviour m) { behaviours.Add(m); Fill(m); Refresh(m); }
            return c;
        }

        internal static bool CanAdd(Type t) => typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(Collider);

        /// <summary>
        /// Gives each still-null public or [SerializeField] field declared in the game's own
        /// classes, whose type or array element type is GameObject, Material or an addable
        /// component, a placeholder: a child named after the field (or a new Material), wrapped in
        /// a one-element array for array fields. Unity leaves such an unassigned reference null.
        /// Filling a child can add components that are filled in turn, so nesting is cut off after
        /// five levels.
        /// </summary>
        static void Fill(MonoBehaviour m)
        {
            if (fillDepth > 4) return;
            fillDepth++;
            try
            {
                for (var t = m.GetType(); t != null && t.Assembly != typeof(Engine).Assembly; t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        var et = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType;
                        if (!typeof(Object).IsAssignableFrom(et) || !(f.IsPublic || f.IsDefined(typeof(SerializeField))) || f.IsDefined(typeof(NonSerializedAttribute)) || f.IsInitOnly || f.GetValue(m) != null) continue;
                        object v = Blank(m.transform, f.Name, et);
                        if (v == null) continue;
                        if (f.FieldType.IsArray) { var a = Array.CreateInstance(et, 1); a.SetValue(v, 0); v = a; }
                        f.SetValue(m, v);
                    }
            }
            finally { fillDepth--; }
        }

        static object Blank(Transform host, string name, Type t)
        {
            if (t == typeof(Material)) return new Material { name = name };
            if (t != typeof(GameObject) && !CanAdd(t)) return null;
            var child = host.Find(name).gameObject;
            return t == typeof(GameObject) ? child : child.GetComponent(t);
        }

        internal static void Refresh(GameObject go)
        {
            foreach (var c in go.comps.ToArray()) if (c is MonoBehaviour m) Refresh(m);
            foreach (var ch in go.transform.children.ToArray()) Refresh(ch.gameObject);
        }

        internal static void Refresh(MonoBehaviour m)
        {
            if (m.destroyed) return;
            if (!m.awoken && m.gameObject.activeInHierarchy) { m.awoken = true; Call(m, "Awake"); }
            bool on = !m.destroyed && m.isActiveAndEnabled;
            if (on != m.enabledState) { m.enabledState = on; Call(m, on ? "OnEnable" : "OnDisable"); }
            if (!m.gameObject.activeInHierarchy) StopRoutines(m, null);
        }

        internal static MethodInfo Method(Type type, string name)
        {
            lock (methods)
            {
                if (methods.TryGetValue((type, name), out var mi)) return mi;
                for (var t = type; mi == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                    mi = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                return methods[(type, name)] = mi;
            }
        }

        internal static void Call(MonoBehaviour m, string name)
        {
            var mi = Method(m.GetType(), name);
            if (mi == null) return;
            try { if (mi.Invoke(m, null) is IEnumerator e) StartRoutine(m, e, name); }
            catch (Exception e) { Debug.LogException(e); }
        }

        internal static void ApplicationQuit()
        {
            if (QuitRequested) return;
            QuitRequested = true;
            foreach (var b in behaviours.ToArray()) if (b.awoken && !b.destroyed) Call(b, "OnApplicationQuit");
        }

        // ---- coroutines and timers ----
        internal static Coroutine StartRoutine(MonoBehaviour m, IEnumerator e, string name)
        {
            if (e == null) throw new NullReferenceException("routine is null");
            if (!m.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + m.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = m, name = name };
            c.stack.Push(e);
            routines.Add(c);
            c.Step();
            return c;
        }

        internal static void StopRoutines(MonoBehaviour m, string name)
        {
            foreach (var r in routines)
                if (ReferenceEquals(r.owner, m) && (name == null || r.name == name)) r.done = true;
        }

        internal static void Later(MonoBehaviour owner, string name, float delay, Action act) =>
            timers.Add(new Timer { owner = owner, name = name, due = Now + delay, act = act });

        internal static void CancelLater(MonoBehaviour owner, string name) =>
            timers.RemoveAll(t => ReferenceEquals(t.owner, owner) && (name == null || t.name == name));

        // ---- destruction and scenes ----
        internal static void DestroyLater(Object o)
        {
            if (!(o is null) && !doomed.Contains(o)) doomed.Add(o);
        }

        internal static void DestroyNow(Object o)
        {
            if (o is null || o.destroyed) return;
            if (o is GameObject g)
            {
                foreach (var c in g.comps.ToArray()) if (!(c is Transform)) Kill(c);
                foreach (var ch in g.transform.children.ToArray()) DestroyNow(ch.gameObject);
                g.transform.parent?.children.Remove(g.transform);
                g.destroyed = g.transform.destroyed = true;
                objects.Remove(g);
            }
            else if (o is Transform) Debug.LogError("Destroying the transform component is not permitted.");
            else if (o is Component c) Kill(c);
            else o.destroyed = true;
        }

        static void Kill(Component c)
        {
            if (c is MonoBehaviour m)
            {
                if (m.enabledState) { m.enabledState = false; Call(m, "OnDisable"); }
                if (m.awoken) Call(m, "OnDestroy");
                StopRoutines(m, null);
                CancelLater(m, null);
                behaviours.Remove(m);
            }
            c.destroyed = true;
            c.gameObject.comps.Remove(c);
        }

        internal static void LoadNow(int index)
        {
            if (!scenes.TryGetValue(index, out var build)) { Debug.LogError("Scene with build index " + index + " couldn't be loaded."); return; }
            foreach (var g in Roots()) if (!g.keep) DestroyNow(g);
            activeScene = index;
            Try(build);
        }

        internal static AsyncOperation LoadLater(int index)
        {
            if (!scenes.ContainsKey(index)) { Debug.LogError("Scene with build index " + index + " couldn't be loaded."); return null; }
            return pendingLoad = new AsyncOperation { scene = index };
        }
    }

    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction { internal readonly float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
    public class AsyncOperation : YieldInstruction
    {
        internal int scene;
        public bool isDone { get; internal set; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        static readonly object next = new object();
        internal MonoBehaviour owner;
        internal string name;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        internal int lastFrame;
        object wait;
        float since;

        internal void Step()
        {
            lastFrame = Engine.frames;
            while (!done)
            {
                if (owner == null) { done = true; return; }
                if (wait != null && !(wait is WaitForSeconds w ? Time.time >= since + w.seconds : wait is AsyncOperation a ? a.isDone : !(wait is Coroutine c) || c.done)) return;
                wait = null;
                var top = stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); done = true; return; }
                if (!more) { stack.Pop(); done = stack.Count == 0; continue; }
                if (top.Current is IEnumerator inner) { stack.Push(inner); continue; }
                wait = top.Current ?? next;
                since = Engine.Now;
                return;
            }
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
    }

    /// <summary>
    /// Only three keys exist here, numbered 0 to 2, where Unity's KeyCode gives Escape 27 and A 97,
    /// so casts between KeyCode and int give other numbers.
    /// </summary>
    public enum KeyCode { Escape, A, Joystick1Button0 }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) => Engine.Down(key);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message?.ToString() ?? "Null");
        public static void LogError(object message) => Console.WriteLine("ERROR: " + message);
        /// <summary>
        /// Unwraps the TargetInvocationException that reflection calls add, so the inner exception
        /// is printed; Unity logs the exception it is given.
        /// </summary>
        public static void LogException(Exception e) => LogError(e is TargetInvocationException t && t.InnerException != null ? t.InnerException : e);
    }

    public static class Application
    {
        static string dataPath;
        public static string persistentDataPath
        {
            get
            {
                // Always a folder named vrclient under the user's local application data, created
                // on first read; Unity derives this path from the platform and the project's
                // company and product names.
                if (dataPath == null) Directory.CreateDirectory(dataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.DoNotVerify), "vrclient"));
                return dataPath;
            }
        }
        /// <summary>
        /// Unlike Unity's Quit, the process keeps running: only the first call does anything,
        /// sending OnApplicationQuit at once to each awoken, undestroyed behaviour and setting
        /// QuitRequested, which makes Engine.Run stop after the current frame.
        /// </summary>
        public static void Quit() => Engine.ApplicationQuit();
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene { public int buildIndex { get; internal set; } }

    public static class SceneManager
    {
        /// <summary>
        /// The old roots not kept by DontDestroyOnLoad are destroyed and the new scene is built
        /// before this call returns; Unity completes a LoadScene only in the next frame.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex) => Engine.LoadNow(sceneBuildIndex);
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) => Engine.LoadLater(sceneBuildIndex);
        public static Scene GetActiveScene() => new Scene { buildIndex = Engine.activeScene };
    }
}
