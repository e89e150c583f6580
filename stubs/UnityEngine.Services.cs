// Stand-in for the rest of the Unity engine (UnityEngine) that the game's scripts call: keyboard,
// physics bodies, camera, materials and textures, Resources, Application, Debug, JsonUtility and
// the inspector attributes, each doing its plain work. It is not Unity; see README.md.
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using Newtonsoft.Json;

namespace UnityEngine
{
    /// <summary>Unity's values for the keys that the game uses.</summary>
    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Space = 32,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z
    }

    /// <summary>The keyboard; the host presses and releases keys between frames.</summary>
    public static class Input
    {
        static HashSet<KeyCode> held = new HashSet<KeyCode>();
        static HashSet<KeyCode> down = new HashSet<KeyCode>();
        static HashSet<string> buttonsDown = new HashSet<string>();

        public static string inputString { get; set; } = "";
        public static bool anyKeyDown { get { return down.Count > 0 || buttonsDown.Count > 0; } }

        public static bool GetKey(KeyCode key) { return held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static bool GetButtonDown(string buttonName) { return buttonsDown.Contains(buttonName); }

        public static void Press(KeyCode key)
        {
            if (held.Add(key))
                down.Add(key);
        }

        public static void Release(KeyCode key) { held.Remove(key); }
        public static void PressButton(string buttonName) { buttonsDown.Add(buttonName); }

        internal static void EndFrame()
        {
            down.Clear();
            buttonsDown.Clear();
            inputString = "";
        }

        internal static void Reset()
        {
            held.Clear();
            EndFrame();
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public float mass = 1;

        /// <summary>
        /// Only the velocity changes here; nothing moves the body or applies gravity, unlike
        /// Unity's physics, which does both for a non-kinematic Rigidbody.
        /// </summary>
        public void AddForce(Vector3 force) { velocity = velocity + force * (Time.fixedDeltaTime / mass); }
        /// <summary>
        /// The torque ignores the body's inertia, unlike Unity, which divides by it.
        /// </summary>
        public void AddTorque(Vector3 torque) { angularVelocity = angularVelocity + torque * Time.fixedDeltaTime; }
    }

    public class Camera : Component
    {
        /// <summary>
        /// This returns the first active Camera of any tag, while Unity's Camera.main looks for an
        /// enabled camera tagged MainCamera.
        /// </summary>
        public static Camera main { get { return Object.FindObjectOfType<Camera>(); } }
    }

    public class BoxCollider : Component
    {
    }

    public class Shader : Object
    {
        /// <summary>
        /// Every name gives a new Shader here, where Unity returns null for a shader it cannot
        /// find.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Material : Object
    {
        Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        Dictionary<string, Vector2> scales = new Dictionary<string, Vector2>();

        public Material(Shader shader) { this.shader = shader; }

        public Shader shader { get; set; }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }

        public void SetTexture(string propertyName, Texture value) { textures[propertyName] = value; }
        public Texture GetTexture(string propertyName) { return textures.GetValueOrDefault(propertyName); }
        public void SetTextureScale(string propertyName, Vector2 value) { scales[propertyName] = value; }
        public Vector2 GetTextureScale(string propertyName) { return scales.GetValueOrDefault(propertyName, Vector2.one); }

        public void CopyPropertiesFromMaterial(Material mat)
        {
            textures = new Dictionary<string, Texture>(mat.textures);
            scales = new Dictionary<string, Vector2>(mat.scales);
        }
    }

    public enum FilterMode
    {
        Point,
        Bilinear,
        Trilinear
    }

    public class Texture : Object
    {
        public int width;
        public int height;
        public FilterMode filterMode = FilterMode.Bilinear;
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class Font : Object
    {
        public Material material;
    }

    public class AudioClip : Object
    {
    }

    public class Gradient
    {
    }

    public class ScriptableObject : Object
    {
    }

    public static class Resources
    {
        /// <summary>The images in path under the Resources folder beside the program, by name.</summary>
        public static T[] LoadAll<T>(string path) where T : Object
        {
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            if (!Directory.Exists(folder))
                return new T[0];
            // Only PNG files on disk are read, and only as a Texture2D with a width and height and
            // no pixels; Unity loads any asset type built into Resources.
            return Directory.GetFiles(folder, "*.png").OrderBy(f => f, StringComparer.Ordinal).Select(LoadImage).OfType<T>().ToArray();
        }

        static Texture2D LoadImage(string file)
        {
            // A PNG's width and height are the first two big-endian ints of its IHDR chunk.
            byte[] png = File.ReadAllBytes(file);
            return new Texture2D(BinaryPrimitives.ReadInt32BigEndian(png.AsSpan(16)), BinaryPrimitives.ReadInt32BigEndian(png.AsSpan(20))) { name = Path.GetFileNameWithoutExtension(file) };
        }
    }

    public static class Screen
    {
        public static int width { get; set; } = 1920;
        public static int height { get; set; } = 1080;
    }

    public static class Application
    {
        public static string companyName { get; set; } = "DefaultCompany";
        public static string productName { get; set; } = "KeyStress";
        public static string bundleIdentifier { get; set; } = "com.DefaultCompany.KeyStress";

        /// <summary>As Unity makes it on Linux: $XDG_CONFIG_HOME (else ~/.config)/unity3d/company/product, made when asked.</summary>
        public static string persistentDataPath
        {
            get
            {
                string config = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
                if (string.IsNullOrEmpty(config))
                    config = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".config");
                return Directory.CreateDirectory(Path.Combine(config, "unity3d", companyName, productName)).FullName;
            }
        }

        /// <summary>Writes the screen, supersized, as a PNG; with no renderer here the picture is blank.</summary>
        public static void CaptureScreenshot(string filename, int superSize)
        {
            int scale = Math.Max(superSize, 1);
            int width = Screen.width * scale;
            int height = Screen.height * scale;
            MemoryStream pixels = new MemoryStream();
            using (ZLibStream zlib = new ZLibStream(pixels, CompressionLevel.Fastest, true))
                zlib.Write(new byte[(width * 3 + 1) * height]);
            byte[] header = new byte[13];
            BinaryPrimitives.WriteInt32BigEndian(header, width);
            BinaryPrimitives.WriteInt32BigEndian(header.AsSpan(4), height);
            header[8] = 8;
            header[9] = 2;
            using (FileStream file = File.Create(filename))
            {
                file.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
                WriteChunk(file, "IHDR", header);
                WriteChunk(file, "IDAT", pixels.ToArray());
                WriteChunk(file, "IEND", new byte[0]);
            }
        }

        static void WriteChunk(Stream file, string type, byte[] data)
        {
            byte[] body = Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
            uint crc = 0xFFFFFFFF;
            foreach (byte b in body)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++)
                    crc = (crc >> 1) ^ (0xEDB88320u & (0u - (crc & 1)));
            }
            byte[] number = new byte[4];
            BinaryPrimitives.WriteInt32BigEndian(number, data.Length);
            file.Write(number);
            file.Write(body);
            BinaryPrimitives.WriteUInt32BigEndian(number, ~crc);
            file.Write(number);
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    public static class JsonUtility
    {
        /// <summary>
        /// Newtonsoft writes public properties as well as public fields, unlike Unity's
        /// JsonUtility, which skips properties.
        /// </summary>
        public static string ToJson(object obj) { return JsonConvert.SerializeObject(obj); }
        public static void FromJsonOverwrite(string json, object objectToOverwrite) { JsonConvert.PopulateObject(json, objectToOverwrite); }
    }

    public class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
        public int order { get; set; }
    }

    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }

    public class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip) { }
    }

    public class HideInInspectorAttribute : Attribute
    {
    }

    public class RequireComponentAttribute : Attribute
    {
        /// <summary>
        /// The type is ignored, so AddComponent adds nothing more here, while Unity adds the
        /// required component.
        /// </summary>
        public RequireComponentAttribute(Type requiredComponent) { }
    }
}
