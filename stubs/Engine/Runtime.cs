// Stand-in for the Unity 4 engine (UnityEngine): time, the device's input, the screen, the application,
// the console, PlayerPrefs kept in a file, and Resources read from the project's Resources folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        /// <summary>
        /// Here this is just Time.time, unlike Unity, where it is the time at which the latest
        /// FixedUpdate step began and moves in fixedDeltaTime steps.
        /// </summary>
        public static float fixedTime { get { return time; } }
        /// <summary>
        /// Fixed at Unity's default of 0.02 and cannot be set here, unlike Unity, where scripts can
        /// change it.
        /// </summary>
        public static float fixedDeltaTime { get { return 0.02f; } }
        public static int frameCount { get; internal set; }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public enum KeyCode { Escape = 27 }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public Vector2 deltaPosition;
        public TouchPhase phase;
    }

    /// <summary>The device: touches (the first one also acting as the mouse and "Fire1"), keys and acceleration,
    /// set by the host between frames (EngineHost.SetFinger, PressKey, acceleration).</summary>
    public static class Input
    {
        internal static readonly SortedDictionary<int, Vector2?> s_Wanted = new SortedDictionary<int, Vector2?>();
        static readonly SortedDictionary<int, Vector2> s_Down = new SortedDictionary<int, Vector2>();
        static readonly List<Touch> s_Touches = new List<Touch>();
        internal static readonly HashSet<KeyCode> s_PendingKeys = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_KeysDown = new HashSet<KeyCode>();
        static Vector3 s_MousePosition;

        public static Vector3 acceleration { get; internal set; }
        public static int touchCount { get { return s_Touches.Count; } }
        public static Touch GetTouch(int index) { return s_Touches[index]; }
        public static Vector3 mousePosition { get { return s_MousePosition; } }

        static TouchPhase? Primary { get { return s_Touches.Count > 0 ? s_Touches[0].phase : (TouchPhase?)null; } }
        public static bool GetMouseButton(int button) { return button == 0 && Primary.HasValue && Primary < TouchPhase.Ended; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && Primary == TouchPhase.Began; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && Primary == TouchPhase.Ended; }
        /// <summary>
        /// Only "Fire1" is known here, tied to the first touch, and any other name gives false,
        /// whereas Unity throws an ArgumentException for a button not set up in its Input Manager.
        /// </summary>
        public static bool GetButton(string buttonName) { return buttonName == "Fire1" && GetMouseButton(0); }
        public static bool GetButtonDown(string buttonName) { return buttonName == "Fire1" && GetMouseButtonDown(0); }
        public static bool GetButtonUp(string buttonName) { return buttonName == "Fire1" && GetMouseButtonUp(0); }
        public static bool GetKeyDown(KeyCode key) { return s_KeysDown.Contains(key); }

        /// <summary>Turns what the host set since the last frame into this frame's touches and keys.</summary>
        internal static void BeginFrame()
        {
            s_Touches.Clear();
            foreach (var f in new List<KeyValuePair<int, Vector2>>(s_Down))
            {
                Vector2? want;
                if (!s_Wanted.TryGetValue(f.Key, out want)) want = f.Value;
                if (want == null)
                {
                    s_Touches.Add(new Touch { fingerId = f.Key, position = f.Value, phase = TouchPhase.Ended });
                    s_Down.Remove(f.Key);
                }
                else
                {
                    Vector2 delta = want.Value - f.Value;
                    s_Touches.Add(new Touch { fingerId = f.Key, position = want.Value, deltaPosition = delta, phase = delta.sqrMagnitude > 0f ? TouchPhase.Moved : TouchPhase.Stationary });
                    s_Down[f.Key] = want.Value;
                }
                s_Wanted.Remove(f.Key);
            }
            foreach (var w in s_Wanted)
            {
                if (w.Value == null) continue;
                s_Touches.Add(new Touch { fingerId = w.Key, position = w.Value.Value, phase = TouchPhase.Began });
                s_Down[w.Key] = w.Value.Value;
            }
            s_Wanted.Clear();
            s_Touches.Sort((a, b) => a.fingerId.CompareTo(b.fingerId));
            if (s_Touches.Count > 0) s_MousePosition = s_Touches[0].position;
            s_KeysDown.Clear();
            s_KeysDown.UnionWith(s_PendingKeys);
            s_PendingKeys.Clear();
        }

        internal static void Reset()
        {
            s_Wanted.Clear(); s_Down.Clear(); s_Touches.Clear();
            s_PendingKeys.Clear(); s_KeysDown.Clear();
            s_MousePosition = Vector3.zero;
            acceleration = Vector3.zero;
        }
    }

    public static class Screen
    {
        public static int width { get; internal set; } = 480;
        public static int height { get; internal set; } = 800;
    }

    public enum SystemLanguage { Japanese = 22, English = 10 }

    public static class Application
    {
        /// <summary>
        /// Always English here, whatever the machine's language, unlike Unity, which reports the
        /// device's language.
        /// </summary>
        public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }
        /// <summary>
        /// Only logs the address here; Unity opens it in the browser.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
        /// <summary>
        /// Only raises EngineHost.QuitRequested and returns, unlike Unity, which ends the player.
        /// </summary>
        public static void Quit() { EngineHost.QuitRequested = true; }
    }

    public static class Debug
    {
        public static void Log(object message) { EngineHost.WriteLog(message == null ? "Null" : message.ToString()); }
        /// <summary>
        /// Writes one console line with a prefix, unlike Unity, which logs warnings and errors as
        /// their own log types.
        /// </summary>
        public static void LogWarning(object message) { Log("Warning: " + message); }
        public static void LogError(object message) { Log("Error: " + message); }
    }

    /// <summary>Save data in a JSON file whose path is the environment variable UNITY_PLAYERPREFS
    /// (default PlayerPrefs.json in the working directory); written by Save and when the application quits.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, JsonElement> s_Values;

        public static string FilePath
        {
            get { return Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS") ?? "PlayerPrefs.json"; }
        }

        static Dictionary<string, JsonElement> Values
        {
            get
            {
                if (s_Values == null)
                {
                    s_Values = File.Exists(FilePath)
                        ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath))
                        : new Dictionary<string, JsonElement>();
                }
                return s_Values;
            }
        }

        public static int GetInt(string key, int defaultValue)
        {
            JsonElement v;
            return Values.TryGetValue(key, out v) && v.ValueKind == JsonValueKind.Number && v.TryGetInt32(out int i) ? i : defaultValue;
        }
        public static void SetInt(string key, int value) { Values[key] = JsonSerializer.SerializeToElement(value); }
        public static string GetString(string key, string defaultValue)
        {
            JsonElement v;
            return Values.TryGetValue(key, out v) && v.ValueKind == JsonValueKind.String ? v.GetString() : defaultValue;
        }
        public static void SetString(string key, string value) { Values[key] = JsonSerializer.SerializeToElement(value); }

        public static void Save()
        {
            string dir = Path.GetDirectoryName(Path.GetFullPath(FilePath));
            Directory.CreateDirectory(dir);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Values, new JsonSerializerOptions { WriteIndented = true }));
        }

        /// <summary>Forgets what is held in memory, as a new process would.</summary>
        internal static void Reload() { s_Values = null; }
    }

    public class AsyncOperation : YieldInstruction { }

    /// <summary>Assets under the project's Resources folder (copied beside the program): a layout (.json) is a
    /// prefab GameObject, a blank .png a Texture2D, a blank .wav an AudioClip (its text, if any, is its length),
    /// a .txt a TextAsset.</summary>
    public static class Resources
    {
        static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();

        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static Object Load(string path, Type systemTypeInstance)
        {
            foreach (string ext in new[] { ".json", ".png", ".wav", ".txt" })
            {
                string file = Path.Combine(EngineHost.ResourcesPath, path + ext);
                if (!File.Exists(file)) continue;
                Object asset;
                if (!s_Cache.TryGetValue(path + ext, out asset) || asset == null)
                {
                    asset = LoadFile(file, ext);
                    asset.name = Path.GetFileName(path);
                    s_Cache[path + ext] = asset;
                }
                if (systemTypeInstance.IsInstanceOfType(asset)) return asset;
                if (asset is GameObject go && typeof(Component).IsAssignableFrom(systemTypeInstance))
                    return go.GetComponent(systemTypeInstance);
            }
            return null;
        }

        static Object LoadFile(string file, string ext)
        {
            if (ext == ".json") return Layout.LoadPrefab(file);
            if (ext == ".png") return new Texture2D(1, 1);
            if (ext == ".txt") return new TextAsset { text = File.ReadAllText(file) };
            string text = File.ReadAllText(file).Trim();
            float length;
            return new AudioClip { length = float.TryParse(text, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out length) ? length : 1f };
        }

        public static void UnloadAsset(Object assetToUnload)
        {
            foreach (var kv in new List<KeyValuePair<string, Object>>(s_Cache))
                if (ReferenceEquals(kv.Value, assetToUnload)) s_Cache.Remove(kv.Key);
        }
        /// <summary>
        /// Unloads nothing; a coroutine that yields the result resumes on the next frame, unlike
        /// Unity, which frees unreferenced assets and resumes it when that is done.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }

        internal static void Reset() { s_Cache.Clear(); }
    }

    public static class GUI
    {
        /// <summary>Nothing is drawn, so no debug button is ever pressed.</summary>
        public static bool Button(Rect position, string text) { return false; }
    }
}
