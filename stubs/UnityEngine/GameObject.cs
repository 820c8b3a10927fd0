// Stand-in for Unity's engine API (UnityEngine.GameObject): components, activation with Awake/OnEnable/OnDisable,
// tags, Find, SendMessage, and cloning of a tree for Object.Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool dontDestroyOnLoad;
        internal bool isAsset;
        internal Scene sceneHandle;
        bool activeFlag = true;
        Transform transformComp;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, new Type[0]) { }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            sceneHandle = SceneManager.GetActiveScene();
            Engine.Register(this);
            transformComp = new Transform();
            AttachComponent(transformComp);
            foreach (var t in components) AddComponent(t);
        }

        GameObject(string name, bool active)
        {
            this.name = name;
            activeFlag = active;
            sceneHandle = SceneManager.GetActiveScene();
            Engine.Register(this);
            transformComp = new Transform();
            AttachComponent(transformComp);
        }

        public Transform transform { get { return transformComp; } }
        public GameObject gameObject { get { return this; } }
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public Scene scene { get { return sceneHandle; } }

        public bool activeSelf { get { return activeFlag; } }
        [Obsolete] public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

        public bool activeInHierarchy
        {
            get
            {
                if (destroyed || !activeFlag) return false;
                var p = transformComp.parent;
                return p == null ? !isAsset : p.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (destroyed || activeFlag == value) return;
            if (value)
            {
                activeFlag = true;
                if (activeInHierarchy) Engine.Activate(this);
            }
            else
            {
                bool was = activeInHierarchy;
                activeFlag = false;
                if (was) Engine.Deactivate(this);
            }
        }

        internal void SetActiveFlagSilently(bool value) { activeFlag = value; }

        public bool CompareTag(string tag) { return this.tag == tag; }

        // ---- components ----
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type componentType)
        {
            if (componentType == typeof(Transform)) return transformComp;
            if (typeof(RectTransform).IsAssignableFrom(componentType))
            {
                if (transformComp is RectTransform) return transformComp;
                var rt = (RectTransform)Activator.CreateInstance(componentType, true);
                transformComp.MoveTo(rt);
                components[components.IndexOf(transformComp)] = rt;
                rt.gameObject = this;
                transformComp = rt;
                return rt;
            }
            foreach (var attr in componentType.GetCustomAttributes(typeof(RequireComponent), true).Cast<RequireComponent>())
            {
                foreach (var req in new[] { attr.m_Type0, attr.m_Type1, attr.m_Type2 })
                    if (req != null && !req.IsAbstract && GetComponent(req) == null) AddComponent(req);
            }
            var c = (Component)Activator.CreateInstance(componentType, true);
            AttachComponent(c);
            if (activeInHierarchy) Engine.AwakeAndEnable(c);
            return c;
        }

        void AttachComponent(Component c)
        {
            c.gameObject = this;
            components.Add(c);
        }

        internal void RemoveComponent(Component c) { components.RemoveAll(x => ReferenceEquals(x, c)); }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            foreach (var c in components)
                if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }

        public Component GetComponent(string type)
        {
            foreach (var c in components)
                if (!c.destroyed && (c.GetType().Name == type || c.GetType().FullName == type)) return c;
            return null;
        }

        public T[] GetComponents<T>() { return GetComponents(typeof(T)).Cast<T>().ToArray(); }
        public void GetComponents<T>(List<T> results) { results.Clear(); results.AddRange(GetComponents<T>()); }

        public Component[] GetComponents(Type type)
        {
            return components.Where(c => !c.destroyed && type.IsInstanceOfType(c)).ToArray();
        }

        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive) { return (T)(object)GetComponentInChildren(typeof(T), includeInactive); }
        public Component GetComponentInChildren(Type type) { return GetComponentInChildren(type, false); }

        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            return GetComponentsInChildren(type, includeInactive).FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray(); }
        public void GetComponentsInChildren<T>(List<T> results) { results.Clear(); results.AddRange(GetComponentsInChildren<T>(false)); }
        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results) { results.Clear(); results.AddRange(GetComponentsInChildren<T>(includeInactive)); }
        public Component[] GetComponentsInChildren(Type type) { return GetComponentsInChildren(type, false); }

        public Component[] GetComponentsInChildren(Type type, bool includeInactive)
        {
            var result = new List<Component>();
            CollectInChildren(this, type, includeInactive, result);
            return result.ToArray();
        }

        bool ActiveInAsset()
        {
            var p = transformComp.parent;
            return !destroyed && activeFlag && (p == null ? isAsset : p.gameObject.ActiveInAsset());
        }

        static void CollectInChildren(GameObject go, Type type, bool includeInactive, List<Component> result)
        {
            if (go.destroyed) return;
            // a prefab asset's tree is searched by its objects' own active flags, as Unity does
            if (!includeInactive && !(go.activeInHierarchy || go.ActiveInAsset())) return;
            result.AddRange(go.GetComponents(type));
            foreach (var child in go.transform.children.ToArray()) CollectInChildren(child.gameObject, type, includeInactive, result);
        }

        public T GetComponentInParent<T>() { return (T)(object)GetComponentInParent(typeof(T)); }
        public T GetComponentInParent<T>(bool includeInactive) { return (T)(object)GetComponentsInParent(typeof(T), includeInactive).FirstOrDefault(); }

        public Component GetComponentInParent(Type type)
        {
            return GetComponentsInParent(type, false).FirstOrDefault();
        }

        public T[] GetComponentsInParent<T>() { return GetComponentsInParent<T>(false); }
        public T[] GetComponentsInParent<T>(bool includeInactive) { return GetComponentsInParent(typeof(T), includeInactive).Cast<T>().ToArray(); }
        public void GetComponentsInParent<T>(bool includeInactive, List<T> results) { results.Clear(); results.AddRange(GetComponentsInParent<T>(includeInactive)); }

        public Component[] GetComponentsInParent(Type type, bool includeInactive)
        {
            var result = new List<Component>();
            for (var t = transform; t != null; t = t.parent)
                if (includeInactive || t.gameObject.activeInHierarchy) result.AddRange(t.gameObject.GetComponents(type));
            return result.ToArray();
        }

        // ---- finding ----
        public static GameObject Find(string name)
        {
            if (name == null) return null;
            var parts = name.Trim('/').Split('/');
            bool rooted = name.StartsWith("/");
            foreach (var go in Engine.AllGameObjects())
            {
                if (!go.activeInHierarchy || go.name != parts[0]) continue;
                if (rooted && go.transform.parent != null) continue;
                if (parts.Length == 1) return go;
                var t = go.transform.Find(string.Join("/", parts.Skip(1)));
                if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
            }
            return null;
        }

        /// <summary>
        /// A tag that is not defined gives an empty array here, because no list of defined tags is
        /// checked. Unity instead throws a UnityException for an undefined tag. As in Unity, only
        /// objects active in the hierarchy are matched.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Engine.AllGameObjects().Where(g => g.activeInHierarchy && g.tag == tag).ToArray();
        }

        // ---- messages ----
        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (var c in components.ToArray())
                if (!c.destroyed && Engine.SendTo(c, methodName, value)) received = true;
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public void SendMessageUpwards(string methodName) { SendMessageUpwards(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessageUpwards(string methodName, object value) { SendMessageUpwards(methodName, value, SendMessageOptions.RequireReceiver); }

        /// <summary>
        /// The options argument is ignored. Each object up the parent chain is sent the message
        /// with DontRequireReceiver, so nothing is logged when no component receives it. Unity logs
        /// an error in that case under RequireReceiver.
        /// </summary>
        public void SendMessageUpwards(string methodName, object value, SendMessageOptions options)
        {
            for (var t = transform; t != null; t = t.parent) t.gameObject.SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
        }

        public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void BroadcastMessage(string methodName, object parameter) { BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver); }
        public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }

        /// <summary>
        /// Each object in the tree is sent the message with DontRequireReceiver, and options is
        /// only passed on to the children. So no error is ever logged when nothing in the tree
        /// receives the message, unlike Unity, which logs one under RequireReceiver.
        /// </summary>
        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
        {
            if (!activeInHierarchy) return;
            SendMessage(methodName, parameter, SendMessageOptions.DontRequireReceiver);
            foreach (var child in transform.children.ToArray()) child.gameObject.BroadcastMessage(methodName, parameter, options);
        }

        // ---- destruction ----
        internal override void DestroyNow()
        {
            if (destroyed) return;
            if (activeInHierarchy) Engine.Deactivate(this);
            DestroyTree();
            transform.DetachFromParent();
        }

        void DestroyTree()
        {
            foreach (var child in transform.children.ToArray()) child.gameObject.DestroyTree();
            foreach (var c in components.ToArray()) Engine.CallDestroy(c);
            destroyed = true;
            foreach (var c in components) c.destroyed = true;
            Engine.Unregister(this);
        }

        // ---- cloning for Instantiate ----
        internal static GameObject CloneTree(GameObject original, Dictionary<Object, Object> map)
        {
            var pairs = new List<KeyValuePair<Component, Component>>();
            var root = CloneNode(original, map, pairs);
            root.clonedActive = original.activeSelf;
            root.activeFlag = false;
            foreach (var p in pairs) Cloning.CopyFields(p.Key, p.Value, map);
            return root;
        }

        bool clonedActive;

        static GameObject CloneNode(GameObject original, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            var go = new GameObject(original.name, false);
            go.tag = original.tag;
            go.layer = original.layer;
            map[original] = go;
            foreach (var c in original.components)
            {
                if (c.destroyed) continue;
                Component copy;
                if (c is Transform)
                {
                    if (c is RectTransform) go.AddComponent(c.GetType());
                    copy = go.transform;
                    ((Transform)copy).CopyLocalFrom((Transform)c);
                }
                else
                {
                    copy = (Component)Activator.CreateInstance(c.GetType(), true);
                    go.AttachComponent(copy);
                    pairs.Add(new KeyValuePair<Component, Component>(c, copy));
                }
                map[c] = copy;
            }
            foreach (var child in original.transform.children)
            {
                var cc = CloneNode(child.gameObject, map, pairs);
                cc.transform.SetParent(go.transform, false);
            }
            go.activeFlag = original.activeFlag;
            return go;
        }

        internal static void ActivateClone(GameObject root)
        {
            root.activeFlag = root.clonedActive;
            if (root.activeInHierarchy) Engine.Activate(root);
        }
    }

    // Copies a component's serialized state onto its clone, remapping references into the cloned tree.
    static class Cloning
    {
        static readonly Assembly StubAssembly = typeof(Object).Assembly;

        internal static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            for (var t = from.GetType(); t != null && t != typeof(object); t = t.BaseType)
            {
                if (t == typeof(Behaviour))
                {
                    ((Behaviour)to).enabledFlag = ((Behaviour)from).enabledFlag;
                    continue;
                }
                if (t == typeof(Object) || t == typeof(Component) || t == typeof(MonoBehaviour) || t == typeof(ScriptableObject) || t == typeof(StateMachineBehaviour)) continue;
                CopyDeclared(t, from, to, map, 0);
            }
            var comp = to as Component;
            if (comp != null) comp.OnCloned((Component)from, map);
        }

        static void CopyDeclared(Type t, object from, object to, Dictionary<Object, Object> map, int depth)
        {
            foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                bool serialized = f.IsPublic || f.IsDefined(typeof(SerializeField), false) || t.Assembly == StubAssembly;
                if (!serialized) continue;
                object value;
                if (TryCopy(f.GetValue(from), map, depth, out value)) f.SetValue(to, value);
            }
        }

        static bool TryCopy(object v, Dictionary<Object, Object> map, int depth, out object result)
        {
            result = null;
            if (v == null) return true;
            var o = v as Object;
            if (!ReferenceEquals(o, null))
            {
                Object mapped;
                result = map.TryGetValue(o, out mapped) ? mapped : o;
                return true;
            }
            var type = v.GetType();
            if (type.IsPrimitive || type.IsEnum || v is string || v is decimal) { result = v; return true; }
            if (v is Delegate) return false;
            if (depth > 6) return false;
            if (type.IsArray)
            {
                var src = (Array)v;
                var dst = Array.CreateInstance(type.GetElementType(), src.Length);
                for (int i = 0; i < src.Length; i++)
                {
                    object e;
                    if (TryCopy(src.GetValue(i), map, depth + 1, out e)) dst.SetValue(e, i);
                }
                result = dst;
                return true;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var src = (IList)v;
                var dst = (IList)Activator.CreateInstance(type);
                foreach (var item in src)
                {
                    object e;
                    if (TryCopy(item, map, depth + 1, out e)) dst.Add(e);
                }
                result = dst;
                return true;
            }
            if (type.IsValueType) { result = v; return true; }
            if (type.IsDefined(typeof(SerializableAttribute), false) && !(type.Namespace ?? "").StartsWith("System"))
            {
                object copy;
                try { copy = Activator.CreateInstance(type, true); }
                catch (MissingMethodException) { copy = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type); }
                for (var t = type; t != null && t != typeof(object); t = t.BaseType) CopyDeclared(t, v, copy, map, depth + 1);
                result = copy;
                return true;
            }
            return false;
        }
    }
}
