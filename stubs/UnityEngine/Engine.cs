// Stand-in for Unity: the player loop. Not a Unity type: the entry points the host and the tests drive the
// stand-in by (scenes, prefabs, frames, contacts, settings).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object wait;
        internal float resumeAt;
    }

    public class YieldInstruction { }
    public class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
    public class WaitForEndOfFrame : YieldInstruction { }
    /// <summary>
    /// Always true, so a yielded operation counts as finished at once; in Unity, isDone stays false
    /// until the load ends.
    /// </summary>
    public class AsyncOperation : YieldInstruction { public bool isDone { get { return true; } } }

    public static class Engine
    {
        // ---- settings ----
        /// <summary>Folder that Resources reads (Unity's Assets/Resources).</summary>
        public static string ResourcesPath = Path.Combine(Directory.GetCurrentDirectory(), "Assets", "Resources");
        /// <summary>Application.persistentDataPath.</summary>
        public static string PersistentDataPath = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH")
            ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "unity-stand-in");
        /// <summary>Application.internetReachability: false gives NotReachable, and WWW's http requests fail. NETWORK=off starts offline.</summary>
        public static bool InternetReachable = Environment.GetEnvironmentVariable("NETWORK") != "off";
        /// <summary>SystemInfo.deviceUniqueIdentifier; null reads the machine's id.</summary>
        public static string DeviceId;

        // ---- world ----
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly HashSet<MonoBehaviour> awake = new HashSet<MonoBehaviour>();
        internal static readonly HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        internal static bool buildingPrefab;
        static int deferWake;
        static readonly List<GameObject> deferred = new List<GameObject>();
        static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
        static string pendingScene;
        internal static readonly MainThreadScheduler scheduler = new MainThreadScheduler();

        public static int FrameCount { get; private set; }
        public static int LoadedSceneIndex { get; private set; } = -1;

        internal class InvokeEntry { public MonoBehaviour owner; public string method; public float next, rate; }

        internal static void Register(GameObject go) { if (!go.isPrefab) objects.Add(go); if (deferWake > 0 && !go.isPrefab) deferred.Add(go); }

        internal static void Added(Component c)
        {
            if (c.go.isPrefab || deferWake > 0) return;
            if (c is MonoBehaviour mb && c.go.activeInHierarchy) Wake(mb);
        }

        static void Wake(MonoBehaviour mb)
        {
            if (mb.destroyed || !awake.Add(mb)) return;
            Call(mb, "Awake", null, false);
            if (mb.enabled && !mb.destroyed) Call(mb, "OnEnable", null, false);
        }

        internal static void WakeTree(GameObject go)
        {
            if (go.isPrefab || deferWake > 0) return;
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour mb) { if (awake.Contains(mb)) { if (mb.enabled) Call(mb, "OnEnable", null, false); } else Wake(mb); }
            foreach (Transform child in go.transform)
                if (child.gameObject.activeSelf) WakeTree(child.gameObject);
        }

        /// <summary>Resets the world: every object, scene and prefab is dropped (tests start from nothing).</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray()) DestroyNow(go);
            objects.Clear(); destroyQueue.Clear(); awake.Clear(); started.Clear(); coroutines.Clear(); invokes.Clear();
            prefabs.Clear(); scenes.Clear(); pendingScene = null; LoadedSceneIndex = -1;
            Time.time = 0; Input.touches = new Touch[0];
            PlayerPrefs.Forget();
        }

        // ---- content ----
        /// <summary>Registers a scene by name; the build order of these calls gives its index.</summary>
        public static void RegisterScene(string name, Action build) { scenes.Add(new KeyValuePair<string, Action>(name, build)); }

        /// <summary>Registers a prefab that Resources.Load(path) returns; Instantiate runs the factory again.</summary>
        public static GameObject RegisterPrefab(string path, Func<GameObject> factory)
        {
            GameObject template = MakePrefab(factory);
            prefabs[path] = template;
            return template;
        }

        /// <summary>A prefab not reachable through Resources (a list entry handed to a script's field).</summary>
        public static GameObject MakePrefab(Func<GameObject> factory)
        {
            bool was = buildingPrefab;
            buildingPrefab = true;
            try { GameObject template = factory(); template.factory = factory; return template; }
            finally { buildingPrefab = was; }
        }

        internal static GameObject Prefab(string path) { GameObject p; return prefabs.TryGetValue(path, out p) ? p : null; }
        internal static IEnumerable<KeyValuePair<string, GameObject>> Prefabs { get { return prefabs; } }

        internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
        {
            GameObject source = original as GameObject;
            // Only factory-made prefabs clone here; Unity's Instantiate copies any GameObject or
            // component.
            if (source == null || source.factory == null)
                throw new InvalidOperationException("the stand-in instantiates only prefabs made by a factory: " + original);
            GameObject clone = BuildWoken(() => source.factory());
            clone.name = source.name + "(Clone)";
            if (position.HasValue) clone.transform.position = position.Value;
            if (rotation.HasValue) clone.transform.rotation = rotation.Value;
            return clone;
        }

        /// <summary>Runs a builder with waking held back, then wakes everything it made, as Unity does for a scene or a clone.</summary>
        static T BuildWoken<T>(Func<T> build)
        {
            deferWake++;
            T result;
            List<GameObject> made;
            try { result = build(); }
            finally { deferWake--; }
            if (deferWake > 0) return result;
            made = deferred.ToList(); deferred.Clear();
            foreach (GameObject go in made)
                if (!go.destroyed && go.activeInHierarchy)
                    foreach (Component c in go.components.ToArray())
                        if (c is MonoBehaviour mb) Wake(mb);
            return result;
        }

        /// <summary>Loads the scene at once (the start of the game; Application.LoadLevel waits for the end of the frame).</summary>
        public static void LoadScene(string name, bool sendLoaded = false)
        {
            int index = scenes.FindIndex(s => s.Key == name);
            if (index < 0) { Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings"); return; }
            foreach (GameObject go in objects.ToArray())
                if (!go.destroyed && go.transform.parent == null && !go.kept) DestroyNow(go);
            LoadedSceneIndex = index;
            Run(() => BuildWoken<object>(() => { scenes[index].Value(); return null; }));
            if (sendLoaded)
                foreach (GameObject go in objects.ToArray())
                    foreach (Component c in go.components.ToArray())
                        if (c is MonoBehaviour mb && !mb.destroyed && go.activeInHierarchy) Call(mb, "OnLevelWasLoaded", index, false);
        }

        /// <summary>GameObject.Find that also finds inactive objects (the host's commands).</summary>
        public static GameObject Find(string nameOrPath, bool includeInactive) { return GameObject.Find(nameOrPath, includeInactive); }

        internal static void RequestScene(string name) { pendingScene = name; }

        // ---- frames ----
        /// <summary>Runs an action as code of the main thread: tasks it continues run on the frame loop.</summary>
        public static void Run(Action action)
        {
            Task t = new Task(action);
            t.RunSynchronously(scheduler);
            if (t.IsFaulted) Debug.LogException(t.Exception.InnerException);
        }

        /// <summary>Steps one frame.</summary>
        public static void Step()
        {
            Run(StepFrame);
            Input.touches = new Touch[0];
        }

        /// <summary>Steps n frames.</summary>
        public static void Frames(int n) { for (int i = 0; i < n; i++) Step(); }

        /// <summary>Steps frames for this much game time.</summary>
        public static void Wait(float seconds) { Frames(Mathf.CeilToInt(seconds / Time.deltaTime)); }

        static void StepFrame()
        {
            FrameCount++;
            Time.time += Time.deltaTime;
            List<MonoBehaviour> live = LiveBehaviours();
            foreach (MonoBehaviour mb in live)
                if (!started.Contains(mb) && Alive(mb)) { started.Add(mb); Call(mb, "Start", null, false); }
            MouseFromTouch();
            // FixedUpdate and LateUpdate are never called here; Unity calls LateUpdate each frame
            // and FixedUpdate each physics step.
            foreach (MonoBehaviour mb in live)
                if (started.Contains(mb) && Alive(mb)) Call(mb, "Update", null, false);
            RunInvokes();
            RunCoroutines(false);
            scheduler.Drain();
            foreach (Animator a in objects.ToArray().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Animator>()).ToArray())
                if (a.enabled && !a.destroyed) a.Advance();
            // OnGUI is called once a frame here; Unity calls it at least twice a frame, for layout
            // and repaint, and again for each input event.
            foreach (MonoBehaviour mb in LiveBehaviours())
                if (started.Contains(mb) && Alive(mb)) Call(mb, "OnGUI", null, false);
            RunCoroutines(true);
            foreach (Object o in destroyQueue.ToArray()) DestroyNow(o);
            destroyQueue.Clear();
            if (pendingScene != null) { string s = pendingScene; pendingScene = null; LoadScene(s, true); }
        }

        static GameObject mouseTarget;

        /// <summary>As Unity simulates the mouse with touch 0: the collider it began on gets OnMouseDrag while it is
        /// held and OnMouseUp when it ends.</summary>
        static void MouseFromTouch()
        {
            if (Input.touches.Length == 0) return;
            Touch t = Input.touches[0];
            Input.mousePosition = t.position;
            // A touch that begins sends no OnMouseDown here; Unity sends it to the collider
            // pressed.
            if (t.phase == TouchPhase.Began)
            {
                RaycastHit2D hit = Camera.main == null ? new RaycastHit2D() : Physics2D.Raycast(Camera.main.ScreenToWorldPoint(t.position), Vector2.zero);
                mouseTarget = hit ? hit.transform.gameObject : null;
                return;
            }
            if (mouseTarget == null || !mouseTarget.activeInHierarchy) return;
            Contact(mouseTarget, t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled ? "OnMouseUp" : "OnMouseDrag", null);
            if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled) mouseTarget = null;
        }

        static bool Alive(MonoBehaviour mb) { return !mb.destroyed && mb.enabled && mb.go != null && mb.go.activeInHierarchy; }

        static List<MonoBehaviour> LiveBehaviours()
        {
            return objects.ToArray().Where(g => !g.destroyed && g.activeInHierarchy)
                .SelectMany(g => g.components.ToArray()).OfType<MonoBehaviour>().Where(m => awake.Contains(m) && m.enabled).ToList();
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float delay, float rate)
        {
            invokes.Add(new InvokeEntry { owner = owner, method = method, next = Time.time + delay, rate = rate });
        }

        static void RunInvokes()
        {
            foreach (InvokeEntry e in invokes.ToArray())
            {
                if (e.owner.destroyed) { invokes.Remove(e); continue; }
                if (!invokes.Contains(e) || Time.time + 1e-4f < e.next) continue;
                if (e.rate < 0) invokes.Remove(e); else e.next = Math.Max(e.next + e.rate, Time.time);
                if (!Call(e.owner, e.method, null, false))
                    Debug.LogWarning("Trying to Invoke method: " + e.owner.GetType().Name + "." + e.method + " couldn't be called.");
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (owner.go != null && !owner.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine { owner = owner, routine = routine };
            Advance(c);
            return c;
        }

        static void Advance(Coroutine c)
        {
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception ex) { Debug.LogException(ex); more = false; }
            coroutines.Remove(c);
            if (!more) return;
            c.wait = c.routine.Current;
            if (c.wait is WaitForSeconds w) c.resumeAt = Time.time + w.seconds;
            coroutines.Add(c);
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (!coroutines.Contains(c)) continue;
                if (c.owner.destroyed || (c.owner.go != null && !c.owner.go.activeInHierarchy)) { coroutines.Remove(c); continue; }
                if ((c.wait is WaitForEndOfFrame) != endOfFrame) continue;
                if (c.wait is WaitForSeconds && Time.time + 1e-4f < c.resumeAt) continue;
                if (c.wait is WWW www) www.WaitDone();
                // A yielded IEnumerator is stepped once a frame with its own yields ignored, so a
                // WaitForSeconds inside it waits nothing; Unity runs it as a nested coroutine that
                // honours its waits.
                if (c.wait is IEnumerator nested && nested.MoveNext()) continue;
                Advance(c);
            }
        }

        // ---- messages ----
        static readonly Dictionary<(Type, string, int), MethodInfo> methodCache = new Dictionary<(Type, string, int), MethodInfo>();

        static MethodInfo Find(Type type, string name, int args)
        {
            MethodInfo m;
            if (methodCache.TryGetValue((type, name, args), out m)) return m;
            for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(x => x.Name == name && x.GetParameters().Length <= args && !x.IsAbstract)
                    .OrderByDescending(x => x.GetParameters().Length).FirstOrDefault();
            methodCache[(type, name, args)] = m;
            return m;
        }

        /// <summary>Calls a message by name; an exception is logged and the frame goes on.</summary>
        internal static bool Call(MonoBehaviour target, string name, object arg, bool withArg)
        {
            MethodInfo m = Find(target.GetType(), name, arg != null || withArg ? 1 : 0) ?? Find(target.GetType(), name, 1);
            if (m == null) return false;
            object[] args = m.GetParameters().Length == 0 ? null : new[] { Convert(arg, m.GetParameters()[0].ParameterType) };
            // A message that returns IEnumerator, such as a Start coroutine, is called, but its
            // body never runs because the returned iterator is dropped; Unity runs it as a
            // coroutine.
            try { m.Invoke(target, args); }
            catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException); }
            return true;
        }

        static object Convert(object arg, Type type)
        {
            if (arg == null || type.IsInstanceOfType(arg)) return arg ?? (type.IsValueType ? Activator.CreateInstance(type) : null);
            if (arg is string s)
            {
                if (type == typeof(bool)) return bool.Parse(s);
                if (type.IsEnum) return Enum.Parse(type, s);
                if (type == typeof(GameObject)) return GameObject.Find(s, true);
                return System.Convert.ChangeType(s, type, System.Globalization.CultureInfo.InvariantCulture);
            }
            return System.Convert.ChangeType(arg, type);
        }

        /// <summary>Quits the application: OnApplicationQuit to every object, then PlayerPrefs are written.</summary>
        public static void Quit()
        {
            Run(() => { foreach (MonoBehaviour mb in LiveBehaviours()) Call(mb, "OnApplicationQuit", null, false); });
            PlayerPrefs.Save();
        }

        // ---- physics contacts (the physics engine is not simulated) ----
        /// <summary>A collision between a and b: OnCollisionEnter2D to both, each told of the other.</summary>
        public static void Collide(GameObject a, GameObject b)
        {
            // Neither object needs a collider or a rigidbody here; Unity reports contacts only
            // between colliders, with a Rigidbody2D on at least one.
            if (!a.activeInHierarchy || !b.activeInHierarchy) return;
            Run(() => { Contact(a, "OnCollisionEnter2D", new Collision2D(b)); Contact(b, "OnCollisionEnter2D", new Collision2D(a)); });
        }

        /// <summary>A trigger contact between a and b: OnTriggerEnter2D to both, with the other's collider.</summary>
        public static void Trigger(GameObject a, GameObject b)
        {
            if (!a.activeInHierarchy || !b.activeInHierarchy) return;
            Run(() => { Contact(a, "OnTriggerEnter2D", b.GetComponent<Collider2D>()); Contact(b, "OnTriggerEnter2D", a.GetComponent<Collider2D>()); });
        }

        static void Contact(GameObject target, string message, object arg)
        {
            if (!target.activeInHierarchy) return;
            foreach (Component c in target.components.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed) Call(mb, message, arg, arg != null);
        }

        // ---- destruction ----
        internal static void DestroyNow(Object obj)
        {
            if (!obj) return;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform) DestroyNow(child.gameObject);
                if (go.transform.parent != null) go.transform.parent.Children.Remove(go.transform);
                foreach (Component c in go.components.ToArray()) DestroyNow(c);
                go.destroyed = true;
                go.transform.destroyed = true;
                objects.Remove(go);
            }
            else if (obj is Component c)
            {
                // No OnDisable or OnDestroy is sent, either here or when a scene unloads; Unity
                // sends OnDestroy to a destroyed behaviour, and OnDisable too if it was enabled.
                c.destroyed = true;
                c.go?.components.Remove(c);
                if (c is MonoBehaviour mb) { awake.Remove(mb); started.Remove(mb); coroutines.RemoveAll(x => x.owner == mb); invokes.RemoveAll(x => x.owner == mb); }
            }
            else obj.destroyed = true;
        }
    }

    /// <summary>Runs the continuations of tasks started from game code on the frame loop, as Unity's main thread would.</summary>
    internal sealed class MainThreadScheduler : TaskScheduler
    {
        readonly Queue<Task> queue = new Queue<Task>();
        protected override void QueueTask(Task task) { lock (queue) queue.Enqueue(task); }
        protected override bool TryExecuteTaskInline(Task task, bool previouslyQueued) { return !previouslyQueued && TryExecuteTask(task); }
        protected override IEnumerable<Task> GetScheduledTasks() { lock (queue) return queue.ToArray(); }
        internal new bool TryExecuteTask(Task task) { return base.TryExecuteTask(task); }
        internal void Drain()
        {
            while (true)
            {
                Task t;
                lock (queue) { if (queue.Count == 0) return; t = queue.Dequeue(); }
                TryExecuteTask(t);
            }
        }
    }
}
