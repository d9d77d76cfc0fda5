// Stand-in for the Unity engine: platform services (web requests, player prefs, application,
// screen, camera, input, device info, logging, textures, immediate-mode GUI records, crash
// reports, resources).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Threading.Tasks;

namespace UnityEngine
{
    /// <summary>HTTP GET, or POST of a WWWForm; the request runs in the background and is polled through isDone.</summary>
    public class WWW
    {
        static readonly HttpClient client = new HttpClient();
        readonly Task<(byte[] body, string error)> task;

        public WWW(string url) : this(url, null) { }

        public WWW(string url, WWWForm form)
        {
            this.url = url;
            task = Fetch(url, form);
        }

        static async Task<(byte[], string)> Fetch(string url, WWWForm form)
        {
            try
            {
                using (HttpResponseMessage r = form == null
                    ? await client.GetAsync(url).ConfigureAwait(false)
                    : await client.PostAsync(url, form.Content()).ConfigureAwait(false))
                {
                    byte[] body = await r.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                    return (body, r.IsSuccessStatusCode ? null : (int)r.StatusCode + " " + r.ReasonPhrase);
                }
            }
            catch (Exception e)
            {
                return (new byte[0], e.Message);
            }
        }

        public string url { get; }
        public bool isDone { get { return task.IsCompleted; } }
        public string error { get { return isDone ? task.Result.error : null; } }
        public byte[] bytes { get { return isDone ? task.Result.body : null; } }
        public string text { get { return isDone ? Encoding.UTF8.GetString(task.Result.body) : null; } }

        public Texture2D texture
        {
            get
            {
                var t = new Texture2D(2, 2);
                t.LoadImage(bytes);
                return t;
            }
        }
    }

    public class WWWForm
    {
        readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }

        /// <summary>application/x-www-form-urlencoded, UTF-8.</summary>
        internal HttpContent Content() { return new FormUrlEncodedContent(fields); }
    }

    /// <summary>Kept in the JSON file FilePath: loaded on first use, written on every change.</summary>
    public static class PlayerPrefs
    {
        static string filePath;
        static Dictionary<string, string> data;

        public static string FilePath
        {
            get { return filePath ?? (filePath = Path.Combine(Application.persistentDataPath, "playerprefs.json")); }
            set
            {
                filePath = value;
                data = null;
            }
        }

        static Dictionary<string, string> Data
        {
            get
            {
                if (data != null) return data;
                data = new Dictionary<string, string>();
                if (File.Exists(FilePath))
                    using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(FilePath)))
                        foreach (JsonProperty p in doc.RootElement.EnumerateObject())
                            data[p.Name] = p.Value.ToString();
                return data;
            }
        }

        internal static void Unload() { data = null; }

        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue)
        {
            return Data.TryGetValue(key, out string v) ? v : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Data[key] = value ?? "";
            // Writes the file on every SetString and DeleteKey. Unity instead keeps changes in
            // memory and writes them on Save or when the application quits.
            Save();
        }

        public static bool HasKey(string key) { return Data.ContainsKey(key); }

        public static void DeleteKey(string key)
        {
            Data.Remove(key);
            Save();
        }

        public static void Save()
        {
            string dir = Path.GetDirectoryName(Path.GetFullPath(FilePath));
            Directory.CreateDirectory(dir);
            var options = new JsonSerializerOptions { WriteIndented = true, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Data, options));
        }
    }

    public enum RuntimePlatform
    {
        OSXPlayer, WindowsPlayer, IPhonePlayer, Android, LinuxPlayer,
        WP8Player, WSAPlayerX86, WSAPlayerX64, WSAPlayerARM
    }

    public static class Application
    {
        static string persistentPath;

        public static string persistentDataPath
        {
            get
            {
                return persistentPath ?? (persistentPath = Path.Combine(
                    Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Game"));
            }
            set { persistentPath = value; }
        }

        public static string dataPath { get { return Path.Combine(AppContext.BaseDirectory, "Data").Replace('\\', '/'); } }
        /// <summary>
        /// A fixed value here, unlike Unity, which returns the version set in the player settings.
        /// </summary>
        public static string version { get { return "1.0"; } }

        /// <summary>A desktop player of the OS the program runs on.</summary>
        public static RuntimePlatform platform
        {
            get
            {
                return OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer
                    : OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer;
            }
        }

        /// <summary>Set by Quit(); the host ends its loop.</summary>
        public static bool QuitRequested { get; set; }

        public static void Quit() { QuitRequested = true; }
        /// <summary>
        /// Only prints the URL here; Unity hands it to the operating system to open.
        /// </summary>
        public static void OpenURL(string url) { Console.Out.WriteLine("OpenURL: " + url); }
    }

    public static class Screen
    {
        /// <summary>
        /// Settable here, with a fixed 960 by 640 default. In Unity, Screen.width and Screen.height
        /// are read-only and give the real window size.
        /// </summary>
        public static int width { get; set; } = 960;
        public static int height { get; set; } = 640;
    }

    public class Camera : Behaviour
    {
        static Camera mainCamera;

        /// <summary>
        /// Creates a camera on first use, so this is never null. Unity returns the first enabled
        /// camera tagged MainCamera, or null when there is none.
        /// </summary>
        public static Camera main { get { return mainCamera ?? (mainCamera = new Camera()); } }
        public float aspect { get { return Screen.width / (float)Screen.height; } }
    }

    public enum KeyCode
    {
        Return = 13, Escape = 27
    }

    public static class Input
    {
        static HashSet<KeyCode> pending = new HashSet<KeyCode>();
        static HashSet<KeyCode> down = new HashSet<KeyCode>();

        /// <summary>Host/test entry: GetKeyDown(key) is true during the next frame only.</summary>
        public static void PressKey(KeyCode key) { pending.Add(key); }

        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }

        internal static void BeginFrame()
        {
            down = pending;
            pending = new HashSet<KeyCode>();
        }

        internal static void EndFrame() { down.Clear(); }

        internal static void Reset()
        {
            pending.Clear();
            down.Clear();
        }
    }

    public static class SystemInfo
    {
        /// <summary>Stable per machine and user: a SHA-1 of both, in hex.</summary>
        public static string deviceUniqueIdentifier
        {
            get
            {
                byte[] hash = SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName));
                return Convert.ToHexString(hash).ToLowerInvariant();
            }
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.Out.WriteLine(message); }
        /// <summary>
        /// Warnings and errors print to standard output just as Log does, while Unity's console
        /// marks each message with its level.
        /// </summary>
        public static void LogWarning(object message) { Console.Out.WriteLine(message); }
        public static void LogError(object message) { Console.Out.WriteLine(message); }
        public static void LogException(Exception exception) { Console.Out.WriteLine(exception); }
    }

    public class Texture : Object
    {
        public int width { get; set; }
        public int height { get; set; }
    }

    public class Texture2D : Texture
    {
        byte[] data;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        /// <summary>Keeps the bytes; a PNG's size is read from its header.</summary>
        public bool LoadImage(byte[] data)
        {
            if (data == null || data.Length == 0) return false;
            // The bytes are kept undecoded, and any non-empty array returns true. Unity decodes
            // PNG or JPG data into pixels and returns false when the data can't be decoded. Only a
            // PNG's width and height are read here, so other data leaves the size as it was.
            this.data = data;
            if (data.Length >= 24 && data[0] == 0x89 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
            {
                width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
                height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
            }
            return true;
        }

        /// <summary>The loaded bytes, or a blank (transparent) PNG of the texture's size.</summary>
        public byte[] EncodeToPNG() { return data != null ? (byte[])data.Clone() : BlankPng(Math.Max(width, 1), Math.Max(height, 1)); }

        static byte[] BlankPng(int w, int h)
        {
            byte[] pixels;
            using (var ms = new MemoryStream())
            {
                using (var z = new ZLibStream(ms, CompressionLevel.Optimal)) z.Write(new byte[(w * 4 + 1) * h]);
                pixels = ms.ToArray();
            }
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            var header = new byte[13];
            BigEndian(header, 0, (uint)w);
            BigEndian(header, 4, (uint)h);
            header[8] = 8;
            header[9] = 6;
            Chunk(png, "IHDR", header);
            Chunk(png, "IDAT", pixels);
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void BigEndian(byte[] b, int at, uint v)
        {
            b[at] = (byte)(v >> 24);
            b[at + 1] = (byte)(v >> 16);
            b[at + 2] = (byte)(v >> 8);
            b[at + 3] = (byte)v;
        }

        static void Chunk(Stream s, string type, byte[] body)
        {
            var head = new byte[8];
            BigEndian(head, 0, (uint)body.Length);
            Encoding.ASCII.GetBytes(type, 0, 4, head, 4);
            uint crc = 0xFFFFFFFF;
            foreach (byte b in head.Skip(4).Concat(body))
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            }
            var tail = new byte[4];
            BigEndian(tail, 0, ~crc);
            s.Write(head);
            s.Write(body);
            s.Write(tail);
        }
    }

    public class Sprite : Object { }

    public class Font : Object
    {
        public Font(string name) { this.name = name; }
    }

    /// <summary>Records what OnGUI draws into Drawn ("label: TEXT", "button: TEXT"); Press makes a button report a click.</summary>
    public static class GUILayout
    {
        public static readonly List<string> Drawn = new List<string>();
        static readonly List<string> pressed = new List<string>();
        static readonly List<string> toPress = new List<string>();

        /// <summary>Host/test entry: in the next OnGUI pass, Button(label) returns true once.</summary>
        public static void Press(string label) { toPress.Add(label); }

        public static void Label(string text) { Drawn.Add("label: " + text); }

        public static bool Button(string text)
        {
            Drawn.Add("button: " + text);
            return pressed.Remove(text);
        }

        /// <summary>
        /// Empty here, so nothing is laid out; Unity places the controls up to EndHorizontal in one
        /// row.
        /// </summary>
        public static void BeginHorizontal() { }
        public static void EndHorizontal() { }

        internal static void Begin()
        {
            Drawn.Clear();
            pressed.AddRange(toPress);
            toPress.Clear();
        }

        internal static void End() { pressed.Clear(); }

        internal static void Reset()
        {
            Drawn.Clear();
            pressed.Clear();
            toPress.Clear();
        }
    }

    /// <summary>Report files in persistentDataPath/CrashReports, oldest first.</summary>
    public sealed class CrashReport
    {
        readonly string file;

        CrashReport(string file)
        {
            this.file = file;
            time = File.GetLastWriteTime(file);
            text = File.ReadAllText(file);
        }

        public readonly DateTime time;
        public readonly string text;

        public static CrashReport[] reports
        {
            get
            {
                string dir = Path.Combine(Application.persistentDataPath, "CrashReports");
                if (!Directory.Exists(dir)) return new CrashReport[0];
                return Directory.GetFiles(dir).OrderBy(File.GetLastWriteTime).Select(f => new CrashReport(f)).ToArray();
            }
        }

        public void Remove() { File.Delete(file); }
    }

    /// <summary>Prefab assets built by the host's registered builders, once each.</summary>
    public static class Resources
    {
        static readonly Dictionary<string, Func<GameObject>> builders = new Dictionary<string, Func<GameObject>>();
        static readonly Dictionary<string, GameObject> cache = new Dictionary<string, GameObject>();

        /// <summary>Host/test entry: the builder of the asset at path.</summary>
        public static void Register(string path, Func<GameObject> build)
        {
            builders[path] = build;
            cache.Remove(path);
        }

        /// <summary>Host/test entry: runs build in asset scope; the objects it makes are prefab assets, not scene objects.</summary>
        public static GameObject BuildAsset(Func<GameObject> build)
        {
            Player.assetDepth++;
            try
            {
                return build();
            }
            finally
            {
                Player.assetDepth--;
            }
        }

        /// <summary>The asset at path (or its component T); null when nothing is registered there.</summary>
        public static T Load<T>(string path) where T : Object
        {
            if (!cache.TryGetValue(path, out GameObject go))
            {
                if (!builders.TryGetValue(path, out Func<GameObject> build)) return null;
                cache[path] = go = BuildAsset(build);
            }
            return go as T ?? go.GetComponent(typeof(T)) as T;
        }

        internal static void ClearCache() { cache.Clear(); }
    }
}
