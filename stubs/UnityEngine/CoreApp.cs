// Stand-in for UnityEngine's Application, SceneManager, PlayerPrefs (kept in a file under persistentDataPath),
// Debug (writes to Engine.Log) and TextAsset.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class Application
    {
        static string dataDir;
        public static string persistentDataPath
        {
            // Unlike Unity, where persistentDataPath is read-only and names a folder for the
            // company and product, this stub lets it be set and by default uses a GameData folder
            // under the local application data.
            get => dataDir ??= Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "GameData");
            set => dataDir = value;
        }
        /// <summary>
        /// This stub lets dataPath be set and points it at the program's base folder by default; in
        /// Unity it is read-only and, in a player, names the game's data folder.
        /// </summary>
        public static string dataPath { get; set; } = AppContext.BaseDirectory;
        public static int loadedLevel { get; internal set; }
        public static bool isPlaying => true;

        public static void LoadLevel(int index) => Engine.RequestLoad(index, null);
        public static AsyncOperation LoadLevelAsync(int index)
        {
            var op = new AsyncOperation();
            Engine.RequestLoad(index, op);
            return op;
        }
        public static void Quit() => Engine.Quit = true;
    }

    public static class Debug
    {
        static string Text(object message) => message == null ? "Null" : message.ToString();
        public static void Log(object message) => Engine.Log(Text(message));
        /// <summary>
        /// This overload and the other context overloads ignore the context object; Unity uses it
        /// to highlight that object in the editor when the console message is selected.
        /// </summary>
        public static void Log(object message, Object context) => Engine.Log(Text(message));
        public static void LogWarning(object message) => Engine.Log("Warning: " + Text(message));
        public static void LogWarning(object message, Object context) => Engine.Log("Warning: " + Text(message));
        public static void LogError(object message) => Engine.Log("Error: " + Text(message));
        public static void LogError(object message, Object context) => Engine.Log("Error: " + Text(message));
        /// <summary>
        /// All the DrawLine and DrawRay overloads and Break do nothing in this stub, unlike Unity,
        /// which draws the lines in the Scene view and pauses the editor on Break.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration, bool depthTest) { }
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration, bool depthTest) { }
        public static void Break() { }
    }

    public class TextAsset : Object
    {
        internal string content = "";
        internal byte[] data;
        public TextAsset() { }
        public TextAsset(string text) { content = text ?? ""; }
        public string text => content;
        public byte[] bytes => data ?? Encoding.UTF8.GetBytes(content);
    }

    // Kept in "PlayerPrefs.txt" under Application.persistentDataPath, one "kind<TAB>key<TAB>value" a line
    // (kind i, f or s; key and value escaped), read on first use and written by Save.
    public static class PlayerPrefs
    {
        static Dictionary<string, object> prefs;
        static string loadedFrom;

        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

        internal static void Forget() { prefs = null; loadedFrom = null; }

        static Dictionary<string, object> Prefs
        {
            get
            {
                if (prefs != null && loadedFrom == FilePath) return prefs;
                prefs = new Dictionary<string, object>();
                loadedFrom = FilePath;
                if (!File.Exists(loadedFrom)) return prefs;
                foreach (var line in File.ReadAllLines(loadedFrom))
                {
                    var p = line.Split('\t');
                    if (p.Length != 3) continue;
                    string key = Unescape(p[1]), v = Unescape(p[2]);
                    if (p[0] == "i" && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out var i)) prefs[key] = i;
                    else if (p[0] == "f" && float.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out var f)) prefs[key] = f;
                    else if (p[0] == "s") prefs[key] = v;
                }
                return prefs;
            }
        }

        static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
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

        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue) => Prefs.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key) => GetFloat(key, 0f);
        public static float GetFloat(string key, float defaultValue) => Prefs.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
        public static string GetString(string key) => GetString(key, "");
        public static string GetString(string key, string defaultValue) => Prefs.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static void SetInt(string key, int value) => Prefs[key] = value;
        public static void SetFloat(string key, float value) => Prefs[key] = value;
        public static void SetString(string key, string value) => Prefs[key] = value ?? "";
        public static bool HasKey(string key) => Prefs.ContainsKey(key);
        public static void DeleteKey(string key) => Prefs.Remove(key);
        public static void DeleteAll() => Prefs.Clear();

        public static void Save()
        {
            var sb = new StringBuilder();
            foreach (var kv in Prefs)
            {
                string kind = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
                string v = kv.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
                sb.Append(kind).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(v)).Append('\n');
            }
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, sb.ToString());
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) => UnityEngine.Application.LoadLevel(sceneBuildIndex);
    }
}
