// Stand-in for the Unity engine (UnityEngine): Debug, Gizmos, Screen, Application, PlayerPrefs, Random, Rect,
// LayerMask, Gradient and the script attributes. Written from the calls in src/.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    /// <summary>Logs to Console.Out; errors and exceptions are also kept in Errors.</summary>
    public static class Debug
    {
        /// <summary>Messages of LogError and LogException calls since the last reset.</summary>
        public static readonly List<string> Errors = new List<string>();

        /// <summary>False turns console output off (Errors still fills).</summary>
        public static bool Echo = true;

        public static void Log(object message)
        {
            Write(Format(message));
        }

        public static void LogWarning(object message)
        {
            // This prints exactly like Log in this stub, with no mark that it is a warning and
            // nothing added to Errors, whereas Unity records it as a warning entry.
            Write(Format(message));
        }

        public static void LogError(object message)
        {
            string text = Format(message);
            lock (Errors)
            {
                Errors.Add(text);
            }
            Write(text);
        }

        /// <summary>Prints "Type: message" and the stack trace.</summary>
        public static void LogException(System.Exception exception)
        {
            string text = exception.GetType().Name + ": " + exception.Message;
            lock (Errors)
            {
                Errors.Add(text);
            }
            Write(exception.StackTrace != null ? text + "\n" + exception.StackTrace : text);
        }

        /// <summary>
        /// Draws nothing in this stub; Unity draws the line in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color = default(Color))
        {
        }

        /// <summary>
        /// Does nothing here; Unity draws the ray from start to start + dir in the Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color = default(Color))
        {
        }

        internal static void ResetState()
        {
            lock (Errors)
            {
                Errors.Clear();
            }
        }

        private static string Format(object message)
        {
            return message == null ? "Null" : message.ToString();
        }

        private static void Write(string text)
        {
            if (Echo)
            {
                System.Console.Out.WriteLine(text);
            }
        }
    }

    /// <summary>Editor drawing; every call does nothing.</summary>
    public static class Gizmos
    {
        public static Color color { get; set; }

        public static void DrawLine(Vector3 from, Vector3 to)
        {
        }

        public static void DrawWireSphere(Vector3 center, float radius)
        {
        }

        public static void DrawSphere(Vector3 center, float radius)
        {
        }

        public static void DrawCube(Vector3 center, Vector3 size)
        {
        }

        public static void DrawWireCube(Vector3 center, Vector3 size)
        {
        }
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1280;
        public static int height { get; private set; } = 720;
        public static bool fullScreen { get; set; }

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            // Width and height change at once here, while Unity applies a new resolution only
            // after the current frame ends.
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }

        internal static void ResetState()
        {
            width = 1280;
            height = 720;
            fullScreen = false;
        }
    }

    public static class Application
    {
        /// <summary>The last URL passed to OpenURL (null if none since the last reset).</summary>
        public static string LastOpenedURL { get; private set; }

        public static int targetFrameRate { get; set; } = -1;

        public static bool isPlaying
        {
            // Always true in this stub; in Unity it is false in the Editor outside Play mode.
            get { return true; }
        }

        public static string persistentDataPath
        {
            // Gives the working directory here, unlike Unity, which gives a per-application data
            // folder chosen by the platform.
            get { return Directory.GetCurrentDirectory(); }
        }

        public static void Quit()
        {
            Engine.Quit();
        }

        public static void CancelQuit()
        {
            Engine.CancelQuit();
        }

        /// <summary>Opens nothing: logs "OpenURL: url" and records it.</summary>
        public static void OpenURL(string url)
        {
            LastOpenedURL = url;
            Debug.Log("OpenURL: " + url);
        }

        internal static void ResetState()
        {
            LastOpenedURL = null;
            targetFrameRate = -1;
        }
    }

    /// <summary>Typed keys in memory; saved to FilePath (one "type key value" line per key) when it is set.</summary>
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        private static string filePath;

        /// <summary>The file Save writes. Setting it loads the file if it exists. Null keeps prefs in memory only.</summary>
        public static string FilePath
        {
            get { return filePath; }
            set
            {
                filePath = value;
                if (value != null && File.Exists(value))
                {
                    Load(value);
                }
            }
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            object v;
            return values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            object v;
            return values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            object v;
            return values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            values[key] = value;
        }

        public static void SetFloat(string key, float value)
        {
            values[key] = value;
        }

        public static void SetString(string key, string value)
        {
            values[key] = value ?? "";
        }

        public static bool HasKey(string key)
        {
            return values.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            values.Remove(key);
        }

        public static void DeleteAll()
        {
            values.Clear();
        }

        public static void Save()
        {
            if (filePath == null)
            {
                return;
            }
            List<string> keys = new List<string>(values.Keys);
            keys.Sort(System.StringComparer.Ordinal);
            StringBuilder sb = new StringBuilder();
            foreach (string key in keys)
            {
                object v = values[key];
                string tag;
                string text;
                if (v is int)
                {
                    tag = "i";
                    text = ((int)v).ToString(CultureInfo.InvariantCulture);
                }
                else if (v is float)
                {
                    tag = "f";
                    text = ((float)v).ToString("R", CultureInfo.InvariantCulture);
                }
                else
                {
                    tag = "s";
                    text = (string)v;
                }
                sb.Append(tag).Append('\t').Append(Escape(key)).Append('\t').Append(Escape(text)).Append('\n');
            }
            string dir = Path.GetDirectoryName(Path.GetFullPath(filePath));
            Directory.CreateDirectory(dir);
            File.WriteAllText(filePath, sb.ToString());
        }

        internal static void ResetState()
        {
            values.Clear();
            filePath = null;
        }

        private static void Load(string path)
        {
            values.Clear();
            foreach (string line in File.ReadAllLines(path))
            {
                string[] parts = line.Split('\t');
                if (parts.Length != 3)
                {
                    continue;
                }
                string key = Unescape(parts[1]);
                string text = Unescape(parts[2]);
                if (parts[0] == "i")
                {
                    int i;
                    if (int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out i))
                    {
                        values[key] = i;
                    }
                }
                else if (parts[0] == "f")
                {
                    float f;
                    if (float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out f))
                    {
                        values[key] = f;
                    }
                }
                else if (parts[0] == "s")
                {
                    values[key] = text;
                }
            }
        }

        private static string Escape(string s)
        {
            return s.Replace("\\", "\\\\").Replace("\n", "\\n").Replace("\r", "\\r").Replace("\t", "\\t");
        }

        private static string Unescape(string s)
        {
            StringBuilder sb = new StringBuilder(s.Length);
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (c == '\\' && i + 1 < s.Length)
                {
                    char n = s[++i];
                    sb.Append(n == 'n' ? '\n' : n == 'r' ? '\r' : n == 't' ? '\t' : n);
                }
                else
                {
                    sb.Append(c);
                }
            }
            return sb.ToString();
        }
    }

    /// <summary>Backed by a seedable System.Random.</summary>
    public static class Random
    {
        private static System.Random rng = new System.Random();

        /// <summary>min inclusive, max exclusive; min when max is not above min.</summary>
        public static int Range(int min, int max)
        {
            return max > min ? min + rng.Next(max - min) : min;
        }

        /// <summary>Between min and max, both inclusive.</summary>
        public static float Range(float min, float max)
        {
            return min + (float)rng.NextDouble() * (max - min);
        }

        public static float value
        {
            // NextDouble stays below 1, so this value is in [0, 1) here, whereas Unity's
            // Random.value can also return 1.
            get { return (float)rng.NextDouble(); }
        }

        public static void InitState(int seed)
        {
            // A seed feeds System.Random here, so the same seed yields a different sequence of
            // numbers than in Unity, whose generator differs.
            rng = new System.Random(seed);
        }

        internal static void ResetState()
        {
            rng = new System.Random();
        }
    }

    public struct Rect
    {
        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }

        public float x { get; set; }
        public float y { get; set; }
        public float width { get; set; }
        public float height { get; set; }
    }

    /// <summary>A layer bit mask; layer names come from a fixed table.</summary>
    public struct LayerMask
    {
        private static readonly string[] names = new string[32];

        static LayerMask()
        {
            names[0] = "Default";
            names[1] = "TransparentFX";
            names[2] = "Ignore Raycast";
            names[4] = "Water";
            names[5] = "UI";
            names[8] = "Player";
            names[9] = "Weapon";
            names[10] = "World";
            names[11] = "Bullet";
        }

        private int m_Mask;

        public int value
        {
            get { return m_Mask; }
            set { m_Mask = value; }
        }

        public static implicit operator int(LayerMask mask)
        {
            return mask.m_Mask;
        }

        public static implicit operator LayerMask(int intVal)
        {
            LayerMask mask = default(LayerMask);
            mask.m_Mask = intVal;
            return mask;
        }

        /// <summary>-1 for an unknown name.</summary>
        public static int NameToLayer(string layerName)
        {
            return System.Array.IndexOf(names, layerName);
        }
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

    /// <summary>Linear blend of colour and alpha keys; white when it has no keys.</summary>
    public class Gradient
    {
        public GradientColorKey[] colorKeys = new GradientColorKey[0];
        public GradientAlphaKey[] alphaKeys = new GradientAlphaKey[0];

        public Color Evaluate(float time)
        {
            Color c = Color.white;
            if (colorKeys != null && colorKeys.Length > 0)
            {
                float[] times = new float[colorKeys.Length];
                for (int i = 0; i < times.Length; i++)
                {
                    times[i] = colorKeys[i].time;
                }
                int a;
                int b;
                float t;
                Locate(times, time, out a, out b, out t);
                c = Color.Lerp(colorKeys[a].color, colorKeys[b].color, t);
            }
            float alpha = 1f;
            if (alphaKeys != null && alphaKeys.Length > 0)
            {
                float[] times = new float[alphaKeys.Length];
                for (int i = 0; i < times.Length; i++)
                {
                    times[i] = alphaKeys[i].time;
                }
                int a;
                int b;
                float t;
                Locate(times, time, out a, out b, out t);
                alpha = Mathf.Lerp(alphaKeys[a].alpha, alphaKeys[b].alpha, t);
            }
            c.a = alpha;
            return c;
        }

        /// <summary>Finds the keys around time (keys in increasing time order) and the blend between them.</summary>
        private static void Locate(float[] times, float time, out int a, out int b, out float t)
        {
            a = 0;
            b = 0;
            t = 0f;
            if (time <= times[0])
            {
                return;
            }
            for (int i = 1; i < times.Length; i++)
            {
                if (time <= times[i])
                {
                    a = i - 1;
                    b = i;
                    float span = times[b] - times[a];
                    t = span > 0f ? (time - times[a]) / span : 1f;
                    return;
                }
            }
            a = b = times.Length - 1;
        }
    }

    [System.AttributeUsage(System.AttributeTargets.Field)]
    public sealed class SerializeField : System.Attribute
    {
    }

    [System.AttributeUsage(System.AttributeTargets.Field)]
    public sealed class HideInInspector : System.Attribute
    {
    }

    [System.AttributeUsage(System.AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : System.Attribute
    {
        public readonly string header;

        public HeaderAttribute(string header)
        {
            this.header = header;
        }
    }

    [System.AttributeUsage(System.AttributeTargets.Field)]
    public sealed class MultilineAttribute : System.Attribute
    {
        public readonly int lines;

        public MultilineAttribute()
        {
            lines = 3;
        }

        public MultilineAttribute(int lines)
        {
            this.lines = lines;
        }
    }

    [System.AttributeUsage(System.AttributeTargets.Field)]
    public class TooltipAttribute : System.Attribute
    {
        public readonly string tooltip;

        public TooltipAttribute(string tooltip)
        {
            this.tooltip = tooltip;
        }
    }

    [System.AttributeUsage(System.AttributeTargets.Method, AllowMultiple = true)]
    public sealed class ContextMenu : System.Attribute
    {
        public readonly string menuItem;

        public ContextMenu(string itemName)
        {
            menuItem = itemName;
        }
    }

    [System.AttributeUsage(System.AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : System.Attribute
    {
        public System.Type m_Type0;

        public RequireComponent(System.Type requiredComponent)
        {
            m_Type0 = requiredComponent;
        }
    }

    [System.AttributeUsage(System.AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : System.Attribute
    {
    }

    [System.AttributeUsage(System.AttributeTargets.Class)]
    public sealed class AddComponentMenu : System.Attribute
    {
        public AddComponentMenu(string menuName)
        {
            componentMenu = menuName;
        }

        public string componentMenu { get; }
    }
}
