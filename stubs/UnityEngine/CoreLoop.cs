// Stand-in for the engine's player loop: the Engine class that the host drives, Time, coroutines and
// their yield instructions, and the messages (Awake, Start, Update, ...) found by reflection on MonoBehaviours.
//
// Engine API for the host:
//   Engine.Step()                 runs one frame: pending Start, FixedUpdate, PhysicsStep, WaitForFixedUpdate coroutines,
//                                 Update, coroutines (null / WaitForSeconds / AsyncOperation), LateUpdate, OnGUI,
//                                 WaitForEndOfFrame coroutines, pending destroys, pending scene load.
//   Engine.SceneBuilders[i]       builds scene i (Application.LoadLevel(i) ... run it at the end of the frame, after
//                                 destroying every object not marked DontDestroyOnLoad). While a builder runs, Awake
//                                 and OnEnable wait until it returns (so the builder can set inspector values first).
//   Engine.LoadScene(i)           loads scene i now (e.g. the first scene).   Engine.Build(action): the same deferral.
//   Engine.PhysicsStep            hook run once per frame after FixedUpdate.
//   Engine.Log                    where print / Debug.Log / errors go (default Console.Out). Exceptions thrown by a
//                                 message or a coroutine are logged as "Exception: ..." with the stack trace.
//   Engine.Quit                   set by Application.Quit.    Engine.AllGameObjects: live GameObjects in the scene.
//   Engine.FrameTime              real seconds per frame (0.02); Time.deltaTime = FrameTime * Time.timeScale.
//   Engine.ResourcesRoot          folder that Resources.Load reads (default: src/Resources found upward from here).
//   Engine.PersistentDataPath     Application.persistentDataPath (PlayerPrefs.txt and the saves go there).
//   Engine.FillPlaceholders(obj)  fills a component's empty asset fields with blank placeholders.
//   Engine.Reset()                clears every object and all engine state (keeps SceneBuilders, PhysicsStep, Log,
//                                 ResourcesRoot, FrameTime and Application.persistentDataPath).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public class AsyncOperation : YieldInstruction
    {
        internal bool done;
        public bool isDone => done;
        /// <summary>
        /// Progress jumps straight from 0 to 1 in this stub, unlike Unity, which reports
        /// intermediate values while the operation is loading.
        /// </summary>
        public float progress => done ? 1f : 0f;
        public bool allowSceneActivation { get; set; } = true;
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string methodName;
        internal bool done;
        internal Wait wait;
        internal int parkedFrame, parkSeq;
        internal double resumeAt;
        internal AsyncOperation op;
        internal List<Coroutine> waiters;
        internal Coroutine() { }
    }

    internal enum Wait { NextFrame, Seconds, Fixed, EndOfFrame, Nested, Async }

    public static class Time
    {
        internal static double now;
        internal static bool inFixed;
        public static float time => (float)now;
        /// <summary>
        /// Outside FixedUpdate, the frame step is fixed at FrameTime times timeScale, 0.02 seconds
        /// by default, unlike Unity, which measures the real duration of each frame; Time.now in
        /// Step advances by the same fixed amount.
        /// </summary>
        public static float deltaTime => inFixed ? fixedDeltaTime : Engine.FrameTime * timeScale;
        /// <summary>
        /// This stub returns the unsmoothed deltaTime, unlike Unity, where smoothDeltaTime is a
        /// smoothed average over recent frames.
        /// </summary>
        public static float smoothDeltaTime => deltaTime;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; internal set; }
    }

    public static class Engine
    {
        public static Dictionary<int, Action> SceneBuilders = new Dictionary<int, Action>();
        public static Action PhysicsStep;
        public static Action<string> Log = s => Console.Out.WriteLine(s);
        public static bool Quit;
        public static float FrameTime = 0.02f;
        public static string ResourcesRoot = Resources.DefaultRoot();
        public static string PersistentDataPath { get => Application.persistentDataPath; set => Application.persistentDataPath = value; }

        public static IEnumerable<GameObject> AllGameObjects => LiveObjects().ToList();
        public static void FillPlaceholders(object component) => CoreCopy.FillPlaceholders(component);

        // ---- state ----
        static List<GameObject> objects = new List<GameObject>();
        static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<(Object obj, double at)> pendingDestroys = new List<(Object, double)>();
        internal static bool prefabMode;
        static int building;
        static int pendingScene = -1;
        static AsyncOperation pendingSceneOp;

        public static void Reset()
        {
            foreach (var go in objects) { foreach (var c in go.components) c.destroyed = true; go.destroyed = true; go.activeH = false; }
            objects = new List<GameObject>();
            behaviours = new List<MonoBehaviour>();
            coroutines = new List<Coroutine>();
            pendingDestroys = new List<(Object, double)>();
            pendingScene = -1; pendingSceneOp = null; building = 0; prefabMode = false;
            Time.now = 0; Time.frameCount = 0; Time.timeScale = 1f; Time.fixedDeltaTime = 0.02f; Time.inFixed = false;
            Quit = false;
            Application.loadedLevel = 0;
            Resources.cache.Clear();
            PlayerPrefs.Forget();
        }

        internal static IEnumerable<GameObject> LiveObjects()
        {
            for (int i = 0; i < objects.Count; i++) if (!objects[i].destroyed) yield return objects[i];
        }

        internal static IEnumerable<Object> FindObjects(Type type)
        {
            if (type == null) yield break;
            foreach (var go in LiveObjects().ToList())
            {
                if (!go.activeH) continue;
                if (type.IsInstanceOfType(go)) { yield return go; continue; }
                foreach (var c in go.components.ToArray())
                    if (type.IsInstanceOfType(c) && !c.destroyed) yield return c;
            }
        }

        // ---- registration and activation ----
        internal static void Register(GameObject go, bool refresh)
        {
            go.inScene = true;
            objects.Add(go);
            foreach (var c in go.components) if (c is MonoBehaviour mb) behaviours.Add(mb);
            if (refresh) Refresh(go);
        }

        internal static Component NewComponent(GameObject go, Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = go;
            go.components.Add(c);
            if (go.inScene && c is MonoBehaviour mb) behaviours.Add(mb);
            return c;
        }

        // Recomputes the cached active state of go and its children; calls Awake/OnEnable or OnDisable on changes.
        internal static void Refresh(GameObject go)
        {
            var p = go.tf.parentTf;
            bool now = go.inScene && !go.destroyed && go.activeSelfFlag && (p == null || p.gameObject.activeH);
            if (now == go.activeH) return;
            go.activeH = now;
            foreach (var c in go.components.ToArray())
            {
                if (!(c is MonoBehaviour mb) || mb.destroyed) continue;
                if (now) Activate(mb);
                else { Deactivate(mb); StopCoroutines(mb, x => true); }
                if (go.activeH != now) return;   // changed again by a message
            }
            foreach (var child in go.tf.children.ToArray()) Refresh(child.gameObject);
        }

        internal static void Activate(MonoBehaviour mb)
        {
            if (building > 0) return;   // done when the builder returns
            var m = CoreMessages.Of(mb.GetType());
            if (!mb.awakened)
            {
                mb.awakened = true;
                Call(mb, m.Awake);
                if (mb.destroyed || !mb.go.activeH) return;
            }
            if (mb.enabledFlag && !mb.onEnableCalled)
            {
                mb.onEnableCalled = true;
                Call(mb, m.OnEnable);
            }
        }

        internal static void Deactivate(MonoBehaviour mb)
        {
            if (!mb.onEnableCalled) return;
            mb.onEnableCalled = false;
            Call(mb, CoreMessages.Of(mb.GetType()).OnDisable);
        }

        public static void Build(Action build)
        {
            building++;
            try { build(); }
            catch (Exception e) { LogException(e); }
            finally { building--; }
            if (building > 0) return;
            foreach (var go in LiveObjects().ToList())
            {
                if (!go.activeH) continue;
                foreach (var c in go.components.ToArray())
                    if (c is MonoBehaviour mb && !mb.destroyed && go.activeH) Activate(mb);
            }
        }

        // ---- destroying ----
        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed) return;
            // Destroying a Transform here destroys its whole GameObject and subtree, unlike Unity,
            // which refuses to destroy a Transform component and only logs an error.
            if (obj is GameObject go) DestroyGameObject(go);
            else if (obj is Transform t) DestroyGameObject(t.gameObject);
            else if (obj is Component c)
            {
                if (c is MonoBehaviour mb)
                {
                    if (mb.go != null && mb.go.activeH) Deactivate(mb);
                    if (mb.awakened) Call(mb, CoreMessages.Of(mb.GetType()).OnDestroy);
                    StopCoroutines(mb, x => true);
                }
                c.go?.components.Remove(c);
                c.destroyed = true;
            }
            else obj.destroyed = true;
        }

        static void DestroyGameObject(GameObject go)
        {
            if (go == null || go.destroyed) return;
            var all = new List<GameObject>();
            Collect(go, all);
            foreach (var g in all)
                if (g.activeH)
                {
                    g.activeH = false;
                    foreach (var c in g.components.ToArray()) if (c is MonoBehaviour mb) Deactivate(mb);
                }
            foreach (var g in all)
                foreach (var c in g.components.ToArray())
                    if (c is MonoBehaviour mb)
                    {
                        if (mb.awakened && !mb.destroyed) Call(mb, CoreMessages.Of(mb.GetType()).OnDestroy);
                        StopCoroutines(mb, x => true);
                    }
            go.tf.parentTf?.children.Remove(go.tf);
            go.tf.parentTf = null;
            foreach (var g in all)
            {
                foreach (var c in g.components) c.destroyed = true;
                g.destroyed = true;
            }
        }

        static void Collect(GameObject go, List<GameObject> all)
        {
            all.Add(go);
            foreach (var c in go.tf.children) Collect(c.gameObject, all);
        }

        // ---- scenes ----
        internal static void RequestLoad(int index, AsyncOperation op)
        {
            pendingScene = index;
            pendingSceneOp = op;
        }

        public static void LoadScene(int index)
        {
            if (!SceneBuilders.TryGetValue(index, out var builder))
            {
                Log("Error: Scene " + index + " couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            foreach (var go in LiveObjects().ToList())
                if (go.tf.parentTf == null && !go.dontDestroy) DestroyGameObject(go);
            Application.loadedLevel = index;
            Build(builder);
        }

        // ---- the frame ----
        public static void Step()
        {
            if (Time.frameCount > 0) Time.now += FrameTime * Time.timeScale;
            Time.frameCount++;

            RunStarts();

            // FixedUpdate, the physics hook and WaitForFixedUpdate coroutines run exactly once per
            // frame whenever timeScale is positive. This differs from Unity, which runs the fixed
            // step zero or more times per frame depending on how much time has built up against
            // fixedDeltaTime.
            if (Time.timeScale > 0)
            {
                Time.inFixed = true;
                try
                {
                    RunMessage(m => m.FixedUpdate);
                    try { PhysicsStep?.Invoke(); } catch (Exception e) { LogException(e); }
                    RunCoroutines(Wait.Fixed);
                }
                finally { Time.inFixed = false; }
            }

            RunMessage(m => m.Update);
            RunCoroutines(Wait.NextFrame);
            RunMessage(m => m.LateUpdate);
            RunMessage(m => m.OnGUI);
            RunCoroutines(Wait.EndOfFrame);

            for (int pass = 0; pass < 10; pass++)
            {
                var due = pendingDestroys.Where(d => d.at <= Time.now + 1e-5).ToList();
                if (due.Count == 0) break;
                pendingDestroys.RemoveAll(d => d.at <= Time.now + 1e-5);
                foreach (var d in due) DestroyNow(d.obj);
            }

            if (pendingScene >= 0)
            {
                int index = pendingScene; var op = pendingSceneOp;
                pendingScene = -1; pendingSceneOp = null;
                LoadScene(index);
                if (op != null) op.done = true;
            }

            objects.RemoveAll(g => g.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
            coroutines.RemoveAll(c => c.done);
        }

        static void RunStarts()
        {
            for (int pass = 0; pass < 10; pass++)
            {
                bool any = false;
                foreach (var mb in behaviours.ToArray())
                {
                    if (mb.started || mb.destroyed || !mb.enabledFlag || !mb.awakened || !mb.go.activeH) continue;
                    mb.started = true; any = true;
                    Call(mb, CoreMessages.Of(mb.GetType()).Start);
                }
                if (!any) break;
            }
        }

        static void RunMessage(Func<CoreMessages, MethodInfo> which)
        {
            foreach (var mb in behaviours.ToArray())
            {
                if (mb.destroyed || !mb.started || !mb.enabledFlag || !mb.go.activeH) continue;
                var mi = which(CoreMessages.Of(mb.GetType()));
                if (mi != null) Call(mb, mi);
            }
        }

        // Calls a message; an IEnumerator result runs as a coroutine. Exceptions are logged and the frame goes on.
        internal static void Call(MonoBehaviour mb, MethodInfo mi, object[] args = null)
        {
            if (mi == null) return;
            object result;
            try { result = mi.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, args, null); }
            catch (Exception e) { LogException(e); return; }
            if (result is IEnumerator routine) StartCoroutine(mb, routine, mi.Name);
        }

        // a type by full name or name in all loaded assemblies (components preferred), for GetComponent("Name")
        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
        static int typesSeenAssemblies;
        public static Type FindType(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            var asms = AppDomain.CurrentDomain.GetAssemblies();
            if (asms.Length != typesSeenAssemblies) { types.Clear(); typesSeenAssemblies = asms.Length; }
            if (types.TryGetValue(name, out var found)) return found;
            Type byName = null, component = null;
            foreach (var a in asms)
            {
                Type[] ts;
                try { ts = a.GetTypes(); }
                catch (ReflectionTypeLoadException ex) { ts = ex.Types.Where(x => x != null).ToArray(); }
                foreach (var x in ts)
                {
                    if (x.FullName == name) return types[name] = x;
                    if (x.Name != name) continue;
                    if (typeof(Component).IsAssignableFrom(x)) component ??= x;
                    else byName ??= x;
                }
            }
            return types[name] = component ?? byName;
        }

        internal static void LogException(Exception e) => Log("Exception: " + e);

        // Delivers a message to every MonoBehaviour on go (disabled ones too, not on inactive objects).
        internal static bool Deliver(GameObject go, string name, object value)
        {
            if (go == null || go.destroyed || !go.activeH) return false;
            bool got = false;
            foreach (var c in go.components.ToArray())
            {
                if (!(c is MonoBehaviour mb) || mb.destroyed) continue;
                var mi = CoreMessages.FindForCall(mb.GetType(), name, value);
                if (mi == null) continue;
                got = true;
                var ps = mi.GetParameters();
                object[] args = null;
                if (ps.Length == 1)
                {
                    if (!CoreMessages.TryConvert(value, ps[0].ParameterType, out var arg))
                    {
                        Log("Error: Failed to call function " + name + " of class " + mb.GetType().Name + ": the argument does not fit.");
                        continue;
                    }
                    args = new[] { arg };
                }
                Call(mb, mi, args);
            }
            return got;
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) { Log("Error: StartCoroutine got a null routine."); return null; }
            if (owner == null || owner.go == null || !owner.go.activeH)
            {
                Log("Error: Coroutine couldn't be started because the the game object '" + (owner?.go?.name ?? "") + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner, routine = routine, methodName = methodName };
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> match)
        {
            foreach (var c in coroutines)
                if (!c.done && c.owner == (object)owner && match(c)) c.done = true;
        }

        static void Advance(Coroutine c)
        {
            if (c.done) return;
            if (c.owner.destroyed || c.owner.go == null || !c.owner.go.activeH) { c.done = true; return; }
            object y;
            try
            {
                if (!c.routine.MoveNext()) { Finish(c); return; }
                y = c.routine.Current;
            }
            catch (Exception e) { LogException(e); Finish(c); return; }
            if (c.done) return;   // stopped from inside
            Park(c, y);
        }

        static void Finish(Coroutine c)
        {
            c.done = true;
            if (c.waiters == null) return;
            var ws = c.waiters; c.waiters = null;
            foreach (var w in ws) if (!w.done && w.wait == Wait.Nested) Advance(w);
        }

        static void Park(Coroutine c, object y)
        {
            c.parkSeq++;
            c.parkedFrame = Time.frameCount;
            switch (y)
            {
                case WaitForSeconds s: c.wait = Wait.Seconds; c.resumeAt = Time.now + s.seconds; break;
                case WaitForFixedUpdate _: c.wait = Wait.Fixed; break;
                case WaitForEndOfFrame _: c.wait = Wait.EndOfFrame; break;
                case Coroutine n when !n.done: c.wait = Wait.Nested; (n.waiters ??= new List<Coroutine>()).Add(c); break;
                case AsyncOperation op: c.wait = Wait.Async; c.op = op; break;
                case IEnumerator e:
                    var nested = new Coroutine { owner = c.owner, routine = e };
                    coroutines.Add(nested);
                    c.wait = Wait.Nested;
                    nested.waiters = new List<Coroutine> { c };
                    Advance(nested);
                    break;
                default: c.wait = Wait.NextFrame; break;
            }
        }

        static void RunCoroutines(Wait phase)
        {
            var ready = new List<(Coroutine c, int seq)>();
            foreach (var c in coroutines)
            {
                if (c.done) continue;
                bool go;
                switch (c.wait)
                {
                    case Wait.Fixed: go = phase == Wait.Fixed; break;
                    case Wait.EndOfFrame: go = phase == Wait.EndOfFrame; break;
                    case Wait.NextFrame: go = phase == Wait.NextFrame && c.parkedFrame < Time.frameCount; break;
                    case Wait.Seconds: go = phase == Wait.NextFrame && c.parkedFrame < Time.frameCount && Time.now >= c.resumeAt - 1e-5; break;
                    case Wait.Async: go = phase == Wait.NextFrame && c.parkedFrame < Time.frameCount && c.op.isDone; break;
                    default: go = false; break;
                }
                if (go) ready.Add((c, c.parkSeq));
            }
            foreach (var (c, seq) in ready)
                if (!c.done && c.parkSeq == seq) Advance(c);
        }
    }

    // The messages of a MonoBehaviour type, found by reflection (private ones too, declared in base classes too).
    internal sealed class CoreMessages
    {
        public MethodInfo Awake, Start, OnEnable, OnDisable, OnDestroy, Update, FixedUpdate, LateUpdate, OnGUI;
        static readonly Dictionary<Type, CoreMessages> cache = new Dictionary<Type, CoreMessages>();
        static readonly Dictionary<(Type, string), MethodInfo[]> byName = new Dictionary<(Type, string), MethodInfo[]>();
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        public static CoreMessages Of(Type t)
        {
            if (cache.TryGetValue(t, out var m)) return m;
            m = new CoreMessages
            {
                Awake = NoArgs(t, "Awake"), Start = NoArgs(t, "Start"), OnEnable = NoArgs(t, "OnEnable"),
                OnDisable = NoArgs(t, "OnDisable"), OnDestroy = NoArgs(t, "OnDestroy"), Update = NoArgs(t, "Update"),
                FixedUpdate = NoArgs(t, "FixedUpdate"), LateUpdate = NoArgs(t, "LateUpdate"), OnGUI = NoArgs(t, "OnGUI"),
            };
            cache[t] = m;
            return m;
        }

        static MethodInfo NoArgs(Type t, string name) => Methods(t, name).FirstOrDefault(mi => mi.GetParameters().Length == 0);

        // methods of that name, the most derived first, up to (not into) the engine's own classes
        static MethodInfo[] Methods(Type t, string name)
        {
            if (byName.TryGetValue((t, name), out var found)) return found;
            var list = new List<MethodInfo>();
            for (var b = t; b != null && b != typeof(MonoBehaviour) && b != typeof(object); b = b.BaseType)
                foreach (var mi in b.GetMethods(Flags))
                    if (mi.Name == name && !mi.IsGenericMethodDefinition && !list.Any(x => x.GetBaseDefinition() == mi.GetBaseDefinition()))
                        list.Add(mi);
            return byName[(t, name)] = list.ToArray();
        }

        // the method that SendMessage / StartCoroutine(name, value) calls: one fitting parameter, or none
        public static MethodInfo FindForCall(Type t, string name, object value)
        {
            var ms = Methods(t, name);
            if (value != null)
                foreach (var mi in ms)
                {
                    var ps = mi.GetParameters();
                    if (ps.Length == 1 && TryConvert(value, ps[0].ParameterType, out _)) return mi;
                }
            foreach (var mi in ms) if (mi.GetParameters().Length == 0) return mi;
            foreach (var mi in ms) if (mi.GetParameters().Length == 1) return mi;
            return null;
        }

        public static bool TryConvert(object value, Type to, out object result)
        {
            result = value;
            if (value == null) { if (to.IsValueType) result = Activator.CreateInstance(to); return true; }
            if (to.IsInstanceOfType(value)) return true;
            if (value is IConvertible && (to.IsPrimitive || to.IsEnum))
            {
                try { result = to.IsEnum ? Enum.ToObject(to, value) : Convert.ChangeType(value, to); return true; }
                catch { }
            }
            return false;
        }
    }
}
