// Stand-in only (Unity has no such class): StandIn is what the Unity player does for the scripts (frame
// loop, scene builders, input, contacts, reset between tests); Engine is the core behind it and behind
// the Unity-side classes (lifecycle messages, coroutines, destroys, scene loads).
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>Calls that the host and the tests make in place of the Unity player.</summary>
    public static class StandIn
    {
        public const float FrameTime = 1f / 60f;

        /// <summary>Exceptions thrown by messages and coroutines, caught and printed as Unity logs them.</summary>
        public static int ExceptionCount;

        /// <summary>Ends the current world and puts every engine setting back to its start value.</summary>
        public static void Reset() { Engine.Reset(); }

        /// <summary>The PlayerPrefs file; setting it reloads PlayerPrefs from that file.</summary>
        public static string PrefsPath
        {
            get { return PlayerPrefs.path; }
            set { PlayerPrefs.path = value; PlayerPrefs.Load(); }
        }

        /// <summary>Registers the builder of the next build index (0, 1, 2, ...).</summary>
        public static void AddScene(Action builder) { Engine.scenes.Add(builder); }

        /// <summary>One frame: Starts, FixedUpdate, Update, coroutines, LateUpdate, destroys, scene load.</summary>
        public static void Frame() { Engine.Frame(); }

        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds * 60.0);
            for (int i = 0; i < frames; i++) Frame();
        }

        public static void SetMousePosition(Vector3 screenPoint) { Input.mouse = screenPoint; }

        /// <summary>GetMouseButtonDown is true during the next frame, GetMouseButton until the release.</summary>
        public static void PressMouse(int button) { Input.held[button] = true; Input.down[button] = true; }

        /// <summary>GetMouseButtonUp is true during the next frame.</summary>
        public static void ReleaseMouse(int button) { Input.held[button] = false; Input.up[button] = true; }

        /// <summary>GetKeyDown is true during the next frame.</summary>
        public static void PressKey(KeyCode key) { Input.keys.Add(key); }

        /// <summary>Read by EventSystem.IsPointerOverGameObject.</summary>
        public static bool PointerOverUI { get; set; }

        public static void Contact(Collider2D a, Collider2D b)
        {
            Contact(a, b, Object.IsNull(b) ? Vector2.zero : (Vector2)b.transform.position);
        }

        /// <summary>
        /// One contact as physics would report it: each side (and its body's object, if another) gets
        /// OnCollisionEnter2D with the other as collider, unless the pair is ignored or a collider is
        /// missing, disabled or inactive.
        /// </summary>
        public static void Contact(Collider2D a, Collider2D b, Vector2 point)
        {
            if (!Usable(a) || !Usable(b) || Physics2D.GetIgnoreCollision(a, b)) return;
            Deliver(a, b, point);
            Deliver(b, a, point);
        }

        static bool Usable(Collider2D c) { return !Object.IsNull(c) && c.enabled && c.gameObject.activeInHierarchy; }

        static void Deliver(Collider2D self, Collider2D other, Vector2 point)
        {
            Rigidbody2D body = self.attachedRigidbody;
            Collision2D collision = new Collision2D
            {
                collider = other, otherCollider = self, rigidbody = other.attachedRigidbody,
                transform = other.transform, gameObject = other.gameObject,
                contacts = new[] { new ContactPoint2D { point = point } }
            };
            Engine.SendToObject(self.gameObject, "OnCollisionEnter2D", collision);
            if (body && body.gameObject != self.gameObject) Engine.SendToObject(body.gameObject, "OnCollisionEnter2D", collision);
        }

        public static bool DebugBuild { get { return Debug.isDebugBuild; } set { Debug.isDebugBuild = value; } }
        public static bool QuitRequested { get { return Application.quitRequested; } }
        public static List<string> OpenedUrls { get { return Application.openedUrls; } }
        public static SystemLanguage SystemLanguage { get { return Application.systemLanguage; } set { Application.systemLanguage = value; } }

        public static void SendApplicationPause(bool paused) { Engine.SendToAll("OnApplicationPause", paused); }

        public static int ScreenWidth { set { Screen.width = value; } }

        /// <summary>A blank sprite whose bounds are centred on 0 with the given size.</summary>
        public static Sprite CreateSprite(string name, float width = 1, float height = 1)
        {
            return new Sprite(new Bounds(Vector3.zero, new Vector3(width, height, 0))) { name = name };
        }

        public static AudioClip CreateClip(string name) { return new AudioClip { name = name }; }

        /// <summary>The state last played, null before any Play.</summary>
        public static string AnimatorState(Animator a) { return a.state; }

        /// <summary>Every clip handed to PlayOneShot, in order.</summary>
        public static List<AudioClip> OneShots(AudioSource source) { return source.oneShots; }
    }

    /// <summary>The engine core: object registry, lifecycle, messages, coroutines, destroys, scene loads.</summary>
    internal static class Engine
    {
        internal static readonly List<Object> live = new List<Object>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Action> scenes = new List<Action>();
        internal static readonly Queue<int> loads = new Queue<int>();
        static readonly List<MonoBehaviour> pendingStarts = new List<MonoBehaviour>();
        static readonly List<Object> destroyQueue = new List<Object>();
        static readonly Dictionary<(Type, string, int, Type), MethodInfo> methods = new Dictionary<(Type, string, int, Type), MethodInfo>();
        static readonly Dictionary<MethodInfo, int> parameterCounts = new Dictionary<MethodInfo, int>();
        static bool dirty;

        internal static void Frame()
        {
            Time.BeginFrame();
            RunStarts();
            Broadcast("FixedUpdate");
            Broadcast("Update");
            foreach (Coroutine co in coroutines.ToArray())
                if (!co.done && !co.owner.destroyed && co.owner.go.activeInHierarchy && co.Ready()) Step(co);
            Broadcast("LateUpdate");
            ProcessDestroys();
            for (int n = loads.Count; n > 0; n--) Load(loads.Dequeue());
            Input.EndFrame();
            coroutines.RemoveAll(c => c.done);
            if (dirty)
            {
                live.RemoveAll(o => o.destroyed);
                behaviours.RemoveAll(b => b.destroyed);
                dirty = false;
            }
        }

        // Every Start pending when the frame begins; components added meanwhile start next frame.
        static void RunStarts()
        {
            MonoBehaviour[] pending = pendingStarts.ToArray();
            pendingStarts.Clear();
            foreach (MonoBehaviour mb in pending)
            {
                mb.pendingStart = false;
                if (mb.destroyed || mb.started || !mb.enabledState) continue;
                mb.started = true;
                Send(mb, "Start");
            }
        }

        static void Broadcast(string message)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (!mb.destroyed && mb.started && mb.enabledState) Send(mb, message);
        }

        internal static void SendToAll(string message, object arg)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (!mb.destroyed && mb.awoken && mb.go.activeInHierarchy) Send(mb, message, arg);
        }

        /// <summary>Every script on the object, disabled ones too (as Unity does for physics messages).</summary>
        internal static void SendToObject(GameObject go, string message, object arg)
        {
            if (Object.IsNull(go)) return;
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed && go.activeInHierarchy) Send(mb, message, arg);
        }

        /// <summary>Calls the message if the script has it; an exception is printed and counted.</summary>
        internal static void Send(MonoBehaviour mb, string message, params object[] args)
        {
            MethodInfo m = FindMethod(mb.GetType(), message, args.Length, null);
            if (m == null) return;
            try
            {
                m.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, parameterCounts[m] == 0 ? null : args, null);
            }
            catch (Exception e)
            {
                Report(mb.GetType().Name, message, e);
            }
        }

        internal static void Report(string type, string message, Exception e)
        {
            StandIn.ExceptionCount++;
            Console.Error.WriteLine("Exception in " + type + "." + message + ": " + e.Message);
            string stack = e.StackTrace;
            if (!string.IsNullOrEmpty(stack)) Console.Error.WriteLine("  " + stack.Split('\n')[0].Trim());
        }

        /// <summary>
        /// A method of that name declared by the script class or its bases (private too), taking the
        /// given number of arguments or none; cached per type.
        /// </summary>
        internal static MethodInfo FindMethod(Type type, string name, int argCount, Type returnType)
        {
            var key = (type, name, argCount, returnType);
            if (methods.TryGetValue(key, out MethodInfo found)) return found;
            const BindingFlags flags = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(flags))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    if (returnType != null && !returnType.IsAssignableFrom(m.ReturnType)) continue;
                    int n = m.GetParameters().Length;
                    if (n == argCount || (n == 0 && found == null)) found = m;
                    parameterCounts[m] = n;
                }
            }
            methods[key] = found;
            return found;
        }

        internal static void Attach(GameObject go, Component c)
        {
            c.go = go;
            go.components.Add(c);
            if (c is MonoBehaviour mb) behaviours.Add(mb);
        }

        internal static void AwakeAndEnable(MonoBehaviour mb)
        {
            if (!mb.awoken)
            {
                mb.awoken = true;
                Send(mb, "Awake");
            }
            if (mb.destroyed || !mb.enabledFlag || mb.enabledState || !mb.go.activeInHierarchy) return;
            mb.enabledState = true;
            if (!mb.started && !mb.pendingStart)
            {
                mb.pendingStart = true;
                pendingStarts.Add(mb);
            }
            Send(mb, "OnEnable");
        }

        /// <summary>The object became active in the hierarchy: Awake and OnEnable, object by object, depth-first.</summary>
        internal static void Activate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (go.destroyed || !go.activeInHierarchy) return;
                if (c is MonoBehaviour mb && !mb.destroyed) AwakeAndEnable(mb);
            }
            foreach (Transform child in go.transform.children.ToArray())
                if (child.go.activeFlag && go.activeInHierarchy && ReferenceEquals(child.parentT, go.transform)) Activate(child.go);
        }

        /// <summary>The object became inactive: its scripts' coroutines stop and enabled ones get OnDisable.</summary>
        internal static void Deactivate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (go.activeInHierarchy) return;
                if (!(c is MonoBehaviour mb) || mb.destroyed) continue;
                mb.StopAllCoroutines();
                SendOnDisable(mb);
            }
            foreach (Transform child in go.transform.children.ToArray())
                if (child.go.activeFlag && !go.activeInHierarchy) Deactivate(child.go);
        }

        internal static void EnabledChanged(MonoBehaviour mb)
        {
            if (mb.destroyed || mb.go == null || !mb.awoken || !mb.go.activeInHierarchy) return;
            if (mb.enabledFlag) AwakeAndEnable(mb);
            else SendOnDisable(mb);
        }

        // OnDisable, if OnEnable was the last of the two the script got.
        static void SendOnDisable(MonoBehaviour mb)
        {
            if (!mb.enabledState) return;
            mb.enabledState = false;
            Send(mb, "OnDisable");
        }

        /// <summary>Runs the coroutine up to its next yield (null, WaitForSeconds, WaitForSecondsRealtime), or its end.</summary>
        internal static void Step(Coroutine co)
        {
            bool more;
            try { more = co.routine.MoveNext(); }
            catch (Exception e)
            {
                Report(co.owner.GetType().Name, co.routine.GetType().Name, e);
                co.Stop();
                return;
            }
            if (co.done) return;
            if (!more) { co.Stop(); return; }
            object y = co.routine.Current;
            co.waitFrame = Time.frameCount;
            co.resumeTime = co.resumeRealtime = -1;
            if (y is WaitForSeconds w) co.resumeTime = Time.timeD + w.seconds;
            else if (y is WaitForSecondsRealtime r) co.resumeRealtime = Time.unscaledTimeD + r.waitTime;
        }

        internal static void QueueDestroy(Object o)
        {
            if (Object.IsNull(o) || o.destroyQueued) return;
            if (o is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
                return;
            }
            o.destroyQueued = true;
            destroyQueue.Add(o);
        }

        static void ProcessDestroys()
        {
            while (destroyQueue.Count > 0)
            {
                Object[] batch = destroyQueue.ToArray();
                destroyQueue.Clear();
                foreach (Object o in batch) DestroyNow(o);
            }
        }

        /// <summary>
        /// Destroys at once: a GameObject with its children (first OnDisable of all enabled scripts,
        /// then OnDestroy of all awoken ones), a component alone, or an asset.
        /// </summary>
        internal static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject go)
            {
                List<MonoBehaviour> scripts = new List<MonoBehaviour>();
                foreach (GameObject g in Tree(go))
                    foreach (Component c in g.components) if (c is MonoBehaviour mb && !mb.destroyed) scripts.Add(mb);
                foreach (MonoBehaviour mb in scripts)
                {
                    mb.StopAllCoroutines();
                    SendOnDisable(mb);
                }
                foreach (MonoBehaviour mb in scripts) if (mb.awoken && !mb.destroyed) Send(mb, "OnDestroy");
                if (go.destroyed) return;
                go.transform.SetParentRaw(null);
                foreach (GameObject g in Tree(go))
                {
                    foreach (Component c in g.components) Kill(c);
                    Kill(g);
                }
            }
            else if (o is Component component)
            {
                if (component is MonoBehaviour mb)
                {
                    mb.StopAllCoroutines();
                    SendOnDisable(mb);
                    if (mb.awoken && !mb.destroyed) Send(mb, "OnDestroy");
                }
                component.go?.components.Remove(component);
                Kill(component);
            }
            else Kill(o);
        }

        static void Kill(Object o)
        {
            o.destroyed = true;
            dirty = true;
            if (o is MonoBehaviour mb) mb.StopAllCoroutines();
        }

        static List<GameObject> Tree(GameObject root)
        {
            List<GameObject> list = new List<GameObject> { root };
            for (int i = 0; i < list.Count; i++)
                foreach (Transform child in list[i].transform.children) list.Add(child.go);
            return list;
        }

        /// <summary>Live objects of the type in creation order; unless all, only those active in the hierarchy.</summary>
        internal static List<Object> FindLive(Type type, bool all)
        {
            List<Object> found = new List<Object>();
            foreach (Object o in live)
            {
                if (o.destroyed || !type.IsInstanceOfType(o)) continue;
                if (!all)
                {
                    GameObject go = o as GameObject ?? (o as Component)?.go;
                    if (go == null || !go.activeInHierarchy) continue;
                }
                found.Add(o);
            }
            return found;
        }

        static List<GameObject> Roots(bool keptToo)
        {
            List<GameObject> roots = new List<GameObject>();
            foreach (Object o in live)
                if (o is GameObject g && !g.destroyed && g.transform.parentT == null && (keptToo || !g.keep)) roots.Add(g);
            return roots;
        }

        /// <summary>Destroys every root not kept, runs the builder, then raises sceneLoaded.</summary>
        static void Load(int index)
        {
            foreach (GameObject root in Roots(false)) DestroyNow(root);
            try { scenes[index](); }
            catch (Exception e) { Report("Scene" + index, "Build", e); }
            SceneManager.RaiseLoaded(new Scene(index));
        }

        internal static void Reset()
        {
            for (int round = 0; round < 10; round++)
            {
                destroyQueue.Clear();
                List<GameObject> roots = Roots(true);
                if (roots.Count == 0) break;
                foreach (GameObject root in roots) DestroyNow(root);
            }
            foreach (Object o in live) o.destroyed = true;
            foreach (Coroutine co in coroutines) co.done = true;
            live.Clear();
            behaviours.Clear();
            pendingStarts.Clear();
            coroutines.Clear();
            destroyQueue.Clear();
            scenes.Clear();
            loads.Clear();
            dirty = false;
            SceneManager.ClearLoaded();
            EventSystem.current = null;
            Physics2D.ignored.Clear();
            Time.Reset();
            Input.Reset();
            StandIn.PointerOverUI = false;
            StandIn.ExceptionCount = 0;
            Debug.isDebugBuild = false;
            Application.Reset();
            Screen.width = 1920;
            PlayerPrefs.Load();
        }
    }
}
