// Stand-in for the Unity player loop: UnityEngine.StandIn.Engine is the host's handle (not a Unity API). It keeps every
// GameObject, calls the lifecycle messages, runs frames on virtual time, loads registered scenes, and feeds input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine.StandIn
{
    public static class Engine
    {
        static readonly List<GameObject> all = new List<GameObject>();
        static readonly List<KeyValuePair<Object, float>> timedDestroys = new List<KeyValuePair<Object, float>>();
        static readonly List<Object> pendingDestroys = new List<Object>();
        static readonly Dictionary<string, MethodInfo> methodCache = new Dictionary<string, MethodInfo>();
        static bool started;

        public static bool IsQuitting { get; private set; }
        public static bool IsPaused { get; private set; }

        /// <summary>Folder PlayerPrefs are saved in (Application.persistentDataPath).</summary>
        public static string PersistentDataPath
        {
            get { return Application.persistentPath; }
            set { Application.persistentPath = value; PlayerPrefs.Reload(); }
        }

        /// <summary>Folder Resources.Load reads files from.</summary>
        public static string ResourcesPath { get; set; }

        /// <summary>Folder Application.streamingAssetsPath / dataPath point to.</summary>
        public static string DataPath { get; set; }

        // ---- scenes ----
        public static void RegisterScene(int index, string name, Action build) { Scenes.Register(index, name, build); }

        public static void LoadFirstScene()
        {
            Scenes.LoadNow(Scenes.FirstIndex(), LoadSceneMode.Single, null);
        }

        public static void Start() { LoadFirstScene(); }

        // ---- frames ----
        /// <summary>One frame; input (a touch, a typed text) is handed over where Unity's event system reads it: in the
        /// frame's update, after the Starts of what the frames before created.</summary>
        public static void Step(Action input = null)
        {
            if (IsQuitting) return;
            if (started) Time.Advance();
            started = true;
            PollRequests();
            Scenes.RunPendingLoads();
            RunStarts();
            if (input != null) input();
            ForEachBehaviour(b => b.started, "Update");
            Invokes.Run();
            Coroutines.RunFrame();
            RunStarts();
            ForEachBehaviour(b => b.started, "LateUpdate");
            Coroutines.RunEndOfFrame();
            RunDestroys();
            Input.EndFrame();
        }

        public static void RunSeconds(float seconds)
        {
            float end = Time.unscaledTime + seconds;
            while (Time.unscaledTime < end && !IsQuitting) Step();
        }

        public static bool RunUntil(Func<bool> condition, float maxSeconds)
        {
            float end = Time.unscaledTime + maxSeconds;
            while (!condition())
            {
                if (IsQuitting || Time.unscaledTime >= end) return condition();
                Step();
            }
            return true;
        }

        /// <summary>The key reads as down, held and up (GetKeyDown/GetKey/GetKeyUp) during the next frame.</summary>
        public static void PressKey(KeyCode key) { Input.Press(key); }

        /// <summary>A mouse button goes down (GetMouseButtonDown next frame) or up (GetMouseButtonUp next frame).</summary>
        public static void SetMouseButton(int button, bool down) { Input.SetMouseButton(button, down); }

        /// <summary>A mouse click on a collider's object: OnMouseDown, OnMouseUp, OnMouseUpAsButton on its behaviours.</summary>
        public static void ClickObject(GameObject go)
        {
            if (!go || !go.activeInHierarchy) return;
            // All three messages are sent at once, with no check for a collider or the mouse,
            // whereas Unity raycasts from the mouse and sends OnMouseDown and OnMouseUp as the
            // button goes down and up, and OnMouseUpAsButton only if it is released over the same
            // collider.
            go.SendMessage("OnMouseDown", SendMessageOptions.DontRequireReceiver);
            go.SendMessage("OnMouseUp", SendMessageOptions.DontRequireReceiver);
            go.SendMessage("OnMouseUpAsButton", SendMessageOptions.DontRequireReceiver);
        }

        public static void Pause(bool paused)
        {
            IsPaused = paused;
            foreach (var b in AllBehaviours().ToArray()) if (b.gameObject.activeInHierarchy) SendTo(b, "OnApplicationPause", paused);
            foreach (var b in AllBehaviours().ToArray()) if (b.gameObject.activeInHierarchy) SendTo(b, "OnApplicationFocus", !paused);
        }

        public static void Quit()
        {
            if (IsQuitting) return;
            foreach (var b in AllBehaviours().ToArray()) if (b.gameObject.activeInHierarchy) SendTo(b, "OnApplicationQuit", null);
            Application.RaiseQuitting();
            PlayerPrefs.Save();
            IsQuitting = true;
        }

        public static void Reset()
        {
            // an OnDestroy may create an object (a lazy helper): destroy until none is left alive
            while (all.Exists(go => go && go.transform.parent == null))
            {
                foreach (var go in all.ToArray()) if (go && go.transform.parent == null) go.DestroyNow();
            }
            all.Clear();
            timedDestroys.Clear();
            requests.Clear();
            pendingDestroys.Clear();
            Coroutines.Clear();
            Invokes.Clear();
            Scenes.Clear();
            Time.Reset();
            Input.Reset();
            PlayerPrefs.ClearMemory();
            Application.ClearEvents();
            SceneManager.ClearEvents();
            deferDepth = 0;
            IsQuitting = false;
            IsPaused = false;
            started = false;
        }

        // ---- web requests ----
        static readonly List<KeyValuePair<UnityEngine.Networking.UnityWebRequest, System.Diagnostics.Stopwatch>> requests =
            new List<KeyValuePair<UnityEngine.Networking.UnityWebRequest, System.Diagnostics.Stopwatch>>();

        /// <summary>Real seconds the frames wait, in all, for one HTTP request's reply (virtual time would
        /// otherwise run out long before a real reply comes); past that the request just stays pending.</summary>
        public static float NetworkWaitSeconds { get; set; } = 10f;

        internal static void TrackRequest(UnityEngine.Networking.UnityWebRequest r)
        {
            requests.Add(new KeyValuePair<UnityEngine.Networking.UnityWebRequest, System.Diagnostics.Stopwatch>(r, System.Diagnostics.Stopwatch.StartNew()));
        }

        static void PollRequests()
        {
            foreach (var r in requests.ToArray())
            {
                double left = NetworkWaitSeconds - r.Value.Elapsed.TotalSeconds;
                if (left > 0) r.Key.WaitForReply(TimeSpan.FromSeconds(left));
            }
            requests.RemoveAll(r => r.Key.Deliver());
        }

        /// <summary>A blank prefab asset: not in any scene, never awake or updated; Instantiate gives live copies.
        /// Components and children can be added to it as to any GameObject.</summary>
        public static GameObject CreatePrefab(string name)
        {
            var go = new GameObject(name);
            go.isAsset = true;
            Unregister(go);
            return go;
        }

        // ---- registry ----
        internal static void Register(GameObject go) { all.Add(go); }
        internal static void Unregister(GameObject go) { all.RemoveAll(x => ReferenceEquals(x, go)); }
        internal static IEnumerable<GameObject> AllGameObjects() { return all.ToArray(); }

        static IEnumerable<Behaviour> AllBehaviours()
        {
            foreach (var go in all.ToArray())
                foreach (var c in go.components.ToArray())
                {
                    var b = c as Behaviour;
                    if (b != null && !b.destroyed) yield return b;
                }
        }

        static void RunStarts()
        {
            foreach (var b in AllBehaviours().Where(x => !x.started && x.awoken && x.isActiveAndEnabled).ToArray())
            {
                if (b.started || !b.isActiveAndEnabled) continue;
                b.started = true;
                CallMessage(b, "Start");
            }
        }

        static void ForEachBehaviour(Func<Behaviour, bool> filter, string message)
        {
            foreach (var b in AllBehaviours().ToArray())
                if (b.isActiveAndEnabled && filter(b)) CallMessage(b, message);
        }

        // ---- activation ----
        static int deferDepth;

        /// <summary>Runs a builder the way a scene loads: objects and components it creates get their fields set first;
        /// Awake/OnEnable run for all of them after it returns.</summary>
        public static void Construct(Action build)
        {
            deferDepth++;
            try
            {
                build();
            }
            finally
            {
                deferDepth--;
            }
            if (deferDepth > 0) return;
            foreach (var go in all.ToArray())
                if (go.transform.parent == null && go.activeInHierarchy) Activate(go);
        }

        internal static void Activate(GameObject go)
        {
            if (deferDepth > 0 || !go.activeInHierarchy) return;
            foreach (var c in go.components.ToArray()) AwakeAndEnable(c);
            foreach (var child in go.transform.children.ToArray())
                if (child.gameObject.activeSelf) Activate(child.gameObject);
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (var child in go.transform.children.ToArray())
                if (child.gameObject.activeSelf) Deactivate(child.gameObject);
            foreach (var c in go.components.ToArray())
            {
                DisableIfNotified(c);
                var mb = c as MonoBehaviour;
                if (mb != null) Coroutines.StopAll(mb);
            }
        }

        internal static void AwakeAndEnable(Component c)
        {
            if (deferDepth > 0 || c.destroyed || !c.gameObject.activeInHierarchy) return;
            if (!c.awoken)
            {
                c.awoken = true;
                CallMessage(c, "Awake");
                if (c.destroyed || !c.gameObject.activeInHierarchy) return;
            }
            var b = c as Behaviour;
            if (b != null && b.enabledFlag && !c.enableNotified)
            {
                c.enableNotified = true;
                CallMessage(c, "OnEnable");
            }
        }

        internal static void DisableIfNotified(Component c)
        {
            if (!c.enableNotified) return;
            c.enableNotified = false;
            CallMessage(c, "OnDisable");
        }

        internal static void CallDestroy(Component c)
        {
            if (c.destroyed) return;
            var mb = c as MonoBehaviour;
            if (mb != null)
            {
                Coroutines.StopAll(mb);
                Invokes.Cancel(mb, null);
            }
            if (c.awoken) CallMessage(c, "OnDestroy");
        }

        // ---- destruction ----
        internal static void QueueDestroy(Object obj)
        {
            if (!pendingDestroys.Any(x => ReferenceEquals(x, obj))) pendingDestroys.Add(obj);
        }

        internal static void DestroyLater(Object obj, float when)
        {
            timedDestroys.Add(new KeyValuePair<Object, float>(obj, when));
        }

        static void RunDestroys()
        {
            var due = timedDestroys.Where(p => p.Value <= Time.time).ToArray();
            timedDestroys.RemoveAll(p => p.Value <= Time.time);
            foreach (var p in due) QueueDestroy(p.Key);
            while (pendingDestroys.Count > 0)
            {
                var batch = pendingDestroys.ToArray();
                pendingDestroys.Clear();
                foreach (var o in batch) if (o) o.DestroyNow();
            }
        }

        // ---- messages by reflection ----
        static MethodInfo FindMethod(Type type, string name, int maxParams)
        {
            string key = type.FullName + ":" + name + ":" + maxParams;
            MethodInfo found;
            if (methodCache.TryGetValue(key, out found)) return found;
            for (var t = type; t != null && t != typeof(object) && found == null; t = t.BaseType)
                foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= maxParams)
                    {
                        if (found == null || m.GetParameters().Length < found.GetParameters().Length) found = m;
                    }
            methodCache[key] = found;
            return found;
        }

        /// <summary>Calls a parameterless message (Awake, Start, Update ...) if the object declares it.</summary>
        internal static void CallMessage(object target, string name)
        {
            var m = FindMethod(target.GetType(), name, 0);
            if (m == null) return;
            Run(target, m, null);
        }

        /// <summary>SendMessage: calls the method with the value if it takes one; true if there was a receiver.</summary>
        internal static bool SendTo(object target, string name, object value)
        {
            var m = FindMethod(target.GetType(), name, 1);
            if (m == null) return false;
            Run(target, m, m.GetParameters().Length == 0 ? null : new[] { value });
            return true;
        }

        internal static object InvokeMethod(object target, string name, object value)
        {
            var m = FindMethod(target.GetType(), name, 1);
            if (m == null)
            {
                Debug.LogError("Method '" + name + "' not found on " + target.GetType().Name);
                return null;
            }
            var args = m.GetParameters().Length == 0 ? null : new[] { value };
            try
            {
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        static void Run(object target, MethodInfo m, object[] args)
        {
            object result;
            try
            {
                result = m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return;
            }
            var routine = result as IEnumerator;
            var mb = target as MonoBehaviour;
            // Any message that returns an IEnumerator starts a coroutine here, Awake and Update
            // included, whereas Unity allows this only for some messages such as Start.
            if (routine != null && mb != null && mb.isActiveAndEnabled) Coroutines.Start(mb, routine, m.Name);
        }
    }
}
