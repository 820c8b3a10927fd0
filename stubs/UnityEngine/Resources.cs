// Stand-in for Unity's engine API: Resources (reads files from the folder set by Engine.ResourcesPath; where no file
// is there, a blank placeholder object of the asked type), ResourceRequest, TextAsset, Caching.
using System;
using System.IO;
using System.Linq;
using System.Text;
using Newtonsoft.Json;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] content;
        public TextAsset() : this("") { }
        public TextAsset(string text) { content = Encoding.UTF8.GetBytes(text ?? ""); }
        internal TextAsset(byte[] bytes) { content = bytes; }
        public string text { get { return Encoding.UTF8.GetString(content); } }
        public byte[] bytes { get { return content; } }
        public override string ToString() { return text; }
    }

    public sealed class ResourceRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
    }

    public static class Resources
    {
        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static Object Load(string path, Type systemTypeInstance)
        {
            string file = FindFile(path);
            byte[] data = file == null ? null : File.ReadAllBytes(file);
            var obj = Make(systemTypeInstance, data, file);
            if (obj != null) obj.name = Path.GetFileName(path);
            return obj;
        }

        public static ResourceRequest LoadAsync(string path) { return LoadAsync(path, typeof(Object)); }
        public static ResourceRequest LoadAsync<T>(string path) where T : Object { return LoadAsync(path, typeof(T)); }

        public static ResourceRequest LoadAsync(string path, Type type)
        {
            // The request is finished before it is returned, whereas Unity completes a load in a
            // later frame.
            var r = new ResourceRequest { asset = Load(path, type) };
            r.Complete();
            return r;
        }

        /// <summary>
        /// Always empty here, even where files exist, whereas Unity returns every asset of the type
        /// under the path.
        /// </summary>
        public static T[] LoadAll<T>(string path) where T : Object { return new T[0]; }
        /// <summary>
        /// Unloads nothing and only returns a finished operation.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { var op = new AsyncOperation(); op.Complete(); return op; }

        static string FindFile(string path)
        {
            var root = Engine.ResourcesPath;
            if (root == null || !Directory.Exists(root)) return null;
            var full = Path.Combine(root, path);
            if (File.Exists(full)) return full;
            var dir = Path.GetDirectoryName(full);
            if (!Directory.Exists(dir)) return null;
            var name = Path.GetFileName(full);
            return Directory.GetFiles(dir).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == name && !f.EndsWith(".meta"));
        }

        // A file becomes the asked type: text/bytes for a TextAsset, pixels for a Texture2D/Sprite, JSON fields for a
        // ScriptableObject. With no file, a blank placeholder (GameObject for prefabs).
        static Object Make(Type type, byte[] data, string file)
        {
            if (type == typeof(Object) || type == typeof(GameObject))
            {
                if (data != null && type == typeof(Object)) return new TextAsset(data);
                return Engine.CreatePrefab("Placeholder");
            }
            if (type == typeof(TextAsset)) return data == null ? null : new TextAsset(data);
            if (typeof(Texture2D).IsAssignableFrom(type) || type == typeof(Texture))
            {
                var t = new Texture2D(2, 2);
                if (data != null) t.LoadImage(data);
                return t;
            }
            if (type == typeof(Sprite))
            {
                var t = new Texture2D(2, 2);
                if (data != null) t.LoadImage(data);
                return Sprite.Create(t, new Rect(0f, 0f, t.width, t.height), new Vector2(0.5f, 0.5f));
            }
            if (typeof(ScriptableObject).IsAssignableFrom(type))
            {
                var so = ScriptableObject.CreateInstance(type);
                if (data != null) JsonConvert.PopulateObject(Encoding.UTF8.GetString(data), so);
                return so;
            }
            if (typeof(Component).IsAssignableFrom(type))
            {
                return Engine.CreatePrefab("Placeholder").AddComponent(type);
            }
            if (type == typeof(Material)) return new Material((Shader)null);
            try { return (Object)Activator.CreateInstance(type, true); }
            catch (MissingMethodException) { return null; }
        }
    }

    public static class Caching
    {
        public static int expirationDelay { get; set; } = 150 * 24 * 3600;
    }
}
