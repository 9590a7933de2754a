// Stand-in for Unity's services (UnityEngine): time, input, the Android application and its paths, PlayerPrefs, logs, resources, sound.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public static class Input
    {
        internal static bool clicked;
        public static Vector3 mousePosition { get; internal set; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && clicked; }
        /// <summary>
        /// Always false in this stub, unlike Unity, where it is true in the frame the key goes
        /// down.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) { return false; }
    }

    public static class Application
    {
        public static int targetFrameRate;
        /// <summary>
        /// Fixed at Android here, whereas Unity reports the platform that is actually running.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); } }
        public static string streamingAssetsPath { get { return dataPath + "/StreamingAssets"; } }
        public static string persistentDataPath
        {
            get { return Directory.CreateDirectory(Engine.DataFolder + "/Android/data/com.example.constellation/files").FullName; }
        }
        /// <summary>
        /// Only prints the address to standard output, where Unity opens it in the browser; tests
        /// read that line from the output.
        /// </summary>
        public static void OpenURL(string url) { Console.WriteLine("OpenURL " + url); }
        public static void Quit() { Engine.Quit(); }
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed 960 by 640 in this stub; Unity gives the current screen size.
        /// </summary>
        public static int width { get { return 960; } }
        public static int height { get { return 640; } }
    }

    public static class SystemInfo
    {
        static string id;
        /// <summary>Made once per data folder and kept there.</summary>
        public static string deviceUniqueIdentifier
        {
            get
            {
                if (id != null) return id;
                string file = Path.Combine(Engine.DataFolder, "device_id");
                if (!File.Exists(file))
                {
                    Directory.CreateDirectory(Engine.DataFolder);
                    File.WriteAllText(file, Guid.NewGuid().ToString("N"));
                }
                return id = File.ReadAllText(file).Trim();
            }
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.Error.WriteLine(message); }
        public static void LogException(Exception e) { Console.Error.WriteLine("Exception: " + e); }
    }

    /// <summary>Kept in a file in persistentDataPath, written on each change.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, JsonElement> values;
        static string File { get { return Application.persistentDataPath + "/PlayerPrefs.json"; } }

        static Dictionary<string, JsonElement> Values()
        {
            return values ??= System.IO.File.Exists(File)
                ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(System.IO.File.ReadAllText(File))
                : new Dictionary<string, JsonElement>();
        }

        static void Set(string key, object value)
        {
            Values()[key] = JsonSerializer.SerializeToElement(value);
            System.IO.File.WriteAllText(File, JsonSerializer.Serialize(values));
        }

        public static int GetInt(string key, int defaultValue = 0) { return Values().TryGetValue(key, out JsonElement e) ? e.GetInt32() : defaultValue; }
        public static string GetString(string key, string defaultValue = "") { return Values().TryGetValue(key, out JsonElement e) ? e.GetString() : defaultValue; }
        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value); }
    }

    public class TextAsset : Object
    {
        public string text { get; }
        public TextAsset(string text) { this.text = text; }
    }

    public class Texture : Object { }

    public class AudioClip : Object { }

    public static class Resources
    {
        /// <summary>Text comes from Resources/path.json; art is missing, so it is a blank placeholder named after the path's last part.</summary>
        public static T Load<T>(string path) where T : Object
        {
            // Any type other than TextAsset gives a placeholder even when nothing exists at the
            // path, where Unity returns null for a missing asset.
            if (typeof(T) != typeof(TextAsset)) return Placeholder<T>(Path.GetFileName(path));
            string file = Application.dataPath + "/Resources/" + path + ".json";
            return File.Exists(file) ? (T)(Object)new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) } : null;
        }

        public static T[] LoadAll<T>(string folder) where T : Object
        {
            string dir = Application.dataPath + "/Resources/" + folder;
            if (!Directory.Exists(dir)) return new T[0];
            return Directory.GetFiles(dir).OrderBy(f => f).Select(f => Placeholder<T>(Path.GetFileNameWithoutExtension(f))).ToArray();
        }

        internal static T Placeholder<T>(string name) where T : Object
        {
            Object o = typeof(T) == typeof(GameObject) ? new GameObject(name, false) : (Object)Activator.CreateInstance(typeof(T), true);
            o.name = name;
            return (T)o;
        }
    }

    /// <summary>There is no sound device: each clip played while not muted is logged.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool mute;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            if (!mute) Debug.Log("AudioSource plays " + clip?.name);
        }

        public void PlayOneShot(AudioClip oneShot)
        {
            if (!mute) Debug.Log("AudioSource plays " + oneShot?.name);
        }
    }

    public class Camera : Behaviour
    {
        public static Camera main { get { return GameObject.FindWithTag("MainCamera")?.GetComponent<Camera>(); } }
        public Rect rect = new Rect(0, 0, 1, 1);
        public float orthographicSize = 1;

        /// <summary>
        /// Only shifts by half the fixed screen, ignoring the camera's position and
        /// orthographicSize, which Unity's projection uses.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 p) { return new Vector3(p.x - Screen.width / 2f, p.y - Screen.height / 2f, p.z); }
        public Vector3 WorldToScreenPoint(Vector3 p) { return new Vector3(p.x + Screen.width / 2f, p.y + Screen.height / 2f, p.z); }
    }

    public class GUITexture : Behaviour
    {
        public Rect pixelInset;
        public Color color = Color.white;
    }

    public class ParticleSystem : Component
    {
        public float duration = 1;
    }
}
