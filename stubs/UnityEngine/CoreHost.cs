// Stand-in for Unity's player loop, scene loading (UnityEngine.SceneManagement) and message dispatch, plus the host-facing
// Host class that steps frames; written from Unity's documented order of execution.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Host
    {
        // Hooks for the other parts of the stand-in and the host; subscribers stay through Reset.
        public static event Action FrameStarted, FixedStepped, FrameEnded, Resetting;
        // Every Debug line, in order (tests assert on it).
        public static readonly List<string> Log = new List<string>();

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> routines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<(Object obj, float at)> doomed = new List<(Object, float)>();
        static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        static readonly List<(int index, AsyncOperation op)> loads = new List<(int, AsyncOperation)>();
        static readonly Dictionary<(Type, string), MethodInfo[]> methodCache = new Dictionary<(Type, string), MethodInfo[]>();
        internal static Scene active;
        static bool building;                            // while a scene builder runs, Awake waits until the whole scene is built
        static float fixedDue;

        // ---- host API ----
        // A scene: the builder makes its objects (as the scene file would); its build index is the order of registration.
        public static void RegisterScene(string name, Action build)
        {
            int i = SceneIndex(name);
            if (i >= 0) scenes[i] = (name, build); else scenes.Add((name, build));
        }
        // Loads a scene at once, without stepping a frame (SceneManager.LoadScene waits for the next frame).
        public static void LoadFirst(string name)
        {
            int i = SceneIndex(name);
            if (i < 0) throw new ArgumentException("No scene registered as '" + name + "'");
            LoadNow(i);
        }
        // A prefab: an asset outside every scene (no messages, not found by Find). Its children: CreatePrefab(name, parent),
        // or new GameObjects parented to it before components are added.
        public static GameObject CreatePrefab(string name, Transform parent = null)
        {
            var go = new GameObject(name, false, true);
            if (parent != null) go.transform.Attach(parent);
            return go;
        }
        // The objects of the loaded scenes (and kept ones), active or not.
        public static GameObject[] SceneObjects() => objects.Where(g => !g.destroyed && !g.IsAsset).ToArray();

        public static void SetFocus(bool focus) => Notify("OnApplicationFocus", focus);
        public static void SetPause(bool pause) => Notify("OnApplicationPause", pause);

        // One frame, in Unity's order: scene load, Start, FrameStarted, FixedUpdate steps (each followed by FixedStepped),
        // Update, Invokes, coroutines, LateUpdate, Destroy, FrameEnded.
        public static void Step(float deltaTime)
        {
            Time.BeginFrame(deltaTime);
            RunLoads();
            RunStarts();
            Raise(FrameStarted);
            float dt = Time.deltaTime;
            fixedDue += dt;
            while (fixedDue >= Time.fixedDeltaTime - 1e-6f)
            {
                fixedDue -= Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;    // as documented: deltaTime inside FixedUpdate is fixedDeltaTime
                Broadcast("FixedUpdate");
                Raise(FixedStepped);
            }
            Time.deltaTime = dt;
            Broadcast("Update");
            RunInvokes();
            RunCoroutines();
            Broadcast("LateUpdate");
            foreach (var d in doomed.ToArray())
                if (Time.time >= d.at) { doomed.Remove(d); DestroyNow(d.obj); }
            behaviours.RemoveAll(b => b.destroyed);
            routines.RemoveAll(c => c.done);
            Raise(FrameEnded);
        }

        // Destroys everything, clears every static of the stand-in, then raises Resetting for the other parts.
        public static void Reset()
        {
            foreach (var go in objects) { go.destroyed = true; foreach (var c in go.components) c.destroyed = true; }
            objects.Clear(); behaviours.Clear(); routines.Clear(); invokes.Clear(); doomed.Clear(); scenes.Clear(); loads.Clear();
            active = default; building = false; fixedDue = 0f;
            Time.Reset(); Application.targetFrameRate = -1; PlayerPrefs.DeleteAll();
            lock (Log) Log.Clear();
            Raise(Resetting);
        }

        internal static void Write(string line)
        {
            lock (Log) Log.Add(line);
            Console.Out.WriteLine(line);
        }

        static void Raise(Action hooks)
        {
            if (hooks == null) return;
            foreach (Action h in hooks.GetInvocationList())
                try { h(); } catch (Exception e) { Debug.LogException(e); }
        }

        // ---- messages ----
        // Methods of that name on the type or its bases (private ones too), the most derived first.
        internal static MethodInfo[] Methods(Type type, string name)
        {
            if (methodCache.TryGetValue((type, name), out var found)) return found;
            var list = new List<MethodInfo>();
            for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                list.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(m => m.Name == name && !m.ContainsGenericParameters));
            return methodCache[(type, name)] = list.ToArray();
        }

        // Calls it; an exception is logged (as Unity logs it) and the frame goes on.
        internal static object Call(MonoBehaviour b, MethodInfo m, object[] args)
        {
            try { return m.Invoke(b, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            catch (Exception e) { Debug.LogException(e); }
            return null;
        }

        static void Message(MonoBehaviour b, string name)
        {
            var m = Methods(b.GetType(), name).FirstOrDefault(x => x.GetParameters().Length == 0);
            if (m == null) return;
            if (Call(b, m, null) is IEnumerator routine && name == "Start" && !b.destroyed) b.StartCoroutine(routine);
        }

        static void Broadcast(string name)
        {
            foreach (var b in behaviours.ToArray())
                if (b.running && b.started && !b.destroyed) Message(b, name);
        }

        static void Notify(string name, bool value)
        {
            foreach (var b in behaviours.ToArray())
            {
                if (!b.running || b.destroyed) continue;
                var m = Methods(b.GetType(), name).FirstOrDefault(x => x.GetParameters().Length <= 1);
                if (m != null) Call(b, m, m.GetParameters().Length == 1 ? new object[] { value } : null);
            }
        }

        // SendMessage: every MonoBehaviour of an active object (enabled or not) with a method of that name, taking no parameter or one;
        // one that returns IEnumerator runs as a coroutine.
        internal static void SendMessage(GameObject go, string name, object value, SendMessageOptions options)
        {
            int receivers = 0;
            if (go.IsLive)
                foreach (var b in go.GetComponents<MonoBehaviour>())
                {
                    var ms = Methods(b.GetType(), name);
                    var m = ms.FirstOrDefault(x => x.GetParameters().Length == (value != null ? 1 : 0))
                         ?? ms.FirstOrDefault(x => x.GetParameters().Length <= 1);
                    if (m == null) continue;
                    receivers++;
                    var ps = m.GetParameters();
                    var arg = value ?? (ps.Length == 1 && ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null);
                    if (Call(b, m, ps.Length == 0 ? null : new[] { arg }) is IEnumerator routine && !b.destroyed) b.StartCoroutine(routine);   // as Unity: a coroutine starts
                }
            if (receivers == 0 && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + name + " has no receiver!");
        }

        // ---- lifecycle ----
        static void RunStarts()
        {
            for (bool again = true; again;)
            {
                again = false;
                foreach (var b in behaviours.ToArray())
                    if (b.running && !b.started && !b.destroyed) { b.started = again = true; Message(b, "Start"); }
            }
        }

        // After a change of activity (SetActive, SetParent, AddComponent, Instantiate, scene load): Awake, OnEnable, OnDisable.
        internal static void Refresh(GameObject go)
        {
            if (building) return;
            foreach (var c in go.components.ToArray()) if (c is MonoBehaviour b) Sync(b);
            foreach (var k in go.transform.kids.ToArray()) Refresh(k.gameObject);
        }
        internal static void Sync(MonoBehaviour b)
        {
            if (building || b.destroyed) return;
            bool live = b.gameObject.IsLive;
            if (live && !b.awoken)
            {
                b.awoken = true;
                Message(b, "Awake");
                if (b.destroyed) return;
                live = b.gameObject.IsLive;
            }
            bool run = live && b.en;
            if (run != b.running) { b.running = run; Message(b, run ? "OnEnable" : "OnDisable"); }
            if (!live) foreach (var c in routines) if (c.owner == b) c.done = true;   // deactivating the object stops its coroutines
        }

        static void RunInvokes()
        {
            foreach (var i in invokes.Where(i => Time.time >= i.due).OrderBy(i => i.due).ToArray())
            {
                invokes.Remove(i);
                if (!i.owner.destroyed) Call(i.owner, i.method, null);
            }
        }

        static void RunCoroutines()
        {
            foreach (var c in routines.ToArray())
            {
                if (c.done) continue;
                if (c.owner.destroyed) { c.done = true; continue; }
                if (c.Ready()) c.Advance();
            }
        }

        // ---- destroy ----
        internal static void DestroyLater(Object obj, float t) => doomed.Add((obj, Time.time + t));

        internal static void DestroyNow(Object o)
        {
            if (o is null || o.destroyed) return;
            switch (o)
            {
                case GameObject go:
                    foreach (var k in go.transform.kids.ToArray()) DestroyNow(k.gameObject);
                    foreach (var c in go.components.ToArray()) Gone(c);
                    go.transform.Attach(null);
                    objects.Remove(go);
                    go.destroyed = true;
                    break;
                case Transform t:
                    Debug.LogError("Can't destroy Transform component of '" + t.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead. Destroying the transform component is not allowed.");
                    break;
                case Component c:
                    Gone(c);
                    c.gameObject.components.Remove(c);
                    break;
                default:
                    o.destroyed = true;
                    break;
            }
        }
        static void Gone(Component c)
        {
            if (c is MonoBehaviour b)
            {
                if (b.running) { b.running = false; Message(b, "OnDisable"); }
                if (b.awoken) Message(b, "OnDestroy");  // only objects that were once active get OnDestroy
            }
            c.destroyed = true;
        }

        // ---- Instantiate ----
        // Copies the hierarchy and its components' fields (public and private): Object references into the copied hierarchy
        // point to the copies, arrays and List<T> become new containers (elements re-pointed), ICloneable values are cloned,
        // other class instances (dictionaries, delegates …) are not serialized by Unity: the copy keeps its own initial value.
        // [NonSerialized] fields are not copied.
        internal static Object Clone(Object original)
        {
            if (original is null || original.destroyed) throw new ArgumentException("The Object you want to instantiate is null.");
            // Unity also instantiates other Objects, such as ScriptableObjects; this stub throws
            // for anything but a GameObject or component.
            var src = original as GameObject ?? (original as Component)?.gameObject
                ?? throw new NotSupportedException("Instantiate copies GameObjects and components only, not a " + original.GetType().Name);
            var map = new Dictionary<Object, Object>();
            var pairs = new List<(Component from, Component to)>();
            var copy = CloneTree(src, null, map, pairs);     // an asset while it is made: no message yet
            copy.name = src.name + "(Clone)";
            foreach (var (from, to) in pairs) CopyFields(from, to, map);
            copy.transform.position = src.transform.position; copy.transform.rotation = src.transform.rotation;
            copy.asset = false;
            Refresh(copy);
            return original is Component oc ? map[oc] : copy;
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
        {
            var dst = new GameObject(src.name, src.transform is RectTransform, parent == null) { tag = src.tag, layer = src.layer };
            dst.SetActiveRaw(src.activeSelf);
            map[src] = dst; map[src.transform] = dst.transform;
            dst.transform.CopyLocal(src.transform);
            if (parent != null) dst.transform.Attach(parent);
            foreach (var c in src.components.ToArray())
            {
                if (c is Transform || c.destroyed) continue;
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                dst.Attach(n);
                map[c] = n; pairs.Add((c, n));
            }
            foreach (var k in src.transform.kids.ToArray()) CloneTree(k.gameObject, dst.transform, map, pairs);
            return dst;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            // Unity copies only serialized fields (public or [SerializeField], never readonly);
            // this copies every instance field, private and readonly ones included.
            for (var t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsDefined(typeof(NonSerializedAttribute), false) && CopyValue(f.GetValue(from), map, out var v)) f.SetValue(to, v);
            if (from is Behaviour b) ((Behaviour)to).en = b.en;
        }

        static bool CopyValue(object v, Dictionary<Object, Object> map, out object copy)
        {
            object Repoint(object e) => e is Object o && map.TryGetValue(o, out var m) ? m : e;
            switch (v)
            {
                case null: copy = null; return true;
                case Object o: copy = Repoint(o); return true;
                case string or ValueType: copy = v; return true;
                case Array a when a.Rank == 1:
                    var arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) arr.SetValue(Repoint(a.GetValue(i)), i);
                    copy = arr; return true;
                case IList l when v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>):
                    var list = (IList)Activator.CreateInstance(v.GetType());
                    foreach (var e in l) list.Add(Repoint(e));
                    copy = list; return true;
                case ICloneable c: copy = c.Clone(); return true;
                // Unity deep-copies an instance of a [Serializable] class; here such a field keeps
                // the copy's own initial value.
                default: copy = null; return false;
            }
        }

        // As Unity's serialization gives a script's public fields: arrays and List<T> empty, strings "", not null.
        internal static void SerializedDefaults(Component c)
        {
            // Only public fields get defaults here; Unity also fills private [SerializeField] ones
            // and creates nested [Serializable] class instances, which stay null here.
            for (var t = c.GetType(); t != null && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || f.GetValue(c) != null) continue;
                    var ft = f.FieldType;
                    if (ft == typeof(string)) f.SetValue(c, "");
                    else if (ft.IsArray && ft.GetArrayRank() == 1 && !ft.GetElementType().IsArray) f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(ft));
                }
        }

        // ---- scenes ----
        internal static int SceneIndex(string name) => scenes.FindIndex(s => s.name == name);
        internal static int SceneCount => scenes.Count;
        internal static string SceneName(int index) => scenes[index].name;
        internal static AsyncOperation QueueLoad(int index)
        {
            var op = new AsyncOperation();
            loads.Add((index, op));
            return op;
        }

        static void RunLoads()
        {
            while (loads.Count > 0)
            {
                var (index, op) = loads[0];
                loads.RemoveAt(0);
                LoadNow(index);
                op.isDone = true;
            }
        }

        // Destroys every object not kept by DontDestroyOnLoad (their OnDestroy runs), builds the scene, then wakes it.
        static void LoadNow(int index)
        {
            foreach (var go in objects.ToArray())
                if (!go.destroyed && go.transform.parent == null && !go.asset && !go.kept) DestroyNow(go);
            active = new Scene(scenes[index].name);
            building = true;
            try { scenes[index].build(); }
            catch (Exception e) { Debug.LogException(e); }
            finally { building = false; }
            foreach (var go in objects.ToArray())
                if (!go.destroyed && go.transform.parent == null) Refresh(go);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal Scene(string name) { this.name = name; }
        public string name { get; }                    // null: no scene loaded
    }

    // One scene is loaded at a time (LoadSceneMode.Single); a load happens at the start of the next frame.
    public static class SceneManager
    {
        public static int sceneCount => Host.active.name != null ? 1 : 0;
        public static Scene GetActiveScene() => Host.active;
        public static Scene GetSceneAt(int index)
            => index == 0 && sceneCount == 1 ? Host.active : throw new ArgumentException("Index " + index + " is out of range of loaded scenes");
        // The registered scenes are the build settings' list; a scene not loaded gives an invalid Scene, as in Unity.
        public static int sceneCountInBuildSettings => Host.SceneCount;
        public static Scene GetSceneByBuildIndex(int buildIndex) => Host.SceneName(buildIndex) == Host.active.name ? Host.active : default;

        public static void LoadScene(string sceneName) => LoadSceneAsync(sceneName);
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            int i = Host.SceneIndex(sceneName);
            if (i >= 0) return Host.QueueLoad(i);
            Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
            return null;
        }
    }

    // A registered scene's asset path is Assets/<name>.unity.
    public static class SceneUtility
    {
        public static string GetScenePathByBuildIndex(int buildIndex)
            => buildIndex >= 0 && buildIndex < Host.SceneCount ? "Assets/" + Host.SceneName(buildIndex) + ".unity" : "";
    }
}
