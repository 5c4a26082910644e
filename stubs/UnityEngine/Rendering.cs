// Stand-in for the Unity engine (UnityEngine): renderers, sprites, materials, text meshes, particles, animators,
// cameras, textures (real PNG encoding) and screenshots. Written from the calls in src/. Nothing is drawn.
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;
        private Material m_SharedMaterial;
        [System.NonSerialized] private bool materialInstanced;
        [System.NonSerialized] private readonly MaterialPropertyBlock propertyBlock = new MaterialPropertyBlock();

        public Material sharedMaterial
        {
            get { return m_SharedMaterial; }
            set { m_SharedMaterial = value; materialInstanced = false; }
        }

        /// <summary>As in Unity, the first read gives this renderer its own copy of the shared material.</summary>
        public Material material
        {
            get
            {
                if (!materialInstanced)
                {
                    m_SharedMaterial = m_SharedMaterial != null
                        ? new Material(m_SharedMaterial)
                        : new Material(Shader.Find("Sprites/Default"));
                    materialInstanced = true;
                }
                return m_SharedMaterial;
            }
            set { m_SharedMaterial = value; materialInstanced = true; }
        }

        public void GetPropertyBlock(MaterialPropertyBlock properties)
        {
            properties.CopyFrom(propertyBlock);
        }

        public void SetPropertyBlock(MaterialPropertyBlock properties)
        {
            if (properties == null)
            {
                propertyBlock.Clear();
            }
            else
            {
                propertyBlock.CopyFrom(properties);
            }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX;
    }

    public class Sprite : Object
    {
    }

    public class Shader : Object
    {
        /// <summary>Returns a shader with that name (every name is found).</summary>
        public static Shader Find(string name)
        {
            // A new Shader is made for any name. Unity's Shader.Find gives null for a name it
            // cannot find.
            Shader shader = new Shader();
            shader.name = name;
            return shader;
        }
    }

    public class Material : Object
    {
        public Shader shader;
        public Color color = Color.white;

        public Material(Shader shader)
        {
            this.shader = shader;
        }

        public Material(Material source)
        {
            shader = source.shader;
            color = source.color;
            name = source.name;
        }
    }

    public class MaterialPropertyBlock
    {
        private readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        private readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

        public void SetFloat(string name, float value)
        {
            floats[name] = value;
        }

        public float GetFloat(string name)
        {
            float v;
            return floats.TryGetValue(name, out v) ? v : 0f;
        }

        public void SetColor(string name, Color value)
        {
            colors[name] = value;
        }

        public Color GetColor(string name)
        {
            Color v;
            return colors.TryGetValue(name, out v) ? v : default(Color);
        }

        public void Clear()
        {
            floats.Clear();
            colors.Clear();
        }

        internal void CopyFrom(MaterialPropertyBlock other)
        {
            Clear();
            foreach (KeyValuePair<string, float> kv in other.floats)
            {
                floats[kv.Key] = kv.Value;
            }
            foreach (KeyValuePair<string, Color> kv in other.colors)
            {
                colors[kv.Key] = kv.Value;
            }
        }
    }

    public enum TextAlignment
    {
        Left = 0,
        Center = 1,
        Right = 2,
    }

    public enum TextAnchor
    {
        UpperLeft = 0,
        UpperCenter = 1,
        UpperRight = 2,
        MiddleLeft = 3,
        MiddleCenter = 4,
        MiddleRight = 5,
        LowerLeft = 6,
        LowerCenter = 7,
        LowerRight = 8,
    }

    public class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
        public TextAlignment alignment;
        public TextAnchor anchor;
        public int fontSize;
    }

    public class ParticleSystem : Component
    {
        private bool playing;
        private MinMaxGradient startColor = Color.white;
        private MinMaxGradient trailColorOverLifetime = Color.white;

        public bool isPlaying
        {
            get { return playing; }
        }

        public MainModule main
        {
            get { return new MainModule(this); }
        }

        public TrailModule trails
        {
            get { return new TrailModule(this); }
        }

        public void Play()
        {
            playing = true;
        }

        public void Stop()
        {
            playing = false;
        }

        /// <summary>A view onto the system: setting a property changes the system.</summary>
        public struct MainModule
        {
            private readonly ParticleSystem system;

            internal MainModule(ParticleSystem system)
            {
                this.system = system;
            }

            public MinMaxGradient startColor
            {
                get { return system.startColor; }
                set { system.startColor = value; }
            }
        }

        /// <summary>A view onto the system: setting a property changes the system.</summary>
        public struct TrailModule
        {
            private readonly ParticleSystem system;

            internal TrailModule(ParticleSystem system)
            {
                this.system = system;
            }

            public MinMaxGradient colorOverLifetime
            {
                get { return system.trailColorOverLifetime; }
                set { system.trailColorOverLifetime = value; }
            }
        }

        public struct MinMaxGradient
        {
            public MinMaxGradient(Color color)
            {
                this.color = color;
            }

            public Color color { get; set; }

            public static implicit operator MinMaxGradient(Color color)
            {
                return new MinMaxGradient(color);
            }
        }
    }

    /// <summary>Records the state played and the parameters set; plays nothing.</summary>
    public class Animator : Behaviour
    {
        [System.NonSerialized] private string currentState;
        [System.NonSerialized] private readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        [System.NonSerialized] private readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        /// <summary>The name last passed to Play (null before any).</summary>
        public string CurrentState
        {
            get { return currentState; }
        }

        public void Play(string stateName)
        {
            currentState = stateName;
        }

        public void SetBool(string name, bool value)
        {
            bools[name] = value;
        }

        public bool GetBool(string name)
        {
            bool v;
            return bools.TryGetValue(name, out v) && v;
        }

        public void SetFloat(string name, float value)
        {
            floats[name] = value;
        }

        public float GetFloat(string name)
        {
            float v;
            return floats.TryGetValue(name, out v) ? v : 0f;
        }
    }

    public class Camera : Behaviour
    {
        public RenderTexture targetTexture;
        public float orthographicSize = 5f;
        public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);

        /// <summary>The first enabled Camera on an active GameObject tagged "MainCamera".</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine.Objects)
                {
                    if (go == null || !go.activeInHierarchy || go.tag != "MainCamera")
                    {
                        continue;
                    }
                    foreach (Camera cam in go.GetComponents<Camera>())
                    {
                        if (cam != null && cam.enabled)
                        {
                            return cam;
                        }
                    }
                }
                return null;
            }
        }

        public int pixelWidth
        {
            get { return targetTexture != null ? targetTexture.width : Screen.width; }
        }

        public int pixelHeight
        {
            get { return targetTexture != null ? targetTexture.height : Screen.height; }
        }

        public void Render()
        {
        }
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public enum TextureFormat
    {
        RGB24 = 3,
        RGBA32 = 4,
        ARGB32 = 5,
    }

    /// <summary>Pixels in memory (row 0 at the bottom, as in Unity); EncodeToPNG writes a real PNG.</summary>
    public class Texture2D : Texture
    {
        private Color[] pixels;
        private TextureFormat format;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true)
        {
        }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            format = textureFormat;
            Resize(width, height);
        }

        public TextureFormat textureFormat
        {
            get { return format; }
        }

        public void SetPixel(int x, int y, Color color)
        {
            if (x >= 0 && y >= 0 && x < width && y < height)
            {
                pixels[y * width + x] = color;
            }
        }

        public Color GetPixel(int x, int y)
        {
            if (width == 0 || height == 0)
            {
                return default(Color);
            }
            // Coordinates out of range are always clamped to the edge. Unity clamps or repeats
            // them according to the texture's wrap mode, and that mode is Repeat by default.
            x = Mathf.Clamp(x, 0, width - 1);
            y = Mathf.Clamp(y, 0, height - 1);
            return pixels[y * width + x];
        }

        /// <summary>Copies a block of the (blank, black) screen into the texture at (destX, destY).</summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
            // The source position and RenderTexture.active are ignored. Only the block's size
            // matters here, whereas Unity reads from the active render target.
            int w = (int)source.width;
            int h = (int)source.height;
            for (int y = 0; y < h; y++)
            {
                for (int x = 0; x < w; x++)
                {
                    SetPixel(destX + x, destY + y, Color.black);
                }
            }
        }

        public void Apply()
        {
        }

        public byte[] EncodeToPNG()
        {
            return Png.Encode(width, height, pixels, format != TextureFormat.RGB24);
        }

        /// <summary>Reads only the size from a PNG header; the pixels become blank. False if not a PNG.</summary>
        public bool LoadImage(byte[] data)
        {
            int w;
            int h;
            if (!Png.TryReadSize(data, out w, out h))
            {
                return false;
            }
            Resize(w, h);
            return true;
        }

        private void Resize(int w, int h)
        {
            width = w;
            height = h;
            pixels = new Color[w * h];
        }
    }

    public class RenderTexture : Texture
    {
        public int depth;

        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
            this.depth = depth;
        }

        public static RenderTexture active { get; set; }

        internal static void ResetState()
        {
            active = null;
        }
    }

    public static class ScreenCapture
    {
        /// <summary>Writes a black PNG of the screen size times superSize, at once (relative paths from the current directory).</summary>
        public static void CaptureScreenshot(string filename, int superSize = 1)
        {
            int s = Mathf.Max(1, superSize);
            int w = Screen.width * s;
            int h = Screen.height * s;
            Color[] pixels = new Color[w * h];
            for (int i = 0; i < pixels.Length; i++)
            {
                pixels[i] = Color.black;
            }
            File.WriteAllBytes(Path.GetFullPath(filename), Png.Encode(w, h, pixels, false));
        }
    }

    /// <summary>A halo effect; does nothing. The host adds one where the scene has it.</summary>
    public class Halo : Behaviour
    {
    }

    /// <summary>Minimal PNG writer (8-bit RGB/RGBA, no filtering) and header reader.</summary>
    internal static class Png
    {
        private static readonly byte[] Signature = { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A };
        private static uint[] crcTable;

        /// <summary>pixels are bottom row first, as in a Texture2D.</summary>
        internal static byte[] Encode(int width, int height, Color[] pixels, bool alpha)
        {
            int channels = alpha ? 4 : 3;
            MemoryStream raw = new MemoryStream();
            using (ZLibStream z = new ZLibStream(raw, CompressionLevel.Fastest, true))
            {
                byte[] row = new byte[1 + width * channels];
                for (int y = height - 1; y >= 0; y--)
                {
                    int i = 1;
                    for (int x = 0; x < width; x++)
                    {
                        Color c = pixels[y * width + x];
                        row[i++] = ToByte(c.r);
                        row[i++] = ToByte(c.g);
                        row[i++] = ToByte(c.b);
                        if (alpha)
                        {
                            row[i++] = ToByte(c.a);
                        }
                    }
                    z.Write(row, 0, row.Length);
                }
            }

            MemoryStream png = new MemoryStream();
            png.Write(Signature, 0, Signature.Length);
            byte[] ihdr = new byte[13];
            WriteInt(ihdr, 0, width);
            WriteInt(ihdr, 4, height);
            ihdr[8] = 8;
            ihdr[9] = (byte)(alpha ? 6 : 2);
            WriteChunk(png, "IHDR", ihdr);
            WriteChunk(png, "IDAT", raw.ToArray());
            WriteChunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        internal static bool TryReadSize(byte[] data, out int width, out int height)
        {
            width = 0;
            height = 0;
            if (data == null || data.Length < 24)
            {
                return false;
            }
            for (int i = 0; i < Signature.Length; i++)
            {
                if (data[i] != Signature[i])
                {
                    return false;
                }
            }
            if (data[12] != 'I' || data[13] != 'H' || data[14] != 'D' || data[15] != 'R')
            {
                return false;
            }
            width = ReadInt(data, 16);
            height = ReadInt(data, 20);
            return width > 0 && height > 0;
        }

        private static byte ToByte(float v)
        {
            return (byte)Mathf.RoundToInt(Mathf.Clamp01(v) * 255f);
        }

        private static void WriteInt(byte[] buffer, int offset, int value)
        {
            buffer[offset] = (byte)(value >> 24);
            buffer[offset + 1] = (byte)(value >> 16);
            buffer[offset + 2] = (byte)(value >> 8);
            buffer[offset + 3] = (byte)value;
        }

        private static int ReadInt(byte[] buffer, int offset)
        {
            return (buffer[offset] << 24) | (buffer[offset + 1] << 16) | (buffer[offset + 2] << 8) | buffer[offset + 3];
        }

        private static void WriteChunk(Stream stream, string type, byte[] data)
        {
            byte[] head = new byte[8];
            WriteInt(head, 0, data.Length);
            for (int i = 0; i < 4; i++)
            {
                head[4 + i] = (byte)type[i];
            }
            stream.Write(head, 0, 8);
            stream.Write(data, 0, data.Length);
            uint crc = UpdateCrc(0xFFFFFFFFu, head, 4, 4);
            crc = UpdateCrc(crc, data, 0, data.Length) ^ 0xFFFFFFFFu;
            byte[] tail = new byte[4];
            WriteInt(tail, 0, (int)crc);
            stream.Write(tail, 0, 4);
        }

        private static uint UpdateCrc(uint crc, byte[] data, int offset, int count)
        {
            if (crcTable == null)
            {
                uint[] table = new uint[256];
                for (uint n = 0; n < 256; n++)
                {
                    uint c = n;
                    for (int k = 0; k < 8; k++)
                    {
                        c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                    }
                    table[n] = c;
                }
                crcTable = table;
            }
            for (int i = offset; i < offset + count; i++)
            {
                crc = crcTable[(crc ^ data[i]) & 0xFF] ^ (crc >> 8);
            }
            return crc;
        }
    }
}
