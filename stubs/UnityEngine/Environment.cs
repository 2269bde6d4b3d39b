// Stand-in for the Unity engine: Time, Input, Screen, Application, Debug, layers and tags, scenes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>Frame time, advanced by Engine.Step.</summary>
    public static class Time
    {
        static float scale = 1;

        /// <summary>Seconds of the last frame times timeScale.</summary>
        public static float deltaTime { get; private set; }

        public static float unscaledDeltaTime { get; private set; }

        /// <summary>Scaled seconds since Engine.Reset.</summary>
        public static float time { get; private set; }

        public static int frameCount { get; private set; }

        public static float timeScale
        {
            get { return scale; }
            set { scale = value; }
        }

        internal static void Advance(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            deltaTime = dt * scale;
            time += deltaTime;
        }

        internal static void Reset()
        {
            scale = 1;
            deltaTime = 0;
            unscaledDeltaTime = 0;
            time = 0;
            frameCount = 0;
        }
    }

    public enum KeyCode
    {
        None = 0,
        Escape = 27
    }

    /// <summary>Mouse button 0 and keys as set by Engine.SetMouse / Engine.PressKey.</summary>
    public static class Input
    {
        internal static Vector3 position;
        internal static bool target;
        internal static HashSet<KeyCode> pendingKeys = new HashSet<KeyCode>();
        static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static bool held;
        static bool down;
        static bool up;

        public static Vector3 mousePosition
        {
            get { return position; }
        }

        public static bool GetMouseButton(int button)
        {
            // Only button 0 is ever pressed here, so buttons 1 and 2 always read false; Unity
            // reports the right and middle buttons as well.
            return button == 0 && held;
        }

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && down;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return button == 0 && up;
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return keysDown.Contains(key);
        }

        /// <summary>Derives this frame's button edges and key presses.</summary>
        internal static void BeginFrame()
        {
            down = target && !held;
            up = !target && held;
            held = target;
            keysDown = pendingKeys;
            pendingKeys = new HashSet<KeyCode>();
        }

        internal static void Reset()
        {
            position = Vector3.zero;
            target = held = down = up = false;
            pendingKeys.Clear();
            keysDown.Clear();
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Starts at 1280 by 720 and changes only through the internal setters, whereas Unity
        /// reports the real screen or window size.
        /// </summary>
        public static int width { get; internal set; } = 1280;

        public static int height { get; internal set; } = 720;
    }

    public static class Application
    {
        /// <summary>The data folder given to Engine.Reset.</summary>
        public static string persistentDataPath { get; internal set; }

        /// <summary>The application id (Unity's default form: the real one is not known here).</summary>
        public static string identifier
        {
            get { return "com.DefaultCompany.Game"; }
        }

        /// <summary>Prints "OpenURL &lt;url&gt;" to Engine.Log.</summary>
        public static void OpenURL(string url)
        {
            Engine.Log.WriteLine("OpenURL " + url);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Engine.Log.WriteLine(message);
        }

        /// <summary>Prints "Error: " and the message.</summary>
        public static void LogError(object message)
        {
            Engine.Log.WriteLine("Error: " + message);
        }
    }

    /// <summary>Layer, sorting layer and tag names from Resources/ProjectSettings.json.</summary>
    internal static class ProjectSettings
    {
        static readonly string[] builtinTags = { "Untagged", "Respawn", "Finish", "EditorOnly", "MainCamera", "Player", "GameController" };
        static Dictionary<string, List<string>> lists;

        internal static void Clear()
        {
            lists = null;
        }

        internal static List<string> Get(string key)
        {
            if (lists == null)
            {
                lists = new Dictionary<string, List<string>>();
                string file = Resources.FindFile("ProjectSettings", ".json");
                if (file != null)
                {
                    using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file)))
                    {
                        foreach (JsonProperty p in doc.RootElement.EnumerateObject())
                        {
                            List<string> names = new List<string>();
                            foreach (JsonElement e in p.Value.EnumerateArray())
                            {
                                names.Add(e.GetString());
                            }
                            lists[p.Name] = names;
                        }
                    }
                }
            }
            List<string> list;
            return lists.TryGetValue(key, out list) ? list : new List<string> { "Default" };
        }

        internal static bool IsTag(string tag)
        {
            return Array.IndexOf(builtinTags, tag) >= 0 || Get("tags").Contains(tag);
        }
    }

    public struct LayerMask
    {
        /// <summary>The layer's index in the settings, -1 for an unknown name.</summary>
        public static int NameToLayer(string layerName)
        {
            // Only names listed under "layers" count, with just "Default" at 0 when that list is
            // absent; Unity also knows its built-in layers, such as "UI" at 5, without any
            // settings.
            return ProjectSettings.Get("layers").IndexOf(layerName);
        }
    }

    public struct SortingLayer
    {
        /// <summary>The sorting layer's index in the settings, -1 for an unknown name.</summary>
        public static int NameToID(string name)
        {
            // Gives the position in the list, whereas Unity gives each sorting layer's unique id,
            // which for layers other than Default is not its position.
            return ProjectSettings.Get("sortingLayers").IndexOf(name);
        }
    }

    /// <summary>Whole-number settings kept in PlayerPrefs.json under persistentDataPath, written on each change.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, int> ints = new Dictionary<string, int>();

        static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); }
        }

        internal static void Load()
        {
            ints = File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, int>>(File.ReadAllText(FilePath)) : new Dictionary<string, int>();
        }

        public static void Save()
        {
            if (Application.persistentDataPath != null)
            {
                File.WriteAllText(FilePath, JsonSerializer.Serialize(ints));
            }
        }

        public static bool HasKey(string key)
        {
            return ints.ContainsKey(key);
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            int value;
            return ints.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            ints[key] = value;
            Save();
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public readonly string header;

        public HeaderAttribute(string header)
        {
            this.header = header;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute
    {
        public readonly float min;
        public readonly float max;

        public RangeAttribute(float min, float max)
        {
            this.min = min;
            this.max = max;
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute
    {
        /// <summary>
        /// The menu name is dropped, while Unity keeps it as componentMenu.
        /// </summary>
        public AddComponentMenu(string menuName)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class DisallowMultipleComponent : Attribute
    {
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// At the end of the frame: destroys every root not kept by DontDestroyOnLoad and runs the
        /// builder registered with Engine.RegisterScene.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            Engine.pendingScene = sceneName;
        }
    }
}

namespace UnityEngine.Assertions.Must
{
    /// <summary>Only here so the scripts' "using UnityEngine.Assertions.Must" resolves; none of its checks is used.</summary>
    public static class MustExtensions
    {
    }
}
