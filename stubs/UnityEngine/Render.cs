// Stand-in for Unity's rendering types (Shader, Material, Texture, Texture2D, Sprite, Renderer, MeshRenderer, SkinnedMeshRenderer, LineRenderer, Animator, WebCamTexture): keeps state only; written from the documented API.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    // The stand-in draws nothing: a shader is only its name.
    public class Shader : Object
    {
        public static Shader Find(string name) => new Shader { name = name };
    }

    // Keeps its main texture and float properties (the shader is not kept: nothing is drawn).
    public class Material : Object
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        internal Renderer instanceOf;   // the renderer that made this copy through Renderer.material
        public Material(Shader shader) { name = ""; }
        public Material(Material source)
        {
            name = source.name; mainTexture = source.mainTexture;
            foreach (var kv in source.floats) floats[kv.Key] = kv.Value;
        }
        public Texture mainTexture { get; set; }
        public void SetFloat(string name, float value) => floats[name] = value;
        public float GetFloat(string name) => floats.TryGetValue(name, out var v) ? v : 0f;
    }

    public class Texture : Object
    {
        protected int w;
        protected Texture() { }
        public virtual int width => w;
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { w = width; name = ""; }

        // Reads the width from a PNG or JPEG header; other data gives Unity's 8x8 "?" texture and false.
        public bool LoadImage(byte[] data)
        {
            var width = ImageWidth(data);
            w = width ?? 8;
            return width != null;
        }

        static int? ImageWidth(byte[] d)
        {
            if (d == null) return null;
            int BE16(int i) => d[i] << 8 | d[i + 1];
            if (d.Length >= 24 && d[0] == 0x89 && d[1] == 'P' && d[2] == 'N' && d[3] == 'G') return BE16(16) << 16 | BE16(18);
            if (d.Length < 4 || d[0] != 0xFF || d[1] != 0xD8) return null;
            for (int i = 2; i + 9 < d.Length;)
            {
                if (d[i] != 0xFF) return null;
                byte m = d[i + 1];
                if (m == 0xFF) { i++; continue; }
                if (m >= 0xC0 && m <= 0xCF && m != 0xC4 && m != 0xC8 && m != 0xCC) return BE16(i + 7);   // start of frame
                i += 2 + BE16(i + 2);
            }
            return null;
        }
    }

    // The stand-in draws nothing: a sprite is only its name.
    public class Sprite : Object
    {
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { name = "" };
    }

    public class Renderer : Component
    {
        public Material sharedMaterial { get; set; }
        // As in Unity: the first access gives this renderer its own copy ("<name> (Instance)") and uses it from then on
        // (a renderer copied by Instantiate still shares the original's material until then).
        public Material material
        {
            get
            {
                var m = sharedMaterial;
                if (m != null && m.instanceOf != this) sharedMaterial = new Material(m) { name = m.name + " (Instance)", instanceOf = this };
                return sharedMaterial;
            }
            set => sharedMaterial = value;
        }
        public Material[] materials => sharedMaterial == null ? new Material[0] : new[] { material };
    }

    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }

    public class LineRenderer : Renderer { }

    public class Animator : Behaviour
    {
        // Stand-in only (for the host's `show`): the state last asked for by Play.
        public string currentStateName { get; private set; }
        public void Play(string stateName) => currentStateName = stateName;
    }

    public struct WebCamDevice
    {
        public string name { get; internal set; }
    }

    // The phone has one camera, "StandInCamera"; its picture is blank.
    public class WebCamTexture : Texture
    {
        readonly string deviceName;
        readonly int requestedWidth;
        public static WebCamDevice[] devices => new[] { new WebCamDevice { name = "StandInCamera" } };
        public WebCamTexture(string deviceName, int requestedWidth, int requestedHeight, int requestedFPS)
        {
            this.deviceName = deviceName; this.requestedWidth = requestedWidth; this.requestedFPS = requestedFPS; name = "";
        }
        public float requestedFPS { get; set; }
        public bool isPlaying { get; private set; }
        public override int width => isPlaying ? requestedWidth : 16;
        public void Play()
        {
            if (Array.Exists(devices, d => d.name == deviceName)) isPlaying = true;
            else Debug.LogError("Cannot start web cam: no device named " + deviceName);
        }
        public void Stop() => isPlaying = false;
    }
}
