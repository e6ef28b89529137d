// Stand-in for Unity's rendering types (Shader, Material, Texture, Texture2D, Sprite, Renderer, MeshRenderer, SkinnedMeshRenderer, LineRenderer, Animator, WebCamTexture): keeps state only; written from the documented API.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> found = new Dictionary<string, Shader>();
        static Shader() { Host.Resetting += () => found.Clear(); }
        // The stand-in has no shader library: every name finds the one shader of that name.
        public static Shader Find(string name)
        {
            if (!found.TryGetValue(name, out var s)) found[name] = s = new Shader { name = name };
            return s;
        }
    }

    public class Material : Object
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        internal Renderer instanceOf;   // the renderer that made this copy through Renderer.material
        public Shader shader { get; set; }
        public Material(Shader shader) { this.shader = shader; name = ""; }
        public Material(Material source)
        {
            name = source.name; shader = source.shader;
            foreach (var kv in source.floats) floats[kv.Key] = kv.Value;
            foreach (var kv in source.textures) textures[kv.Key] = kv.Value;
        }
        public Texture mainTexture { get => textures.TryGetValue("_MainTex", out var t) ? t : null; set => textures["_MainTex"] = value; }
        public void SetFloat(string name, float value) => floats[name] = value;
        public float GetFloat(string name) => floats.TryGetValue(name, out var v) ? v : 0f;
    }

    public class Texture : Object
    {
        protected int w, h;
        protected Texture() { }
        public virtual int width => w;
        public virtual int height => h;
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { w = width; h = height; name = ""; }

        // Reads the size from a PNG or JPEG header; other data gives Unity's 8x8 "?" texture and false.
        public bool LoadImage(byte[] data)
        {
            var size = ImageSize(data);
            if (size == null) { w = h = 8; return false; }
            (w, h) = size.Value;
            return true;
        }

        internal static (int, int)? ImageSize(byte[] d)
        {
            if (d == null) return null;
            int BE16(int i) => d[i] << 8 | d[i + 1];
            if (d.Length >= 24 && d[0] == 0x89 && d[1] == 'P' && d[2] == 'N' && d[3] == 'G')
                return (BE16(16) << 16 | BE16(18), BE16(20) << 16 | BE16(22));
            if (d.Length < 4 || d[0] != 0xFF || d[1] != 0xD8) return null;
            for (int i = 2; i + 9 < d.Length;)
            {
                if (d[i] != 0xFF) return null;
                byte m = d[i + 1];
                if (m == 0xFF) { i++; continue; }
                if (m >= 0xC0 && m <= 0xCF && m != 0xC4 && m != 0xC8 && m != 0xCC) return (BE16(i + 7), BE16(i + 5));
                i += 2 + BE16(i + 2);
            }
            return null;
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
            => new Sprite { texture = texture, rect = rect, pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height), name = "" };
    }

    public class Renderer : Component
    {
        Material[] shared = new Material[0];
        public bool enabled { get; set; } = true;
        public Material sharedMaterial
        {
            get => shared.Length > 0 ? shared[0] : null;
            set { var m = shared.Length == 0 ? new Material[1] : (Material[])shared.Clone(); m[0] = value; shared = m; }
        }
        public Material[] sharedMaterials { get => (Material[])shared.Clone(); set => shared = (Material[])value.Clone(); }
        // As in Unity: the first access gives this renderer its own copy ("<name> (Instance)") and uses it from then on.
        public Material material { get => Own(0); set => sharedMaterial = value; }
        public Material[] materials
        {
            get { var r = new Material[shared.Length]; for (int i = 0; i < r.Length; i++) r[i] = Own(i); return r; }
            set => sharedMaterials = value;
        }
        Material Own(int i)
        {
            if (i >= shared.Length || shared[i] == null) return null;
            if (shared[i].instanceOf != this)
            {   // copy on write: a copied renderer (Instantiate) may still hold the same array
                var own = (Material[])shared.Clone();
                own[i] = new Material(shared[i]) { name = shared[i].name + " (Instance)", instanceOf = this };
                shared = own;
            }
            return shared[i];
        }
    }

    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }

    public class LineRenderer : Renderer { }

    public class Animator : Behaviour
    {
        // Stand-in only (for the host's `show`): the state last asked for by Play.
        public string currentStateName { get; private set; }
        public void Play(string stateName) => currentStateName = stateName;
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo(currentStateName);
    }

    public struct AnimatorStateInfo
    {
        readonly string state;
        internal AnimatorStateInfo(string state) { this.state = state; }
        public bool IsName(string name) => state != null && state == name;
    }

    public struct WebCamDevice
    {
        public string name { get; internal set; }
        public bool isFrontFacing { get; internal set; }
    }

    // The phone has one camera, "StandInCamera"; its picture is blank.
    public class WebCamTexture : Texture
    {
        public static WebCamDevice[] devices => new[] { new WebCamDevice { name = "StandInCamera", isFrontFacing = false } };
        public WebCamTexture(string deviceName, int requestedWidth, int requestedHeight, int requestedFPS)
        {
            this.deviceName = deviceName; this.requestedWidth = requestedWidth; this.requestedHeight = requestedHeight;
            this.requestedFPS = requestedFPS; name = "";
        }
        public string deviceName { get; set; }
        public int requestedWidth { get; set; }
        public int requestedHeight { get; set; }
        public float requestedFPS { get; set; }
        public bool isPlaying { get; private set; }
        public override int width => isPlaying ? requestedWidth : 16;
        public override int height => isPlaying ? requestedHeight : 16;
        public void Play()
        {
            if (Array.Exists(devices, d => d.name == deviceName)) isPlaying = true;
            else Debug.LogError("Cannot start web cam: no device named " + deviceName);
        }
        public void Stop() => isPlaying = false;
    }
}
