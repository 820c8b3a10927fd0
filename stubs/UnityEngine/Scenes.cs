// Stand-in for Unity's engine API (UnityEngine.SceneManagement): scenes are builders the host registers by build index
// and name; loading runs the builder at the start of the next frame (single mode destroys all but DontDestroyOnLoad).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.StandIn;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public struct Scene
    {
        internal int handle;

        public int buildIndex { get { var e = Scenes.ByHandle(handle); return e == null ? -1 : e.index; } }
        public string name { get { var e = Scenes.ByHandle(handle); return e == null ? null : e.name; } }
        /// <summary>
        /// Built from the name rather than read from a scene file, so it is
        /// Assets/Scenes/&lt;name&gt;.unity even for the DontDestroyOnLoad entry.
        /// </summary>
        public string path { get { return name == null ? null : "Assets/Scenes/" + name + ".unity"; } }
        public bool isLoaded { get { return Scenes.IsLoaded(handle); } }

        public bool IsValid() { return handle != 0; }

        public GameObject[] GetRootGameObjects()
        {
            int h = handle;
            return Engine.AllGameObjects().Where(g => g.transform.parent == null && g.sceneHandle.handle == h).ToArray();
        }

        public static bool operator ==(Scene a, Scene b) { return a.handle == b.handle; }
        public static bool operator !=(Scene a, Scene b) { return a.handle != b.handle; }
        public override bool Equals(object o) { return o is Scene && ((Scene)o).handle == handle; }
        public override int GetHashCode() { return handle; }
    }

    public static class SceneManager
    {
        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        public static event Action<Scene> sceneUnloaded;
        /// <summary>
        /// Nothing in SceneManager raises this event, unlike Unity, which raises it when the active
        /// scene changes.
        /// </summary>
        public static event Action<Scene, Scene> activeSceneChanged;

        public static Scene GetActiveScene() { return new Scene { handle = Scenes.ActiveHandle }; }

        public static Scene GetSceneByName(string name)
        {
            foreach (var h in Scenes.LoadedHandles())
                if (Scenes.ByHandle(h).name == name) return new Scene { handle = h };
            return new Scene();
        }

        public static Scene GetSceneByBuildIndex(int index)
        {
            foreach (var h in Scenes.LoadedHandles())
                if (Scenes.ByHandle(h).index == index) return new Scene { handle = h };
            return new Scene();
        }

        public static void LoadScene(int sceneBuildIndex) { LoadScene(sceneBuildIndex, LoadSceneMode.Single); }
        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode) { Scenes.Queue(sceneBuildIndex, mode); }
        public static void LoadScene(string sceneName, LoadSceneMode mode) { Scenes.Queue(Scenes.IndexOf(sceneName), mode); }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) { return LoadSceneAsync(sceneBuildIndex, LoadSceneMode.Single); }
        public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(sceneName, LoadSceneMode.Single); }
        /// <summary>
        /// The load runs in one step at the next RunPendingLoads rather than over several frames as
        /// in Unity.
        /// </summary>
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode) { return Scenes.Queue(sceneBuildIndex, mode); }
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) { return Scenes.Queue(Scenes.IndexOf(sceneName), mode); }

        public static AsyncOperation UnloadSceneAsync(int sceneBuildIndex) { return Scenes.Unload(GetSceneByBuildIndex(sceneBuildIndex)); }
        public static AsyncOperation UnloadSceneAsync(string sceneName) { return Scenes.Unload(GetSceneByName(sceneName)); }
        public static AsyncOperation UnloadSceneAsync(Scene scene) { return Scenes.Unload(scene); }

        internal static void ClearEvents()
        {
            sceneLoaded = null;
            sceneUnloaded = null;
            activeSceneChanged = null;
        }

        internal static void RaiseLoaded(Scene s, LoadSceneMode mode)
        {
            var h = sceneLoaded;
            if (h != null) h(s, mode);
        }

        internal static void RaiseUnloaded(Scene s)
        {
            var h = sceneUnloaded;
            if (h != null) h(s);
        }
    }

    // The registered scene builders and the scenes loaded now.
    internal static class Scenes
    {
        internal class Entry
        {
            public int index;
            public string name;
            public Action build;
        }

        class Pending
        {
            public int index;
            public LoadSceneMode mode;
            public AsyncOperation op;
        }

        static readonly Dictionary<int, Entry> registered = new Dictionary<int, Entry>();
        static readonly Dictionary<int, Entry> loaded = new Dictionary<int, Entry>();
        static readonly List<Pending> pending = new List<Pending>();
        static int nextHandle = 1;

        internal static int ActiveHandle;
        internal const int DontDestroyHandle = -1;

        internal static int RegisteredCount { get { return registered.Count; } }

        internal static void Register(int index, string name, Action build)
        {
            registered[index] = new Entry { index = index, name = name, build = build };
        }

        internal static int FirstIndex() { return registered.Count == 0 ? 0 : registered.Keys.Min(); }

        internal static int IndexOf(string name)
        {
            foreach (var e in registered.Values) if (e.name == name) return e.index;
            return -1;
        }

        internal static Entry ByHandle(int handle)
        {
            Entry e;
            if (handle == DontDestroyHandle) return new Entry { index = -1, name = "DontDestroyOnLoad" };
            return loaded.TryGetValue(handle, out e) ? e : null;
        }

        internal static bool IsLoaded(int handle) { return loaded.ContainsKey(handle); }
        internal static int[] LoadedHandles() { return loaded.Keys.ToArray(); }

        internal static AsyncOperation Queue(int index, LoadSceneMode mode)
        {
            if (!registered.ContainsKey(index))
            {
                Debug.LogError("Scene with build index " + index + " couldn't be loaded because it has not been added to the build settings");
                return null;
            }
            var op = new AsyncOperation();
            pending.Add(new Pending { index = index, mode = mode, op = op });
            return op;
        }

        internal static void RunPendingLoads()
        {
            while (pending.Count > 0)
            {
                var p = pending[0];
                pending.RemoveAt(0);
                LoadNow(p.index, p.mode, p.op);
            }
        }

        internal static void LoadNow(int index, LoadSceneMode mode, AsyncOperation op)
        {
            Entry entry;
            if (!registered.TryGetValue(index, out entry)) throw new InvalidOperationException("No scene registered at build index " + index);
            if (mode == LoadSceneMode.Single)
            {
                foreach (var go in Engine.AllGameObjects())
                {
                    if (go.transform.parent != null || go.dontDestroyOnLoad || !go) continue;
                    go.DestroyNow();
                }
                foreach (var h in loaded.Keys.ToArray())
                {
                    var old = new Scene { handle = h };
                    loaded.Remove(h);
                    SceneManager.RaiseUnloaded(old);
                }
            }
            int handle = nextHandle++;
            loaded[handle] = entry;
            var scene = new Scene { handle = handle };
            int previousActive = ActiveHandle;
            // the builder's objects belong to the new scene; an additive load leaves the active scene as it was
            ActiveHandle = handle;
            Time.LevelLoaded();
            Engine.Construct(entry.build);
            if (mode == LoadSceneMode.Additive && previousActive != 0 && loaded.ContainsKey(previousActive)) ActiveHandle = previousActive;
            if (op != null) op.Complete();
            SceneManager.RaiseLoaded(scene, mode);
        }

        /// <summary>
        /// Unloading happens at once and is allowed even for the last loaded scene, which leaves
        /// the active handle at 0, whereas Unity refuses to unload the last scene.
        /// </summary>
        internal static AsyncOperation Unload(Scene scene)
        {
            var op = new AsyncOperation();
            if (!scene.isLoaded) return null;
            foreach (var go in scene.GetRootGameObjects()) go.DestroyNow();
            loaded.Remove(scene.handle);
            if (ActiveHandle == scene.handle) ActiveHandle = loaded.Count > 0 ? loaded.Keys.First() : 0;
            SceneManager.RaiseUnloaded(scene);
            op.Complete();
            return op;
        }

        internal static void Clear()
        {
            registered.Clear();
            loaded.Clear();
            pending.Clear();
            ActiveHandle = 0;
        }
    }
}
