// Stand-in for Unity's PlayerPrefs, Resources, Application and Debug (engine, not rebuilt): prefs saved to a file in the
// data folder; Resources serves what the host registered under a path, else an image file <resources folder>/<path>.png.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    /// <summary>
    /// Keeps prefs in memory and writes them to a file in the data folder as tab-separated type,
    /// key and value lines. Resources returns assets the host registered, then PNGs from the
    /// resources folder cached by path, and makes a centred sprite when one is asked for.
    /// </summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;
        static bool dirty;
        static string FilePath { get { return Path.Combine(Engine.DataPath, "PlayerPrefs.txt"); } }

        static Dictionary<string, object> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, object>();
                if (!File.Exists(FilePath)) return values;
                foreach (string line in File.ReadAllLines(FilePath))
                {
                    string[] p = line.Split('\t');
                    if (p.Length != 3) continue;
                    string key = Unescape(p[1]), v = Unescape(p[2]);
                    values[key] = p[0] == "i" ? int.Parse(v) : p[0] == "f" ? float.Parse(v, System.Globalization.CultureInfo.InvariantCulture) : (object)v;
                }
                return values;
            }
        }

        static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
        static string Unescape(string s)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
                char c = s[++i];
                sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
            }
            return sb.ToString();
        }

        static void Set(string key, object v) { Values[key] = v; dirty = true; }
        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value ?? ""); }
        public static int GetInt(string key, int defaultValue = 0) { return Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
        public static float GetFloat(string key, float defaultValue = 0f) { return Values.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }
        public static string GetString(string key, string defaultValue = "") { return Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteKey(string key) { if (Values.Remove(key)) dirty = true; }
        public static void DeleteAll() { Values.Clear(); dirty = true; }

        public static void Save()
        {
            dirty = false;
            Directory.CreateDirectory(Engine.DataPath);
            File.WriteAllLines(FilePath, Values.Select(p =>
                (p.Value is int ? "i" : p.Value is float ? "f" : "s") + "\t" + Escape(p.Key) + "\t" +
                Escape(p.Value is float f ? f.ToString("R", System.Globalization.CultureInfo.InvariantCulture) : p.Value.ToString())));
        }

        /// <summary>
        /// Engine.Step calls this at the end of each frame, so changes reach the file without Save,
        /// unlike Unity, which writes on Save or on quit.
        /// </summary>
        internal static void Flush() { if (dirty) Save(); }
        public static void Reload() { values = null; dirty = false; }
    }

    public static class Resources
    {
        static readonly List<KeyValuePair<string, Object>> registered = new List<KeyValuePair<string, Object>>();
        static readonly Dictionary<string, Texture2D> files = new Dictionary<string, Texture2D>();

        public static void Register(string path, Object asset) { registered.Add(new KeyValuePair<string, Object>(path, asset)); }
        internal static void Clear() { registered.Clear(); files.Clear(); }

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
        public static Object Load(string path, Type type)
        {
            foreach (var p in registered) if (p.Key == path && type.IsInstanceOfType(p.Value)) return p.Value;
            Texture2D tex = File(path);
            if (tex == null) return null;
            if (type.IsAssignableFrom(typeof(Texture2D))) return tex;
            if (type != typeof(Sprite)) return null;
            Sprite s = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
            s.name = tex.name;
            return s;
        }

        static Texture2D File(string path)
        {
            if (files.TryGetValue(path, out Texture2D t)) return t;
            string file = Path.Combine(Engine.ResourcesPath, path + ".png");
            if (!System.IO.File.Exists(file)) return null;
            t = new Texture2D(2, 2);
            t.LoadImage(System.IO.File.ReadAllBytes(file));
            t.name = Path.GetFileName(path);
            return files[path] = t;
        }

        public static Object[] LoadAll(string path) { return LoadAll<Object>(path); }
        public static T[] LoadAll<T>(string path) where T : Object
        {
            string prefix = path.TrimEnd('/') + "/";
            var list = registered.Where(p => (p.Key == path || p.Key.StartsWith(prefix)) && p.Value is T).Select(p => (T)p.Value).ToList();
            string dir = Path.Combine(Engine.ResourcesPath, path);
            if (Directory.Exists(dir))
                foreach (string f in Directory.GetFiles(dir, "*.png").OrderBy(f => f))
                    if (Load(prefix + Path.GetFileNameWithoutExtension(f), typeof(T)) is T t && !list.Contains(t)) list.Add(t);
            return list.ToArray();
        }
    }

    public enum SystemLanguage { Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown }

    public static class Application
    {
        public static readonly List<string> OpenedUrls = new List<string>();
        /// <summary>
        /// Stays English unless the host sets it, while Unity reports the device's language.
        /// </summary>
        public static SystemLanguage systemLanguage = SystemLanguage.English;
        public static string persistentDataPath { get { return Engine.DataPath; } }
        /// <summary>
        /// Always true here; Unity gives false in the editor outside play mode.
        /// </summary>
        public static bool isPlaying { get { return true; } }
        public static int targetFrameRate = -1;
        /// <summary>
        /// Only records the URL for the host to inspect; Unity opens it.
        /// </summary>
        public static void OpenURL(string url) { OpenedUrls.Add(url); }
        public static AsyncOperation LoadLevelAsync(string name) { return SceneManagement.SceneManager.LoadSceneAsync(name); }
    }

    public static class Debug
    {
        public static bool Verbose;
        /// <summary>
        /// Log and LogWarning print only when Verbose is set, while Unity always logs them.
        /// </summary>
        public static void Log(object message) { if (Verbose) Console.Error.WriteLine(message); }
        public static void Log(object message, Object context) { Log(message); }
        public static void LogWarning(object message) { Log(message); }
        public static void LogWarning(object message, Object context) { Log(message); }
        public static void LogError(object message) { Console.Error.WriteLine(message); }
        public static void LogError(object message, Object context) { LogError(message); }
        public static void LogException(Exception e) { LogError(e); }
        /// <summary>
        /// Does nothing, where Unity draws the line in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
        public bool IsValid() { return name != null; }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() { return new Scene { name = Engine.activeScene, buildIndex = Engine.sceneOrder.IndexOf(Engine.activeScene) }; }
        public static void LoadScene(string sceneName) { Engine.RequestScene(sceneName, false); }
        public static void LoadScene(int sceneBuildIndex) { LoadScene(Engine.sceneOrder[sceneBuildIndex]); }
        /// <summary>
        /// The mode is ignored, so Additive unloads the current scene just like Single, unlike
        /// Unity.
        /// </summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode) { LoadScene(sceneName); }
        public static AsyncOperation LoadSceneAsync(string sceneName) { return Engine.RequestScene(sceneName, true); }
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) { return LoadSceneAsync(Engine.sceneOrder[sceneBuildIndex]); }
    }
}
