// Stand-in for Unity: Time, Debug, Application, PlayerPrefs, Resources, SystemInfo, Input, Screen and Camera.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>
        /// Fixed at one thirtieth of a second here; in Unity it is the measured length of the last
        /// frame.
        /// </summary>
        public static float deltaTime { get { return 1f / 30f; } }
        public static float time { get; internal set; }
    }

    public enum LogType { Error, Warning, Log, Exception }

    public static class Debug
    {
        static void Write(LogType type, string message)
        {
            Console.WriteLine("[" + type + "] " + message);
            Application.Raise(message, type);
        }
        public static void Log(object message) { Write(LogType.Log, message?.ToString() ?? "Null"); }
        public static void LogWarning(object message) { Write(LogType.Warning, message?.ToString() ?? "Null"); }
        public static void LogError(object message) { Write(LogType.Error, message?.ToString() ?? "Null"); }
        public static void LogException(Exception exception) { Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message + "\n" + exception.StackTrace); }
    }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese,
        Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian,
        Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish,
        Thai, Turkish, Ukrainian, Vietnamese, Unknown
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        internal static void Raise(string message, LogType type) { logMessageReceived?.Invoke(message, string.Empty, type); }

        public static string persistentDataPath { get { return Engine.PersistentDataPath; } }
        public static string dataPath { get { return Path.GetDirectoryName(Path.GetFullPath(Engine.ResourcesPath).TrimEnd('/')); } }
        public static string absoluteURL { get { return string.Empty; } }

        public static SystemLanguage systemLanguage
        {
            get
            {
                CultureInfo culture = CultureInfo.CurrentCulture;
                while (culture.Parent != null && culture.Parent != CultureInfo.InvariantCulture && culture.Parent.Name.Length > 0) culture = culture.Parent;
                if (culture.Name.Length == 0) return SystemLanguage.English;
                SystemLanguage lang;
                string english = culture.EnglishName.Split(' ', '(')[0];
                return Enum.TryParse(english, out lang) ? lang : SystemLanguage.Unknown;
            }
        }

        public static NetworkReachability internetReachability
        {
            get { return Engine.InternetReachable ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable; }
        }

        /// <summary>Loads the scene at the end of this frame.</summary>
        public static void LoadLevel(string name) { Engine.RequestScene(name); }
        public static AsyncOperation LoadLevelAsync(string name) { Engine.RequestScene(name); return new AsyncOperation(); }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, JsonElement> values;
        const string FileName = "PlayerPrefs.json";

        static Dictionary<string, JsonElement> Values
        {
            get
            {
                if (values != null) return values;
                string file = Path.Combine(Engine.PersistentDataPath, FileName);
                values = File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(file)) : new Dictionary<string, JsonElement>();
                return values;
            }
        }
        internal static void Forget() { values = null; }

        static void Set(string key, object value) { Values[key] = JsonSerializer.SerializeToElement(value); }

        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, (double)value); }
        public static void SetString(string key, string value) { Set(key, value); }
        public static int GetInt(string key, int defaultValue = 0)
        {
            JsonElement e;
            return Values.TryGetValue(key, out e) && e.ValueKind == JsonValueKind.Number && e.TryGetInt32(out int i) ? i : defaultValue;
        }
        public static float GetFloat(string key, float defaultValue = 0f)
        {
            JsonElement e;
            return Values.TryGetValue(key, out e) && e.ValueKind == JsonValueKind.Number ? (float)e.GetDouble() : defaultValue;
        }
        public static string GetString(string key, string defaultValue = "")
        {
            JsonElement e;
            return Values.TryGetValue(key, out e) && e.ValueKind == JsonValueKind.String ? e.GetString() : defaultValue;
        }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteAll() { Values.Clear(); }
        public static void Save()
        {
            Directory.CreateDirectory(Engine.PersistentDataPath);
            File.WriteAllText(Path.Combine(Engine.PersistentDataPath, FileName), JsonSerializer.Serialize(Values));
        }
    }

    public class TextAsset : Object
    {
        byte[] data = new byte[0];
        public TextAsset() { }
        internal TextAsset(string name, byte[] bytes) { this.name = name; data = bytes; }
        public byte[] bytes { get { return data; } }
        public string text { get { return System.Text.Encoding.UTF8.GetString(data); } }
    }

    public static class Resources
    {
        static string FileFor(string path)
        {
            string full = Path.Combine(Engine.ResourcesPath, path);
            string dir = Path.GetDirectoryName(full);
            if (!Directory.Exists(dir)) return null;
            return Directory.GetFiles(dir).Where(f => !f.EndsWith(".meta")).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == Path.GetFileName(full));
        }

        static Object AssetFor(string file, Type type)
        {
            string name = Path.GetFileNameWithoutExtension(file);
            if (type == typeof(AudioClip)) return new AudioClip { name = name };
            return new TextAsset(name, File.ReadAllBytes(file));
        }

        public static Object Load(string path)
        {
            GameObject prefab = Engine.Prefab(path);
            if (prefab != null) return prefab;
            string file = FileFor(path);
            // Any file that is not a prefab comes back as a TextAsset here, even an image or a
            // sound; Unity returns the asset as its own type.
            return file == null ? null : AssetFor(file, typeof(TextAsset));
        }

        public static Object[] LoadAll(string path) { return LoadAll(path, typeof(Object)); }
        public static T[] LoadAll<T>(string path) where T : Object { return LoadAll(path, typeof(T)).Cast<T>().ToArray(); }

        static Object[] LoadAll(string path, Type type)
        {
            List<Object> found = new List<Object>();
            string dir = Path.Combine(Engine.ResourcesPath, path);
            if (Directory.Exists(dir))
                foreach (string f in Directory.GetFiles(dir, "*", SearchOption.AllDirectories).Where(f => !f.EndsWith(".meta")).OrderBy(f => f, StringComparer.Ordinal))
                    found.Add(AssetFor(f, type == typeof(AudioClip) ? type : typeof(TextAsset)));
            if (type == typeof(Object) || type == typeof(GameObject))
                found.AddRange(Engine.Prefabs.Where(p => p.Key.StartsWith(path.TrimEnd('/') + "/")).Select(p => (Object)p.Value));
            return found.Where(type.IsInstanceOfType).ToArray();
        }

        /// <summary>
        /// Does nothing here; Unity frees the assets that nothing references.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
    }

    public static class SystemInfo
    {
        static string Read(string file) { try { return File.Exists(file) ? File.ReadAllText(file).Trim() : null; } catch (IOException) { return null; } catch (UnauthorizedAccessException) { return null; } }

        public static string deviceUniqueIdentifier
        {
            get { return Engine.DeviceId ?? Read("/etc/machine-id") ?? Environment.MachineName; }
        }
        public static string deviceModel
        {
            get { return Read("/sys/devices/virtual/dmi/id/product_name") ?? System.Runtime.InteropServices.RuntimeInformation.OSArchitecture.ToString(); }
        }
        public static string deviceName { get { return Environment.MachineName; } }
        public static string operatingSystem { get { return System.Runtime.InteropServices.RuntimeInformation.OSDescription; } }
        public static int systemMemorySize { get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); } }
        /// <summary>No graphics device here.</summary>
        public static int graphicsMemorySize { get { return 0; } }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public TouchPhase phase { get; set; }
        public Vector2 position { get; set; }
    }

    public enum LocationServiceStatus { Stopped, Initializing, Running, Failed }

    public struct LocationInfo
    {
        public float latitude { get; internal set; }
        public float longitude { get; internal set; }
    }

    public class LocationService
    {
        /// <summary>The device's position, from the setting LOCATION="latitude,longitude"; unset means the user has it off.</summary>
        public static string Setting = Environment.GetEnvironmentVariable("LOCATION");
        LocationServiceStatus state = LocationServiceStatus.Stopped;

        static float[] Coordinates
        {
            get
            {
                string[] parts = (Setting ?? string.Empty).Split(',');
                float lat, lon;
                if (parts.Length == 2 && float.TryParse(parts[0], NumberStyles.Float, CultureInfo.InvariantCulture, out lat)
                    && float.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out lon)) return new[] { lat, lon };
                return null;
            }
        }
        public bool isEnabledByUser { get { return Coordinates != null; } }
        public LocationServiceStatus status { get { return state; } }
        public LocationInfo lastData
        {
            get { float[] c = state == LocationServiceStatus.Running ? Coordinates : null; return c == null ? new LocationInfo() : new LocationInfo { latitude = c[0], longitude = c[1] }; }
        }
        /// <summary>
        /// Goes straight to Running or Failed here; in Unity, Start first sets Initializing and the
        /// status changes later.
        /// </summary>
        public void Start() { state = isEnabledByUser ? LocationServiceStatus.Running : LocationServiceStatus.Failed; }
        public void Stop() { state = LocationServiceStatus.Stopped; }
    }

    public static class Input
    {
        /// <summary>The touches of the next frame (the host and tests set them; they last one frame).</summary>
        public static Touch[] touches = new Touch[0];
        public static Vector3 mousePosition { get; set; }
        public static readonly LocationService location = new LocationService();
        public static int touchCount { get { return touches.Length; } }
        public static Touch GetTouch(int index) { return touches[index]; }
    }

    public static class Screen
    {
        public static int width = 1280;
        public static int height = 720;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        public static Camera main
        {
            get
            {
                return Engine.objects.Where(g => g.activeInHierarchy && g.tag == "MainCamera")
                    .Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
            }
        }

        public Rect pixelRect { get { return new Rect(0, 0, Screen.width, Screen.height); } }

        /// <summary>Orthographic: a screen pixel is 2*orthographicSize/height world units from the camera's centre.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            // Camera rotation is ignored here; Unity uses the camera's whole transform.
            float unit = 2f * orthographicSize / Screen.height;
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x - Screen.width / 2f) * unit, c.y + (p.y - Screen.height / 2f) * unit, c.z + p.z);
        }
    }
}
