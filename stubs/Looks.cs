// A plain stand-in for Unity's rendering parts: renderers, materials, particle systems, lines, gradients, textures, sprites and screenshots.
using System;
using System.Buffers.Binary;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
    public class Shader : Object
    {
        /// <summary>
        /// Any name gives a new shader here, while Unity returns null for a shader it cannot find.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        public Color color { get; set; } = new Color(1, 1, 1, 1);

        public Material(Shader shader) => name = shader == null ? "" : shader.name;

        public Material(Material source)
        {
            // Only the name and color are copied here, while Unity's copy constructor takes over
            // the shader and all of the material's properties.
            name = source.name;
            color = source.color;
        }
    }

    public class Renderer : Component
    {
        // The copy this renderer made on a read of material; a copied object makes its own.
        [NonSerialized] Material ownMaterial;

        public Material sharedMaterial { get; set; }

        /// <summary>Reading makes this renderer its own copy of the shared material once, like Unity.</summary>
        public Material material
        {
            get
            {
                if (sharedMaterial != null && !ReferenceEquals(sharedMaterial, ownMaterial))
                {
                    ownMaterial = new Material(sharedMaterial) { name = sharedMaterial.name + " (Instance)" };
                    sharedMaterial = ownMaterial;
                }
                return sharedMaterial;
            }
            set { sharedMaterial = value; }
        }
    }

    public class MeshRenderer : Renderer { }

    public class ParticleSystemRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        Vector3[] positions = new Vector3[2];

        /// <summary>
        /// The stub always has two positions and throws IndexOutOfRangeException for any other
        /// index, while Unity's LineRenderer has a settable positionCount and logs an error for an
        /// index out of bounds.
        /// </summary>
        public void SetPosition(int index, Vector3 position) => positions[index] = position;
    }

    public struct GradientColorKey
    {
        public Color color;
        public float time;

        public GradientColorKey(Color col, float time)
        {
            color = col;
            this.time = time;
        }
    }

    public struct GradientAlphaKey
    {
        public float alpha;
        public float time;

        public GradientAlphaKey(float alpha, float time)
        {
            this.alpha = alpha;
            this.time = time;
        }
    }

    public class Gradient
    {
        /// <summary>
        /// A new Gradient here has no keys at all, while Unity's starts with white color keys and
        /// alpha keys of 1 at times 0 and 1.
        /// </summary>
        public GradientColorKey[] colorKeys { get; set; } = new GradientColorKey[0];
        public GradientAlphaKey[] alphaKeys { get; set; } = new GradientAlphaKey[0];

        public void SetKeys(GradientColorKey[] colorKeys, GradientAlphaKey[] alphaKeys)
        {
            this.colorKeys = colorKeys;
            this.alphaKeys = alphaKeys;
        }
    }

    public class ParticleSystem : Component
    {
        bool playing = true;
        bool paused;
        MinMaxCurve startLifetimeValue = 5f;
        MinMaxCurve startSizeValue = 1f;
        MinMaxCurve startSpeedValue = 5f;
        MinMaxGradient colorValue;

        public bool isPlaying => playing;

        public bool isPaused => paused;

        public void Play()
        {
            playing = true;
            paused = false;
        }

        public void Pause()
        {
            if (playing)
                paused = true;
            playing = false;
        }

        public MainModule main => new MainModule(this);

        public ColorOverLifetimeModule colorOverLifetime => new ColorOverLifetimeModule(this);

        /// <summary>Writes through to its particle system, like Unity's.</summary>
        public struct MainModule
        {
            readonly ParticleSystem system;

            internal MainModule(ParticleSystem system) => this.system = system;

            public MinMaxCurve startLifetime { get => system.startLifetimeValue; set => system.startLifetimeValue = value; }

            public MinMaxCurve startSize { get => system.startSizeValue; set => system.startSizeValue = value; }

            public MinMaxCurve startSpeed { get => system.startSpeedValue; set => system.startSpeedValue = value; }
        }

        public struct ColorOverLifetimeModule
        {
            readonly ParticleSystem system;

            internal ColorOverLifetimeModule(ParticleSystem system) => this.system = system;

            public MinMaxGradient color { get => system.colorValue; set => system.colorValue = value; }
        }

        public struct MinMaxCurve
        {
            public float constant { get; set; }

            public MinMaxCurve(float constant) => this.constant = constant;

            public static implicit operator MinMaxCurve(float constant) => new MinMaxCurve(constant);
        }

        public struct MinMaxGradient
        {
            public Gradient gradient { get; set; }

            public MinMaxGradient(Gradient gradient) => this.gradient = gradient;

            public static implicit operator MinMaxGradient(Gradient gradient) => new MinMaxGradient(gradient);
        }
    }

    public class Texture2D : Object
    {
        public int width { get; private set; }
        public int height { get; private set; }

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        /// <summary>Takes the size from a PNG's header; false for anything else.</summary>
        public bool LoadImage(byte[] data)
        {
            // Unity decodes the pixels and also accepts JPG data, while here only a PNG's size is
            // read and no pixels are stored.
            if (data == null || data.Length < 24 || data[0] != 0x89 || Encoding.ASCII.GetString(data, 1, 3) != "PNG"
                || Encoding.ASCII.GetString(data, 12, 4) != "IHDR")
                return false;
            width = BinaryPrimitives.ReadInt32BigEndian(data.AsSpan(16));
            height = BinaryPrimitives.ReadInt32BigEndian(data.AsSpan(20));
            return true;
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }

        /// <summary>Null, with an error, when the rect is not inside the texture.</summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            if (texture == null)
                throw new ArgumentNullException(nameof(texture));
            if (rect.x < 0 || rect.y < 0 || rect.x + rect.width > texture.width || rect.y + rect.height > texture.height)
            {
                Debug.LogError("Could not create sprite: the rect lies outside the texture.");
                return null;
            }
            return new Sprite { texture = texture, rect = rect, name = texture.name };
        }
    }

    public static class ScreenCapture
    {
        /// <summary>Writes a blank PNG of the screen's size into Application.persistentDataPath.</summary>
        public static void CaptureScreenshot(string filename)
        {
            var path = Path.Combine(Application.persistentDataPath, filename);
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
            // The image is always black, since every pixel byte stays zero, while Unity captures
            // the rendered frame.
            File.WriteAllBytes(path, BlankPng(Screen.width, Screen.height));
            Console.WriteLine("[Screenshot] " + path);
        }

        static byte[] BlankPng(int width, int height)
        {
            using var png = new MemoryStream();
            png.Write(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10 });
            var header = new byte[13];
            BinaryPrimitives.WriteInt32BigEndian(header, width);
            BinaryPrimitives.WriteInt32BigEndian(header.AsSpan(4), height);
            header[8] = 8;
            header[9] = 2;
            Chunk(png, "IHDR", header);
            using (var pixels = new MemoryStream())
            {
                using (var zlib = new ZLibStream(pixels, CompressionLevel.Fastest, true))
                {
                    var row = new byte[1 + width * 3];
                    for (int y = 0; y < height; y++)
                        zlib.Write(row);
                }
                Chunk(png, "IDAT", pixels.ToArray());
            }
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void Chunk(Stream png, string type, byte[] data)
        {
            var head = new byte[8];
            BinaryPrimitives.WriteInt32BigEndian(head, data.Length);
            Encoding.ASCII.GetBytes(type, 0, 4, head, 4);
            png.Write(head);
            png.Write(data);
            uint crc = 0xFFFFFFFF;
            crc = Crc(crc, head, 4, 4);
            crc = Crc(crc, data, 0, data.Length);
            var tail = new byte[4];
            BinaryPrimitives.WriteUInt32BigEndian(tail, ~crc);
            png.Write(tail);
        }

        static uint Crc(uint crc, byte[] data, int start, int count)
        {
            for (int i = start; i < start + count; i++)
            {
                crc ^= data[i];
                for (int k = 0; k < 8; k++)
                    crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            }
            return crc;
        }
    }
}
