// Stand-in for the Unity player loop (not Unity itself). Engine is the stand-in's own entry point:
// the host (the example or a test) starts it, steps frames with a fixed time step and quits it.
// A frame runs Start, Update, invokes, coroutines and LateUpdate, then the deferred destroys.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Time advances only when the host calls Step, by exactly FrameSeconds each frame, and the
    /// loop has no FixedUpdate, physics or rendering phase, unlike Unity's player loop, which
    /// follows real time.
    /// </summary>
    public static class Engine
    {
        internal const int DontDestroyScene = -1;
        public static float FrameSeconds = 1f / 30f;
        public static event Action FrameStarted;
        public static event Action<int> SceneLoaded;
        public static readonly List<string> Errors = new List<string>();

        internal static int ActiveSceneIndex;
        internal static bool BuildingAsset;
        internal static readonly List<Coroutine> Coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> Invokes = new List<Invocation>();
        static readonly List<GameObject> _objects = new List<GameObject>();
        static readonly List<Object> _pendingDestroy = new List<Object>();
        static readonly List<KeyValuePair<int, AsyncOperation>> _pendingLoads = new List<KeyValuePair<int, AsyncOperation>>();
        static readonly Dictionary<string, MethodInfo> _methods = new Dictionary<string, MethodInfo>();
        static bool _inFrame, _initialized;

        internal class Invocation
        {
            public readonly MonoBehaviour Owner;
            public readonly string Method;
            public float Time;
            public readonly float Rate;
            public Invocation(MonoBehaviour owner, string method, float time, float rate) { Owner = owner; Method = method; Time = time; Rate = rate; }
        }

        internal static void Register(GameObject go) { _objects.Add(go); }
        internal static IEnumerable<GameObject> Live() { return _objects.Where(o => !o._destroyed).ToList(); }

        // Runs the [RuntimeInitializeOnLoadMethod] methods once per process.
        public static void Start()
        {
            if (_initialized) return;
            _initialized = true;
            string engine = typeof(Engine).Assembly.GetName().Name;
            foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies().Where(a => a.GetReferencedAssemblies().Any(r => r.Name == engine)))
            {
                Type[] types;
                try { types = asm.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
                foreach (Type t in types)
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (m.GetCustomAttribute<RuntimeInitializeOnLoadMethodAttribute>() != null) m.Invoke(null, null);
            }
        }

        public static void Step()
        {
            _inFrame = true;
            Time.frameCount++;
            Time.time += FrameSeconds;
            Time.deltaTime = FrameSeconds;
            Input.BeginFrame();
            if (FrameStarted != null) FrameStarted();
            CompleteSceneLoads();
            foreach (Behaviour b in Behaviours().Where(b => !b._started && b.isActiveAndEnabled))
            {
                b._started = true;
                Call(b, "Start");
            }
            foreach (Behaviour b in Behaviours().Where(b => b._started && b.isActiveAndEnabled)) Call(b, "Update");
            RunInvokes();
            foreach (Coroutine co in Coroutines.ToList()) Advance(co);
            Coroutines.RemoveAll(c => c._done);
            foreach (Behaviour b in Behaviours().Where(b => b._started && b.isActiveAndEnabled)) Call(b, "LateUpdate");
            _inFrame = false;
            foreach (Object o in _pendingDestroy.ToList()) DestroyNow(o);
            _pendingDestroy.Clear();
            Input.EndFrame();
        }

        public static void Run(int frames) { for (int i = 0; i < frames; i++) Step(); }
        public static void RunSeconds(float seconds) { Run((int)Math.Ceiling(seconds / FrameSeconds)); }
        public static bool RunUntil(Func<bool> condition, int maxFrames = 1000)
        {
            for (int i = 0; i < maxFrames; i++)
            {
                if (condition()) return true;
                Step();
            }
            return condition();
        }

        // Application quit: OnApplicationQuit on every live behaviour, then every object is destroyed.
        public static void Quit()
        {
            foreach (Behaviour b in Behaviours().Where(b => b.gameObject.activeInHierarchy)) Call(b, "OnApplicationQuit");
            DestroyAll();
        }

        // A clean world for the next run: no objects, time and frame count back at 0, scene 0 active.
        public static void Reset()
        {
            // Objects made while others are destroyed are destroyed in the next round.
            for (int round = 0; round < 10 && _objects.Any(o => !o._destroyed); round++) DestroyAll();
            _objects.Clear();
            Coroutines.Clear();
            Invokes.Clear();
            _pendingLoads.Clear();
            Errors.Clear();
            Time.time = 0;
            Time.frameCount = 0;
            ActiveSceneIndex = 0;
            FrameStarted = null;
            SceneLoaded = null;
            Input.EndFrame();
        }

        static void DestroyAll()
        {
            foreach (GameObject go in Live().Where(g => g.transform.parent == null)) DestroyNow(go);
            _pendingDestroy.Clear();
        }

        static IEnumerable<Behaviour> Behaviours()
        {
            return Live().SelectMany(g => g._components.OfType<Behaviour>()).ToList();
        }

        internal static MethodInfo Find(Type type, string name, int argCount)
        {
            string key = type.FullName + ":" + name + ":" + argCount;
            MethodInfo found;
            if (_methods.TryGetValue(key, out found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == argCount);
                if (found != null) break;
            }
            _methods[key] = found;
            return found;
        }

        internal static void Call(Component c, string name, params object[] args)
        {
            MethodInfo m = Find(c.GetType(), name, args.Length);
            if (m == null || c._destroyed) return;
            try { m.Invoke(c, args); }
            catch (TargetInvocationException e) { LogException(e.InnerException); }
        }

        internal static void LogException(Exception e)
        {
            Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
        }

        internal static bool Send(GameObject go, string method, object value)
        {
            bool received = false;
            foreach (MonoBehaviour mb in go._components.OfType<MonoBehaviour>().ToList())
            {
                MethodInfo m = Find(mb.GetType(), method, 1);
                if (m != null && (value == null || m.GetParameters()[0].ParameterType.IsInstanceOfType(value)))
                {
                    received = true;
                    try { m.Invoke(mb, new[] { value }); } catch (TargetInvocationException e) { LogException(e.InnerException); }
                    continue;
                }
                m = Find(mb.GetType(), method, 0);
                if (m != null)
                {
                    received = true;
                    try { m.Invoke(mb, null); } catch (TargetInvocationException e) { LogException(e.InnerException); }
                }
            }
            return received;
        }

        // Awake, then OnEnable if the component is still enabled on an active object.
        internal static void Activate(Component c)
        {
            var b = c as Behaviour;
            if (b == null) return;
            if (!b._awoken)
            {
                b._awoken = true;
                Call(b, "Awake");
            }
            if (b._enabled && b.gameObject.activeInHierarchy) Enable(b);
        }

        internal static void Enable(Behaviour b)
        {
            if (b._onEnabled) return;
            b._onEnabled = true;
            Call(b, "OnEnable");
        }

        internal static void Disable(Behaviour b)
        {
            if (!b._onEnabled) return;
            b._onEnabled = false;
            Call(b, "OnDisable");
        }

        internal static void Propagate(GameObject go, bool active)
        {
            if (active && !go.activeInHierarchy) return;
            foreach (Component c in go._components.ToList())
            {
                if (c._destroyed) continue;
                if (active)
                {
                    if (go.activeInHierarchy) Activate(c);
                }
                else if (c is Behaviour)
                {
                    Disable((Behaviour)c);
                    StopCoroutines((Behaviour)c);
                }
            }
            foreach (Transform child in go.transform._children.ToList())
                if (child.gameObject._activeSelf) Propagate(child.gameObject, active);
        }

        static void StopCoroutines(Behaviour b)
        {
            foreach (Coroutine co in Coroutines.Where(c => c._owner == b)) co._done = true;
        }

        internal static void Destroy(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj._destroyed) return;
            // Outside Step, as when the host calls it between frames, the object goes at once;
            // Unity always waits until the end of the current frame's update loop.
            if (_inFrame) { if (!_pendingDestroy.Contains(obj)) _pendingDestroy.Add(obj); }
            else DestroyNow(obj);
        }

        static void DestroyNow(Object obj)
        {
            if (obj._destroyed) return;
            var go = obj as GameObject;
            if (go != null)
            {
                foreach (Transform child in go.transform._children.ToList()) DestroyNow(child.gameObject);
                foreach (Component c in go._components.ToList()) DestroyComponent(c);
                if (go.transform.parent != null) go.transform.parent._children.Remove(go.transform);
                go._destroyed = true;
                _objects.Remove(go);
                return;
            }
            var comp = obj as Component;
            if (comp != null)
            {
                DestroyComponent(comp);
                comp.gameObject._components.Remove(comp);
                return;
            }
            obj._destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            var b = c as Behaviour;
            if (b != null)
            {
                Disable(b);
                StopCoroutines(b);
                Invokes.RemoveAll(i => i.Owner == b);
                if (b._awoken) Call(b, "OnDestroy");
            }
            c._destroyed = true;
        }

        static void RunInvokes()
        {
            foreach (Invocation inv in Invokes.ToList())
            {
                if (inv.Owner._destroyed) { Invokes.Remove(inv); continue; }
                if (Time.time + 1e-4f < inv.Time || !inv.Owner.gameObject.activeInHierarchy) continue;
                if (inv.Rate >= 0) inv.Time += Math.Max(inv.Rate, FrameSeconds);
                else Invokes.Remove(inv);
                Call(inv.Owner, inv.Method);
            }
        }

        // Runs a coroutine until its next wait; nested enumerators run in place.
        internal static void Advance(Coroutine co)
        {
            while (!co._done)
            {
                if (!co._owner || !co._owner.gameObject.activeInHierarchy) { co._done = true; return; }
                if (!Ready(co)) return;
                co._wait = null;
                IEnumerator top = co._stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { LogException(e); co._done = true; return; }
                if (!more)
                {
                    co._stack.Pop();
                    if (co._stack.Count == 0) co._done = true;
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator) { co._stack.Push((IEnumerator)current); continue; }
                co._wait = current ?? co;
                co._resumeFrame = Time.frameCount + 1;
                if (current is WaitForSeconds) co._resumeTime = Time.time + ((WaitForSeconds)current).seconds;
                return;
            }
        }

        static bool Ready(Coroutine co)
        {
            object w = co._wait;
            if (w == null) return true;
            if (w is WaitForSeconds) return Time.time + 1e-4f >= co._resumeTime;
            if (w is AsyncOperation) return ((AsyncOperation)w).isDone;
            if (w is WWW) return ((WWW)w).isDone;
            if (w is Coroutine && w != co) return ((Coroutine)w)._done;
            return Time.frameCount >= co._resumeFrame;
        }

        internal static AsyncOperation LoadScene(int index)
        {
            var op = new AsyncOperation();
            _pendingLoads.Add(new KeyValuePair<int, AsyncOperation>(index, op));
            return op;
        }

        // The current scene's objects go, except DontDestroyOnLoad ones; then the index is active.
        static void CompleteSceneLoads()
        {
            // A load finishes at the start of the next Step and builds no objects from scene data:
            // only the index changes and progress jumps to 1, whereas Unity loads the scene's
            // contents over frames.
            foreach (var load in _pendingLoads.ToList())
            {
                _pendingLoads.Remove(load);
                foreach (GameObject go in Live().Where(g => g.transform.parent == null && g._scene != DontDestroyScene)) DestroyNow(go);
                ActiveSceneIndex = load.Key;
                if (SceneLoaded != null) SceneLoaded(load.Key);
                load.Value.isDone = true;
                load.Value.progress = 1f;
            }
        }

        // Copies a hierarchy with its components; references inside the copy point into the copy.
        internal static Object Instantiate(Object original)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            bool building = BuildingAsset;
            BuildingAsset = true;
            GameObject copy;
            try { copy = CloneTree(source, null, map); }
            finally { BuildingAsset = building; }
            copy.name = source.name + "(Clone)";
            foreach (Object o in map.Values) CopyFields(o, map);
            foreach (GameObject go in map.Values.OfType<GameObject>())
            {
                go._isAsset = building;
                go._scene = ActiveSceneIndex;
                if (!building) Register(go);
            }
            if (!building && copy.activeInHierarchy) Propagate(copy, true);
            return original is GameObject ? copy : map[original];
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name) { tag = source.tag };
            go._activeSelf = source._activeSelf;
            map[source] = go;
            map[source.transform] = go.transform;
            if (parent != null) go.transform.SetParent(parent);
            foreach (Component c in source._components)
            {
                if (c is Transform) continue;
                Component clone = go.AddComponent(c.GetType());
                if (c is Behaviour) ((Behaviour)clone)._enabled = ((Behaviour)c)._enabled;
                map[c] = clone;
            }
            foreach (Transform child in source.transform._children) CloneTree(child.gameObject, go.transform, map);
            return go;
        }

        static void CopyFields(Object target, Dictionary<Object, Object> map)
        {
            Object source = map.First(kv => kv.Value == target).Key;
            for (Type t = target.GetType(); t != null && t != typeof(Object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (t.Assembly == typeof(Object).Assembly && (t == typeof(GameObject) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(Transform) && f.FieldType != typeof(Vector3) && f.FieldType != typeof(Quaternion))) continue;
                    bool own = t.Assembly == typeof(Object).Assembly;
                    if (!own && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    object value = f.GetValue(source);
                    // UnityEvent fields keep the clone's own initial value; Unity copies an
                    // event's serialised listeners to the copy.
                    if (value is Events.UnityEventBase) continue;
                    Object asObject = value as Object;
                    if (!ReferenceEquals(asObject, null) && map.ContainsKey(asObject)) value = map[asObject];
                    // Values go across by reference, so a public list or array ends up shared by
                    // original and copy; Unity serialises such fields and gives the copy its own.
                    f.SetValue(target, value);
                }
            }
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public class AsyncOperation
    {
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogError(object message)
        {
            Engine.Errors.Add(message + string.Empty);
            Console.WriteLine("Error: " + message);
        }
    }

    // Mouse state the host can set: a button released now reads as "up" for the next frame.
    public static class Input
    {
        static readonly bool[] _held = new bool[3];
        static readonly bool[] _up = new bool[3], _upNext = new bool[3];
        public static bool GetMouseButton(int button) { return _held[button]; }
        public static bool GetMouseButtonUp(int button) { return _up[button]; }
        public static void SetMouseButton(int button, bool held)
        {
            if (_held[button] && !held) _upNext[button] = true;
            _held[button] = held;
        }
        internal static void BeginFrame()
        {
            for (int i = 0; i < 3; i++) { _up[i] = _upNext[i]; _upNext[i] = false; }
        }
        internal static void EndFrame() { for (int i = 0; i < 3; i++) _up[i] = false; }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) { return Engine.LoadScene(sceneBuildIndex); }
        public static Scene GetActiveScene() { return new Scene { buildIndex = Engine.ActiveSceneIndex }; }
    }
}
