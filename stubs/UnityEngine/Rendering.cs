// Stand-in for the Unity engine's drawing, animation and sound components. Nothing is drawn or
// played: they keep the state that the scripts set and read, and the Animator keeps its clock.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace UnityEngine
{
    public class Material : Object
    {
        public Color color { get; set; } = Color.white;
        public Texture mainTexture { get; set; }
        public Material() { }
        public Material(Material source) { color = source.color; mainTexture = source.mainTexture; name = source.name; }
    }

    public class Texture : Object { }

    public enum TextureFormat { RGB24 = 3 }

    /// <summary>ReadPixels copies from a blank (black) screen; EncodeToPNG writes a real PNG of the pixels.</summary>
    public class Texture2D : Texture
    {
        public int width { get; }
        public int height { get; }
        readonly byte[] pixels;

        public Texture2D(int width, int height, TextureFormat format, bool mipChain)
        {
            this.width = width;
            this.height = height;
            // The format and mipChain arguments are ignored, so every texture holds 3 bytes per
            // pixel; Unity sizes and lays out the data by format.
            pixels = new byte[width * height * 3];
        }

        public void ReadPixels(Rect source, int destX, int destY)
        {
            for (int y = 0; y < (int)source.height && destY + y < height; y++)
                Array.Clear(pixels, ((destY + y) * width + destX) * 3, Math.Min((int)source.width, width - destX) * 3);
        }

        /// <summary>
        /// Apply does nothing here; in Unity it uploads the pixel data to the GPU.
        /// </summary>
        public void Apply() { }

        public byte[] EncodeToPNG()
        {
            var raw = new MemoryStream();
            using (var z = new ZLibStream(raw, CompressionLevel.Fastest, true))
                for (int y = height - 1; y >= 0; y--) // texture rows run bottom up, PNG rows top down
                {
                    z.WriteByte(0);
                    z.Write(pixels, y * width * 3, width * 3);
                }
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            var header = new List<byte>();
            header.AddRange(BigEndian(width));
            header.AddRange(BigEndian(height));
            header.AddRange(new byte[] { 8, 2, 0, 0, 0 }); // 8-bit RGB
            Chunk(png, "IHDR", header.ToArray());
            Chunk(png, "IDAT", raw.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static byte[] BigEndian(int v) => new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v };

        static void Chunk(Stream s, string type, byte[] data)
        {
            byte[] body = type.Select(ch => (byte)ch).Concat(data).ToArray();
            s.Write(BigEndian(data.Length));
            s.Write(body);
            uint crc = 0xFFFFFFFF;
            foreach (byte b in body)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            }
            s.Write(BigEndian((int)~crc));
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial = new Material();
        [NonSerialized] bool ownMaterial;

        /// <summary>The renderer's own copy of sharedMaterial, made on first use.</summary>
        public Material material
        {
            get
            {
                if (!ownMaterial) { sharedMaterial = new Material(sharedMaterial); ownMaterial = true; }
                return sharedMaterial;
            }
            set { sharedMaterial = value; ownMaterial = true; }
        }
    }

    public class MeshRenderer : Renderer { }

    public class TrailRenderer : Renderer
    {
        public Color startColor, endColor;
        public float time = 1f;
    }

    public class TextMesh : Component
    {
        public string text = "";
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;

        /// <summary>The first enabled, active camera tagged MainCamera.</summary>
        public static Camera main => EngineHost.components.OfType<Camera>()
            .FirstOrDefault(c => !c.destroyed && c.enabled && c.gameObject.activeInHierarchy && c.CompareTag("MainCamera"));

        public Vector3 ScreenToViewportPoint(Vector3 position) => new Vector3(position.x / Screen.width, position.y / Screen.height, position.z);
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public void Play() => Console.WriteLine("[audio] " + name + ": " + (clip == null ? "(no clip)" : clip.name));
    }

    public class ParticleSystem : Component
    {
        public Color color = Color.white;
        public float size = 1f, rate = 10f;
        [NonSerialized] public bool isPlaying;

        public MainModule main => new MainModule(this);
        public EmissionModule emission => new EmissionModule(this);
        public void Play() => isPlaying = true;

        /// <summary>Writes through to its particle system.</summary>
        public struct MainModule
        {
            readonly ParticleSystem system;
            internal MainModule(ParticleSystem system) { this.system = system; }
            public Color startColor { get => system.color; set => system.color = value; }
            public float startSize { get => system.size; set => system.size = value; }
        }

        public struct EmissionModule
        {
            readonly ParticleSystem system;
            internal EmissionModule(ParticleSystem system) { this.system = system; }
            public float rateOverTime { get => system.rate; set => system.rate = value; }
        }
    }

    public enum AnimatorUpdateMode { Normal, AnimatePhysics, UnscaledTime }

    public struct AnimatorStateInfo
    {
        public float normalizedTime { get; }
        internal AnimatorStateInfo(float normalizedTime) { this.normalizedTime = normalizedTime; }
    }

    /// <summary>
    /// Every clip is 1 s long; the state's normalized time grows by deltaTime x speed and does not
    /// wrap. Events added by a scene builder are sent once as the time passes them.
    /// </summary>
    public class Animator : Behaviour
    {
        public float speed = 1f;
        public AnimatorUpdateMode updateMode;
        readonly List<(string state, float time, string method, string argument)> events = new List<(string, float, string, string)>();
        [NonSerialized] string state;
        [NonSerialized] float time;
        [NonSerialized] readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        public void Play(string stateName, int layer = -1, float normalizedTime = 0f) { state = stateName; time = normalizedTime; }
        /// <summary>
        /// Values are only stored and never change the state or its timing, unlike Unity, where
        /// parameters drive transitions and blend trees.
        /// </summary>
        public void SetFloat(string name, float value) => floats[name] = value;
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo(time);

        /// <summary>For scene builders: at <paramref name="normalizedTime"/> of the state, call the method on this object's scripts.</summary>
        public void AddEvent(string stateName, float normalizedTime, string method, string argument = null)
            => events.Add((stateName, normalizedTime, method, argument));

        internal void Tick()
        {
            if (state == null) return;
            float before = time;
            time += (updateMode == AnimatorUpdateMode.UnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime) * speed;
            string playing = state;
            foreach (var e in events.Where(e => e.state == playing && before <= e.time && e.time < time).ToList())
                foreach (var m in gameObject.components.OfType<MonoBehaviour>().ToList()) EngineHost.Send(m, e.method, e.argument);
        }
    }
}
