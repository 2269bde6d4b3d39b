// Stand-in for the Unity engine: the frame loop, object lifecycle and message dispatch (host API).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// The engine's host part: frames, input, scenes and contacts. Also keeps the live objects and
    /// delivers the script messages (Awake, OnEnable, Start, Update, ...).
    /// </summary>
    public static class Engine
    {
        /// <summary>Folder of the project's Resources.</summary>
        public static string ResourcesRoot;

        /// <summary>Where Debug.Log, Debug.LogError and Application.OpenURL print.</summary>
        public static TextWriter Log = Console.Out;

        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Component> live = new List<Component>();
        internal static readonly List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<InvokeCall> invokes = new List<InvokeCall>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        internal static readonly List<KeyValuePair<Object, float>> timedDestroy = new List<KeyValuePair<Object, float>>();
        internal static string pendingScene;
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<Type, Dictionary<string, MethodInfo>> methods = new Dictionary<Type, Dictionary<string, MethodInfo>>();
        static string activeScene = "";

        /// <summary>
        /// Destroys every live object at once, clears time, input, scenes and the Resources cache,
        /// then sets the data folder, the random seed and reloads PlayerPrefs.
        /// </summary>
        public static void Reset(string resourcesRoot, string persistentDataPath, int seed)
        {
            foreach (GameObject root in roots.ToArray())
            {
                DestroyGameObject(root);
            }
            roots.Clear();
            live.Clear();
            pendingStart.Clear();
            coroutines.Clear();
            invokes.Clear();
            pendingDestroy.Clear();
            timedDestroy.Clear();
            scenes.Clear();
            pendingScene = null;
            activeScene = "";
            Time.Reset();
            Input.Reset();
            // Reset fixes the screen at 1280 by 720, whereas Unity reports the size of the real
            // window or display.
            Screen.width = 1280;
            Screen.height = 720;
            ResourcesRoot = resourcesRoot;
            Resources.ClearCache();
            Application.persistentDataPath = persistentDataPath;
            Directory.CreateDirectory(persistentDataPath);
            Random.InitState(seed);
            PlayerPrefs.Load();
        }

        /// <summary>Registers the builder SceneManager.LoadScene(name) runs after clearing.</summary>
        public static void RegisterScene(string name, Action build)
        {
            scenes[name] = build;
        }

        /// <summary>
        /// One frame: time, Start, Update, invokes, coroutines, bodies, animators, pending
        /// destroys, then a pending scene load.
        /// </summary>
        public static void Step(float deltaTime = 1f / 60f)
        {
            Time.Advance(deltaTime);
            Input.BeginFrame();
            RunStarts();
            // Only Update is sent each frame. Unity also sends FixedUpdate and LateUpdate, and
            // scripts here never receive either.
            foreach (Component c in live.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && !mb.destroyed && mb.started && mb.isActiveAndEnabled)
                {
                    Send(mb, "Update");
                }
            }
            RunInvokes();
            RunCoroutines();
            // Bodies are moved after Update, invokes and coroutines. Unity runs its physics steps
            // before Update in each frame.
            Rigidbody2D.Simulate(live);
            foreach (Component c in live.ToArray())
            {
                Animator animator = c as Animator;
                if (animator != null && !animator.destroyed && animator.isActiveAndEnabled)
                {
                    animator.Advance(Time.deltaTime * animator.speed);
                }
            }
            RunDestroys();
            if (pendingScene != null)
            {
                LoadPendingScene();
            }
        }

        /// <summary>Sets the mouse position and button 0; the down/up edges show in the next frame.</summary>
        public static void SetMouse(Vector3 screenPosition, bool held)
        {
            Input.position = screenPosition;
            Input.target = held;
        }

        /// <summary>Makes Input.GetKeyDown(key) true during the next frame.</summary>
        public static void PressKey(KeyCode key)
        {
            Input.pendingKeys.Add(key);
        }

        /// <summary>Sends OnCollisionEnter2D (or OnTriggerEnter2D) to every behaviour of both objects.</summary>
        public static void Contact(GameObject a, GameObject b, bool trigger)
        {
            SendContact(a, b, trigger);
            SendContact(b, a, trigger);
        }

        /// <summary>The live root objects, in creation order.</summary>
        public static IEnumerable<GameObject> Roots
        {
            get { return roots.FindAll(g => !g.destroyed); }
        }

        /// <summary>Name of the last scene loaded.</summary>
        public static string ActiveScene
        {
            get { return activeScene; }
        }

        static void SendContact(GameObject self, GameObject other, bool trigger)
        {
            if (self == null || other == null || !self.activeInHierarchy)
            {
                return;
            }
            Collider2D collider = other.GetComponent<Collider2D>() ?? other.GetComponentInChildren<Collider2D>(true);
            object arg = trigger ? (object)collider : new Collision2D(other, collider);
            foreach (Component c in self.components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && !mb.destroyed)
                {
                    // Only the Enter messages are sent. Unity also sends the Stay and Exit
                    // messages for collisions and triggers, and none of those arrive here.
                    Send(mb, trigger ? "OnTriggerEnter2D" : "OnCollisionEnter2D", arg);
                }
            }
        }

        static void RunStarts()
        {
            bool any = true;
            while (any)
            {
                any = false;
                foreach (MonoBehaviour mb in pendingStart.ToArray())
                {
                    if (mb.destroyed)
                    {
                        pendingStart.Remove(mb);
                    }
                    else if (mb.isActiveAndEnabled)
                    {
                        pendingStart.Remove(mb);
                        mb.started = true;
                        any = true;
                        Send(mb, "Start");
                    }
                }
            }
        }

        static void RunInvokes()
        {
            foreach (InvokeCall call in invokes.ToArray())
            {
                if (call.cancelled)
                {
                    continue;
                }
                if (call.owner.destroyed)
                {
                    call.cancelled = true;
                }
                else if (Time.time >= call.due)
                {
                    if (call.repeat > 0)
                    {
                        call.due += call.repeat;
                    }
                    else
                    {
                        call.cancelled = true;
                    }
                    MethodInfo m = FindMethod(call.owner.GetType(), call.method);
                    if (m == null)
                    {
                        Debug.LogError("Trying to Invoke method: " + call.owner.GetType().Name + "." + call.method + " couldn't be called.");
                    }
                    else
                    {
                        Call(call.owner, m, null);
                    }
                }
            }
            invokes.RemoveAll(c => c.cancelled);
        }

        static void RunCoroutines()
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.done || c.waitFor != null)
                {
                    continue;
                }
                if (c.owner.destroyed)
                {
                    c.done = true;
                }
                else if (c.waitUntil >= 0 ? Time.time >= c.waitUntil : Time.frameCount > c.waitFrame)
                {
                    Advance(c);
                }
            }
            coroutines.RemoveAll(c => c.done);
        }

        static void RunDestroys()
        {
            foreach (KeyValuePair<Object, float> pair in timedDestroy.ToArray())
            {
                if (Time.time >= pair.Value)
                {
                    timedDestroy.Remove(pair);
                    pendingDestroy.Add(pair.Key);
                }
            }
            while (pendingDestroy.Count > 0)
            {
                Object[] list = pendingDestroy.ToArray();
                pendingDestroy.Clear();
                foreach (Object o in list)
                {
                    DestroyNow(o);
                }
            }
            live.RemoveAll(c => c.destroyed);
            roots.RemoveAll(g => g.destroyed);
        }

        static void LoadPendingScene()
        {
            string name = pendingScene;
            pendingScene = null;
            Action build;
            if (!scenes.TryGetValue(name, out build))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            foreach (GameObject root in roots.ToArray())
            {
                if (!root.keepOnLoad)
                {
                    DestroyGameObject(root);
                }
            }
            live.RemoveAll(c => c.destroyed);
            roots.RemoveAll(g => g.destroyed);
            activeScene = name;
            build();
        }

        /// <summary>Makes a copied hierarchy live (a new scene root) and wakes it.</summary>
        internal static void Register(GameObject root)
        {
            MakeLive(root);
            roots.Add(root);
            Wake(root);
        }

        static void MakeLive(GameObject go)
        {
            go.isAsset = false;
            live.AddRange(go.components);
            foreach (Transform child in go.transform.children)
            {
                MakeLive(child.gameObject);
            }
        }

        /// <summary>
        /// Awake (the first time) and OnEnable for the behaviours of an object that became active
        /// in the hierarchy, then its active children, parents first.
        /// </summary>
        internal static void Wake(GameObject go)
        {
            if (go.isAsset || go.destroyed || !go.activeInHierarchy)
            {
                return;
            }
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && go.activeInHierarchy)
                {
                    WakeBehaviour(mb);
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                Wake(child.gameObject);
            }
        }

        internal static void WakeBehaviour(MonoBehaviour mb)
        {
            if (mb.destroyed)
            {
                return;
            }
            if (!mb.awoken)
            {
                mb.awoken = true;
                pendingStart.Add(mb);
                Send(mb, "Awake");
            }
            if (mb.enabled && !mb.enableSent && !mb.destroyed && mb.gameObject.activeInHierarchy)
            {
                mb.enableSent = true;
                Send(mb, "OnEnable");
            }
        }

        /// <summary>OnDisable for an object that was active in the hierarchy and its active children; stops their coroutines.</summary>
        internal static void Sleep(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null)
                {
                    DisableBehaviour(mb);
                    StopCoroutines(mb);
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                if (child.gameObject.activeSelf)
                {
                    Sleep(child.gameObject);
                }
            }
        }

        internal static void DisableBehaviour(MonoBehaviour mb)
        {
            if (mb.enableSent)
            {
                mb.enableSent = false;
                Send(mb, "OnDisable");
            }
        }

        internal static void StopCoroutines(MonoBehaviour mb)
        {
            foreach (Coroutine c in coroutines)
            {
                if (c.owner == mb)
                {
                    c.done = true;
                }
            }
        }

        internal static void DestroyNow(Object o)
        {
            if (o == null)
            {
                return;
            }
            GameObject go = o as GameObject;
            Component component = o as Component;
            if (go != null)
            {
                DestroyGameObject(go);
            }
            else if (o is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
            }
            else if (component != null)
            {
                DestroyComponent(component);
            }
            else
            {
                o.destroyed = true;
            }
        }

        static void DestroyGameObject(GameObject go)
        {
            if (go.destroyed)
            {
                return;
            }
            if (go.isAsset)
            {
                Debug.LogError("Destroying assets is not permitted to avoid data loss.");
                return;
            }
            if (go.activeInHierarchy)
            {
                Sleep(go);
            }
            SendDestroy(go);
            MarkDestroyed(go);
            Transform parent = go.transform.parent;
            if (parent != null)
            {
                parent.children.Remove(go.transform);
            }
        }

        static void SendDestroy(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && mb.awoken && !mb.destroyed)
                {
                    Send(mb, "OnDestroy");
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                SendDestroy(child.gameObject);
            }
        }

        static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            foreach (Component c in go.components)
            {
                c.destroyed = true;
            }
            foreach (Transform child in go.transform.children)
            {
                MarkDestroyed(child.gameObject);
            }
        }

        static void DestroyComponent(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null)
            {
                DisableBehaviour(mb);
                StopCoroutines(mb);
                if (mb.awoken)
                {
                    Send(mb, "OnDestroy");
                }
            }
            c.destroyed = true;
            c.gameObject.components.Remove(c);
        }

        /// <summary>Starts a coroutine and runs it to its first yield; null (with an error) on an inactive object.</summary>
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine(owner, routine);
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        static void Advance(Coroutine c)
        {
            bool more;
            try
            {
                more = c.routine.MoveNext();
            }
            catch (Exception e)
            {
                LogException(e);
                more = false;
            }
            if (!more)
            {
                c.done = true;
                Coroutine waiter = c.waiter;
                if (waiter != null && !waiter.done && waiter.waitFor == c)
                {
                    waiter.waitFor = null;
                    Advance(waiter);
                }
                return;
            }
            object y = c.routine.Current;
            c.waitUntil = -1;
            c.waitFrame = Time.frameCount;
            WaitForSeconds seconds = y as WaitForSeconds;
            Coroutine other = y as Coroutine;
            if (seconds != null)
            {
                c.waitUntil = Time.time + seconds.seconds;
            }
            else if (y is IEnumerator)
            {
                other = StartCoroutine(c.owner, (IEnumerator)y);
            }
            if (other != null && !other.done)
            {
                other.waiter = c;
                c.waitFor = other;
            }
        }

        /// <summary>Sends a message (found by name, any visibility) if the behaviour's type has it.</summary>
        internal static void Send(MonoBehaviour mb, string message, object arg = null)
        {
            MethodInfo m = FindMethod(mb.GetType(), message);
            if (m != null)
            {
                IEnumerator routine = Call(mb, m, arg) as IEnumerator;
                if (routine != null)
                {
                    StartCoroutine(mb, routine);
                }
            }
        }

        /// <summary>Calls a script method; an exception is printed with Debug.LogError, as the engine does.</summary>
        internal static object Call(MonoBehaviour mb, MethodInfo m, object arg)
        {
            ParameterInfo[] ps = m.GetParameters();
            object[] args = null;
            if (ps.Length == 1)
            {
                Type t = ps[0].ParameterType;
                args = new object[] { arg ?? (t.IsValueType ? Activator.CreateInstance(t) : null) };
            }
            try
            {
                return m.Invoke(mb, args);
            }
            catch (TargetInvocationException e)
            {
                LogException(e.InnerException);
                return null;
            }
        }

        /// <summary>Prints an exception from a script with Debug.LogError, without the reflection frames.</summary>
        static void LogException(Exception e)
        {
            List<string> lines = new List<string>(e.ToString().Split('\n'));
            lines.RemoveAll(line => line.Contains(" System.Reflection."));
            Debug.LogError(string.Join("\n", lines).TrimEnd());
        }

        /// <summary>A script method by name with at most one parameter, searched through the base classes (cached).</summary>
        internal static MethodInfo FindMethod(Type type, string name)
        {
            Dictionary<string, MethodInfo> byName;
            if (!methods.TryGetValue(type, out byName))
            {
                byName = new Dictionary<string, MethodInfo>();
                methods[type] = byName;
            }
            MethodInfo found;
            if (byName.TryGetValue(name, out found))
            {
                return found;
            }
            for (Type k = type; found == null && k != null && k != typeof(MonoBehaviour); k = k.BaseType)
            {
                foreach (MethodInfo m in k.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (m.Name == name && m.GetParameters().Length <= 1)
                    {
                        found = m;
                        break;
                    }
                }
            }
            byName[name] = found;
            return found;
        }
    }

    /// <summary>A pending Invoke or InvokeRepeating.</summary>
    internal class InvokeCall
    {
        internal MonoBehaviour owner;
        internal string method;
        internal float due;
        internal float repeat;
        internal bool cancelled;
    }
}
