// Stand-in for Unity's assets and renderers (not Unity itself): textures sized from PNG bytes,
// sprites, materials keeping what is set, Resources.Load from the Resources folder beside the
// program (PNG images and JSON prefabs), and WWW reading local files.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Assets carry only the values the scripts read back, such as sizes, names and material
    /// properties; nothing is decoded or drawn, unlike Unity, which uploads textures and renders
    /// with them.
    /// </summary>
    public enum TextureFormat { RGBA32 = 4, ARGB32 = 5 }
    public enum SpriteMeshType { FullRect, Tight }

    public class Texture : Object
    {
        public int width { get; internal set; }
        public int height { get; internal set; }
    }

    public class Texture2D : Texture
    {
        public TextureFormat format { get; private set; }
        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        public Texture2D(int width, int height, TextureFormat format, bool mipChain)
        {
            this.width = width;
            this.height = height;
            this.format = format;
            name = string.Empty;
        }

        static Texture2D _black;
        public static Texture2D blackTexture { get { return _black ?? (_black = new Texture2D(4, 4) { name = "UnityBlack" }); } }

        // Width and height come from the PNG header; anything else is not an image.
        public bool LoadImage(byte[] data)
        {
            // Only PNG data is recognised and no pixels are decoded; Unity's LoadImage also takes
            // JPG and fills the texture with the image's pixels.
            if (data == null || data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return false;
            width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
            height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
            return true;
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        /// <summary>
        /// Pivot, pixelsPerUnit, extrude and meshType are dropped here, while a Unity sprite keeps
        /// its pivot and pixelsPerUnit.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f, uint extrude = 0, SpriteMeshType meshType = SpriteMeshType.Tight)
        {
            if (texture == null) throw new ArgumentNullException("texture");
            return new Sprite { texture = texture, rect = rect, name = texture.name };
        }
    }

    public class Shader : Object
    {
        /// <summary>
        /// Any name gives a new shader here; Unity's Shader.Find returns null for a shader it
        /// cannot find.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Material : Object
    {
        readonly Dictionary<string, float> _floats = new Dictionary<string, float>();
        readonly Dictionary<string, Texture> _textures = new Dictionary<string, Texture>();
        /// <summary>
        /// The shader is ignored and not kept, unlike Unity, where it becomes the material's
        /// shader.
        /// </summary>
        public Material(Shader shader) { }
        public Material(Material source)
        {
            _floats = new Dictionary<string, float>(source._floats);
            _textures = new Dictionary<string, Texture>(source._textures);
            mainTextureScale = source.mainTextureScale;
            mainTextureOffset = source.mainTextureOffset;
        }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
        public Vector2 mainTextureScale { get; set; } = new Vector2(1, 1);
        public Vector2 mainTextureOffset { get; set; }
        public void SetFloat(string property, float value) { _floats[property] = value; }
        public float GetFloat(string property) { float v; return _floats.TryGetValue(property, out v) ? v : 0f; }
        public void SetTexture(string property, Texture value) { _textures[property] = value; }
        public Texture GetTexture(string property) { Texture t; return _textures.TryGetValue(property, out t) ? t : null; }
    }

    public class Renderer : Component
    {
        Material _material;
        public bool enabled { get; set; } = true;
        public Material sharedMaterial { get; set; }
        // The first read gives this renderer its own copy of the shared material, as Unity does.
        public Material material
        {
            get
            {
                if (_material == null)
                {
                    _material = sharedMaterial != null ? new Material(sharedMaterial) : new Material((Shader)null);
                    sharedMaterial = _material;
                }
                return _material;
            }
            set { _material = value; sharedMaterial = value; }
        }
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
    }

    public class Mesh : Object
    {
        public Bounds bounds { get; set; }
    }

    public class MeshFilter : Component
    {
        public Mesh mesh { get; set; } = new Mesh();
    }

    public class TextMesh : Component
    {
        public string text { get; set; }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public void Play() { }
    }

    public class Animation : Behaviour
    {
        /// <summary>
        /// Always true here; Unity's Animation.Play returns false when no clip has that name.
        /// </summary>
        public bool Play(string animation) { return true; }
    }

    public class Animator : Behaviour { }

    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;
        /// <summary>
        /// Pixel size is a fixed 1920 by 1080 unless set, not taken from the screen or render
        /// target as in Unity.
        /// </summary>
        public int pixelWidth { get; set; } = 1920;
        public int pixelHeight { get; set; } = 1080;

        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine.Live())
                {
                    if (!go.activeInHierarchy || go.tag != "MainCamera") continue;
                    var c = go.GetComponent<Camera>();
                    if (c != null && c.enabled) return c;
                }
                return null;
            }
        }

        // A pinhole camera: screen pixels and a depth along the view direction give a world point.
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float halfHeight = position.z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            float aspect = (float)pixelWidth / pixelHeight;
            var local = new Vector3((position.x / pixelWidth * 2f - 1f) * halfHeight * aspect, (position.y / pixelHeight * 2f - 1f) * halfHeight, position.z);
            return transform.position + transform.rotation * local;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Vector3 normal;
    }

    // The stand-in has no colliders, so a ray hits nothing.
    public static class Physics
    {
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            return false;
        }
    }

    public struct LayerMask
    {
        static readonly string[] _builtIn = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
        /// <summary>
        /// Only the built-in layers listed above are known, so a layer defined in a project's
        /// settings gives -1 here where Unity gives its index.
        /// </summary>
        public static int NameToLayer(string layerName) { return Array.IndexOf(_builtIn, layerName); }
    }

    public static class RenderSettings
    {
        public static Material skybox { get; set; }
    }

    public static class Resources
    {
        public static string Root = Path.Combine(AppContext.BaseDirectory, "Resources");
        static readonly Dictionary<string, Object> _loaded = new Dictionary<string, Object>();

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        public static Object Load(string path) { return Load(path, typeof(Object)); }

        // A path with no file gives null; an image loads as a texture or, when asked for, a sprite.
        public static Object Load(string path, Type type)
        {
            string key = path + "|" + type.Name;
            Object found;
            if (_loaded.TryGetValue(key, out found)) return found;
            string dir = Path.GetDirectoryName(Path.Combine(Root, path));
            string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            if (file == null) return null;
            if (file.EndsWith(".prefab")) found = Prefab(JObject.Parse(File.ReadAllText(file)));
            else
            {
                var texture = new Texture2D(0, 0) { name = Path.GetFileName(path) };
                if (!texture.LoadImage(File.ReadAllBytes(file))) return null;
                found = type == typeof(Sprite) ? (Object)Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f)) : texture;
            }
            if (!type.IsInstanceOfType(found)) return null;
            _loaded[key] = found;
            return found;
        }

        /// <summary>
        /// Done at once and frees nothing: loaded assets stay in the cache above for the rest of
        /// the process, unlike Unity, which releases unreferenced assets.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true, progress = 1f }; }

        // A prefab is JSON: {"name", "active", "components": [type names], "children": [...]}.
        static GameObject Prefab(JObject node)
        {
            bool building = Engine.BuildingAsset;
            Engine.BuildingAsset = true;
            try { return Build(node, null); }
            finally { Engine.BuildingAsset = building; }
        }

        static GameObject Build(JObject node, Transform parent)
        {
            var go = new GameObject((string)node["name"]);
            go._activeSelf = (bool?)node["active"] ?? true;
            if (parent != null) go.transform.SetParent(parent);
            foreach (string typeName in node["components"] ?? new JArray())
                go.AddComponent(AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(typeName)).First(t => t != null));
            foreach (JObject child in node["children"] ?? new JArray()) Build(child, go.transform);
            return go;
        }
    }

    // Loads file:// and plain paths from disk; done on the next frame.
    public class WWW : IDisposable
    {
        readonly int _frame;
        public byte[] bytes { get; private set; }
        public string error { get; private set; }

        public WWW(string url)
        {
            _frame = Time.frameCount;
            string path = url.StartsWith("file://") ? url.Substring("file://".Length) : url;
            try { bytes = File.ReadAllBytes(path); }
            catch (Exception) { error = "Couldn't open file " + path; bytes = new byte[0]; }
        }

        public bool isDone { get { return Time.frameCount > _frame; } }

        // Data that is no image gives Unity's 8x8 placeholder texture.
        public Texture2D texture
        {
            get
            {
                var t = new Texture2D(8, 8);
                if (!t.LoadImage(bytes)) { t.width = 8; t.height = 8; }
                return t;
            }
        }

        public void LoadImageIntoTexture(Texture2D texture) { texture.LoadImage(bytes); }
        public void Dispose() { bytes = null; }
    }
}

namespace UnityEngine.Sprites
{
    // The namespace of Unity's sprite utilities; the scripts name it and use none of them.
    internal static class DataUtility { }
}
