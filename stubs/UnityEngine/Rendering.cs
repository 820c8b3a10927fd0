// Stand-in for Unity's engine API: art and drawing objects (Texture/Texture2D, Sprite, Material, Shader, Renderer,
// SpriteRenderer, MeshRenderer, Camera, Canvas, CanvasGroup, ParticleSystem). Nothing is drawn; they keep their values.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, DXT1 = 10, DXT5 = 12, RGBA4444 = 13, BGRA32 = 14 }
    public enum TextureWrapMode { Repeat = 0, Clamp = 1 }
    public enum SpriteMeshType { FullRect = 0, Tight = 1 }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
        public TextureWrapMode wrapMode { get; set; }
    }

    public class Texture2D : Texture
    {
        internal byte[] encoded;
        Color32[] pixels;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, false) { }

        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            this.width = width;
            this.height = height;
            this.format = format;
            pixels = new Color32[Math.Max(0, width * height)];
        }

        public TextureFormat format { get; private set; }

        /// <summary>
        /// Unity decodes PNG or JPG data and returns false for data it cannot read, but this stub
        /// keeps the bytes, reads only a PNG header's width and height, leaves the pixels blank and
        /// returns true for any non-empty array.
        /// </summary>
        public bool LoadImage(byte[] data)
        {
            if (data == null || data.Length == 0) return false;
            encoded = data;
            int w, h;
            if (ReadPngSize(data, out w, out h))
            {
                width = w;
                height = h;
                pixels = new Color32[w * h];
            }
            return true;
        }

        public bool LoadImage(byte[] data, bool markNonReadable) { return LoadImage(data); }

        static bool ReadPngSize(byte[] d, out int w, out int h)
        {
            w = h = 0;
            if (d.Length < 24 || d[0] != 0x89 || d[1] != (byte)'P') return false;
            w = (d[16] << 24) | (d[17] << 16) | (d[18] << 8) | d[19];
            h = (d[20] << 24) | (d[21] << 16) | (d[22] << 8) | d[23];
            return w > 0 && h > 0 && w < 16384 && h < 16384;
        }
        /// <summary>
        /// This stub always clamps the coordinates, whatever wrapMode is, whereas Unity repeats
        /// them when wrapMode is Repeat.
        /// </summary>
        public Color GetPixel(int x, int y) { return pixels.Length == 0 ? Color.clear : (Color)pixels[Mathf.Clamp(y, 0, height - 1) * width + Mathf.Clamp(x, 0, width - 1)]; }
        public void SetPixel(int x, int y, Color c) { if (x >= 0 && y >= 0 && x < width && y < height) pixels[y * width + x] = c; }
        public void Apply() { }
        public void Apply(bool updateMipmaps) { }
    }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
    }

    public sealed class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; } = 100f;
        public Vector4 border { get; private set; }
        /// <summary>
        /// The box is centred on zero whatever the pivot is, while Unity's sprite bounds shift with
        /// the pivot.
        /// </summary>
        public Bounds bounds { get { return new Bounds(Vector3.zero, new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0f)); } }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return Create(texture, rect, pivot, 100f);
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            return new Sprite { texture = texture, rect = rect, pivot = pivot, pixelsPerUnit = pixelsPerUnit, name = texture != null ? texture.name : "" };
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude, SpriteMeshType meshType, Vector4 border)
        {
            var s = Create(texture, rect, pivot, pixelsPerUnit);
            s.border = border;
            return s;
        }
    }

    public sealed class Shader : Object
    {
        static readonly Dictionary<string, int> ids = new Dictionary<string, int>();

        /// <summary>
        /// Never null here, even for a name no shader has, whereas Unity's Shader.Find gives null
        /// then.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public Material(Shader shader) { this.shader = shader; }

        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            foreach (var kv in source.values) values[kv.Key] = kv.Value;
        }

        public Shader shader { get; set; }
        public int renderQueue { get; set; } = 2000;

        public Color color
        {
            get { return GetColor("_Color"); }
            set { SetColor("_Color", value); }
        }

        public Texture mainTexture
        {
            get { return GetTexture("_MainTex"); }
            set { SetTexture("_MainTex", value); }
        }
        public void SetTextureOffset(string name, Vector2 value) { values[name + "_ST.offset"] = value; }

        T Get<T>(string key, T fallback)
        {
            object v;
            return values.TryGetValue(key, out v) && v is T ? (T)v : fallback;
        }

        public Color GetColor(string name) { return Get(name, Color.white); }
        public void SetColor(string name, Color value) { values[name] = value; }
        public float GetFloat(string name) { return Get(name, 0f); }
        public void SetFloat(string name, float value) { values[name] = value; }
        /// <summary>
        /// A value set by id is stored apart from any name, so GetFloat(name) never sees it, while
        /// in Unity an id from Shader.PropertyToID and its name are the same property.
        /// </summary>
        public void SetFloat(int nameId, float value) { values["#" + nameId] = value; }
        public int GetInt(string name) { return Get(name, 0); }
        public void SetInt(string name, int value) { values[name] = value; }
        public Texture GetTexture(string name) { return Get<Texture>(name, null); }
        public void SetTexture(string name, Texture value) { values[name] = value; }
    }

    public class Renderer : Component
    {
        Material[] materials_ = new Material[] { null };

        public bool enabled { get; set; } = true;
        /// <summary>
        /// Unity's isVisible means some camera sees the renderer, but here it only means enabled
        /// and active in the hierarchy.
        /// </summary>
        public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public int sortingLayerID { get; set; }
        public Bounds bounds { get { return new Bounds(transform.position, Vector3.one); } }

        public Material sharedMaterial
        {
            get { return materials_.Length > 0 ? materials_[0] : null; }
            set { if (materials_.Length == 0) materials_ = new Material[1]; materials_[0] = value; }
        }

        /// <summary>
        /// Unity gives each renderer its own copy of the shared material on first access, but here
        /// an existing shared material is returned as it is, so edits to it reach every renderer
        /// using it.
        /// </summary>
        public Material material
        {
            get
            {
                if (materials_.Length == 0) materials_ = new Material[1];
                if (materials_[0] == null) materials_[0] = new Material((Shader)null) { name = name };
                return materials_[0];
            }
            set { sharedMaterial = value; }
        }

        public Material[] materials
        {
            get { return (Material[])materials_.Clone(); }
            set { materials_ = (Material[])value.Clone(); }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public Vector2 size { get; set; } = Vector2.one;
    }

    public class MeshRenderer : Renderer { }

    public class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                var tagged = GameObject.FindGameObjectsWithTag("MainCamera");
                foreach (var go in tagged)
                {
                    var c = go.GetComponent<Camera>();
                    if (c != null && c.enabled) return c;
                }
                return null;
            }
        }

        /// <summary>
        /// Unity's current is the camera rendering at that moment, but here it is always main.
        /// </summary>
        public static Camera current { get { return main; } }
        public float orthographicSize { get; set; } = 5f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float depth { get; set; }
        public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);

        // Orthographic mapping between world and screen: the camera's position is the screen centre.
        float UnitsPerPixel { get { return orthographicSize * 2f / Screen.height; } }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            var local = p - transform.position;
            return new Vector3(local.x / UnitsPerPixel + Screen.width / 2f, local.y / UnitsPerPixel + Screen.height / 2f, local.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            var c = transform.position;
            return new Vector3(c.x + (p.x - Screen.width / 2f) * UnitsPerPixel, c.y + (p.y - Screen.height / 2f) * UnitsPerPixel, c.z + p.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 p)
        {
            return ScreenToWorldPoint(new Vector3(p.x * Screen.width, p.y * Screen.height, p.z));
        }

        public Ray ScreenPointToRay(Vector3 p)
        {
            var w = ScreenToWorldPoint(p);
            return new Ray(new Vector3(w.x, w.y, transform.position.z), transform.forward);
        }

        public void Render() { }
    }

    public enum RenderMode { ScreenSpaceOverlay = 0, ScreenSpaceCamera = 1, WorldSpace = 2 }

    public sealed class Canvas : Behaviour
    {
        public RenderMode renderMode { get; set; }
        public Camera worldCamera { get; set; }
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public int sortingLayerID { get; set; }
    }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
        public bool interactable { get; set; } = true;
    }

    public sealed class ParticleSystem : Component
    {
        public struct Particle
        {
            public Vector3 position { get; set; }
            public Vector3 velocity { get; set; }
            public float remainingLifetime { get; set; }
            public float startLifetime { get; set; }
            public float rotation { get; set; }
        }

        public struct MainModule
        {
            internal ParticleSystem system;
            public float duration { get { return system.duration; } set { system.duration = value; } }
            public bool loop { get { return system.loop; } set { system.loop = value; } }
        }

        float playStart = -1f;
        Particle[] particles = new Particle[0];

        public float duration { get; set; } = 5f;
        public bool loop { get; set; } = true;
        public bool playOnAwake { get; set; } = true;
        public bool emitting { get; set; }
        public MainModule main { get { return new MainModule { system = this }; } }
        public float time { get { return playStart < 0f ? 0f : Time.time - playStart; } }
        public bool isPlaying { get { return playStart >= 0f && (loop || Time.time < playStart + duration); } }
        public bool isPaused { get; private set; }

        public void Play() { Play(true); }
        public void Play(bool withChildren)
        {
            playStart = Time.time;
            emitting = true;
            isPaused = false;
            if (withChildren) foreach (var c in Children()) c.Play(false);
        }

        public void Stop() { Stop(true); }
        public void Stop(bool withChildren)
        {
            playStart = -1f;
            emitting = false;
            if (withChildren) foreach (var c in Children()) c.Stop(false);
        }

        /// <summary>
        /// isPlaying stays true while paused here, whereas in Unity a paused system reports false.
        /// </summary>
        public void Pause() { isPaused = true; }
        public void Clear() { Clear(true); }
        /// <summary>
        /// withChildren is ignored, so child systems keep their particles, unlike Unity.
        /// </summary>
        public void Clear(bool withChildren) { particles = new Particle[0]; }
        public void Emit(int count)
        {
            var list = new List<Particle>(particles);
            for (int i = 0; i < count; i++) list.Add(new Particle { position = transform.position, startLifetime = duration, remainingLifetime = duration });
            particles = list.ToArray();
        }

        public void SetParticles(Particle[] buffer, int size)
        {
            particles = new Particle[size];
            Array.Copy(buffer, particles, size);
        }

        ParticleSystem[] Children()
        {
            var all = GetComponentsInChildren<ParticleSystem>();
            return Array.FindAll(all, p => p != this);
        }
    }
}
