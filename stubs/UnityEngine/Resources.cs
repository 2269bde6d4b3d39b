// Stand-in for the Unity engine: Resources and the asset types (Sprite, Font, TextAsset, ScriptableObject, animator controllers).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Assets under Engine.ResourcesRoot by path without extension (case-insensitive), cached:
    /// prefabs from .prefab descriptions, data assets from .json, text from .txt/.json/.sql,
    /// controllers from .controller.json; sprites and fonts are blank placeholders.
    /// </summary>
    public static class Resources
    {
        static Dictionary<string, string> files;
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        internal static void ClearCache()
        {
            files = null;
            cache.Clear();
            ProjectSettings.Clear();
        }

        /// <summary>The prefab at path, or null when there is none.</summary>
        public static Object Load(string path)
        {
            return Load(path, typeof(GameObject));
        }

        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }

        internal static Object Load(string path, Type type)
        {
            // The non-generic Load and Load<Object> reach only prefabs here, while Unity's Load
            // with type Object returns whatever asset sits at the path, such as a texture or a
            // text file.
            if (type == typeof(Object))
            {
                type = typeof(GameObject);
            }
            string key = type.FullName + ":" + path.ToLowerInvariant();
            Object asset;
            if (!cache.TryGetValue(key, out asset))
            {
                asset = Create(path, type);
                cache[key] = asset;
            }
            return asset;
        }

        static Object Create(string path, Type type)
        {
            string file;
            // Sprites and fonts are made for any path, even one with no file behind it, so these
            // loads never give null here; Unity returns null when no such asset exists.
            if (type == typeof(Sprite) || type == typeof(Font))
            {
                Object placeholder = (Object)Activator.CreateInstance(type, true);
                placeholder.name = path;
                return placeholder;
            }
            if (type == typeof(TextAsset))
            {
                // Only .txt, .json and .sql files are read as text here, tried in that order;
                // Unity also imports other extensions such as .bytes, .csv and .xml as TextAsset.
                file = FindFile(path, ".txt") ?? FindFile(path, ".json") ?? FindFile(path, ".sql");
                return file == null ? null : new TextAsset(Path.GetFileName(path), File.ReadAllText(file));
            }
            if (type == typeof(RuntimeAnimatorController))
            {
                file = FindFile(path, ".controller.json");
                return file == null ? null : RuntimeAnimatorController.Read(Path.GetFileName(path), file);
            }
            if (typeof(ScriptableObject).IsAssignableFrom(type))
            {
                // Data assets come from a .json file whose members are matched to fields by name,
                // whereas Unity loads them from its own serialized .asset files.
                file = FindFile(path, ".json");
                if (file == null)
                {
                    return null;
                }
                Object data = (Object)Object.New(type);
                data.name = Path.GetFileName(path);
                using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file)))
                {
                    FillFields(data, doc.RootElement);
                }
                return data;
            }
            if (type == typeof(GameObject))
            {
                file = FindFile(path, ".prefab");
                return file == null ? null : PrefabLoader.Build(file);
            }
            return null;
        }

        /// <summary>The file for a resource path plus extension, matched case-insensitively, or null.</summary>
        internal static string FindFile(string path, string extension)
        {
            if (files == null)
            {
                files = new Dictionary<string, string>();
                if (Directory.Exists(Engine.ResourcesRoot))
                {
                    foreach (string f in Directory.GetFiles(Engine.ResourcesRoot, "*", SearchOption.AllDirectories))
                    {
                        string relative = Path.GetRelativePath(Engine.ResourcesRoot, f).Replace('\\', '/');
                        files[relative.ToLowerInvariant()] = f;
                    }
                }
            }
            string found;
            return files.TryGetValue((path + extension).ToLowerInvariant(), out found) ? found : null;
        }

        /// <summary>Sets the serialized fields of target from the JSON object's members of the same names.</summary>
        static void FillFields(object target, JsonElement json)
        {
            foreach (JsonProperty p in json.EnumerateObject())
            {
                FieldInfo f = FindField(target.GetType(), p.Name);
                if (f != null && Object.IsSerialized(f))
                {
                    f.SetValue(target, FromJson(p.Value, f.FieldType));
                }
            }
        }

        internal static FieldInfo FindField(Type type, string name)
        {
            for (Type k = type; k != null; k = k.BaseType)
            {
                FieldInfo f = k.GetField(name, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (f != null)
                {
                    return f;
                }
            }
            return null;
        }

        static object FromJson(JsonElement v, Type t)
        {
            if (v.ValueKind == JsonValueKind.Null)
            {
                return t.IsValueType ? Activator.CreateInstance(t) : null;
            }
            if (t == typeof(string))
            {
                return v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText();
            }
            if (t == typeof(bool))
            {
                return v.GetBoolean();
            }
            if (t.IsEnum)
            {
                return v.ValueKind == JsonValueKind.String ? Enum.Parse(t, v.GetString(), true) : Enum.ToObject(t, v.GetInt64());
            }
            if (t.IsPrimitive)
            {
                double d = v.ValueKind == JsonValueKind.String ? double.Parse(v.GetString(), System.Globalization.CultureInfo.InvariantCulture) : v.GetDouble();
                return Convert.ChangeType(d, t, System.Globalization.CultureInfo.InvariantCulture);
            }
            if (typeof(Object).IsAssignableFrom(t))
            {
                return Load(v.GetString(), t);
            }
            if (t == typeof(Vector2) || t == typeof(Vector3) || t == typeof(Color))
            {
                List<float> n = new List<float>();
                if (v.ValueKind == JsonValueKind.Array)
                {
                    foreach (JsonElement e in v.EnumerateArray())
                    {
                        n.Add(e.GetSingle());
                    }
                }
                else
                {
                    foreach (JsonProperty p in v.EnumerateObject())
                    {
                        n.Add(p.Value.GetSingle());
                    }
                }
                return PrefabLoader.MakeVector(n, t);
            }
            Type element = Object.ElementType(t);
            if (element != null)
            {
                List<object> items = new List<object>();
                foreach (JsonElement e in v.EnumerateArray())
                {
                    items.Add(FromJson(e, element));
                }
                return PrefabLoader.MakeList(items, t, element);
            }
            object value = Object.New(t);
            FillFields(value, v);
            return value;
        }
    }

    /// <summary>A blank placeholder sprite (the art is missing); its name is the resource path.</summary>
    public class Sprite : Object
    {
        internal Sprite()
        {
        }
    }

    /// <summary>A placeholder font named after its resource path.</summary>
    public class Font : Object
    {
        internal Font()
        {
        }
    }

    public class TextAsset : Object
    {
        internal TextAsset(string name, string text)
        {
            this.name = name;
            this.text = text;
        }

        public string text { get; private set; }
    }

    /// <summary>Base of the data assets, loaded from JSON by Resources.</summary>
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return (T)New(typeof(T));
        }
    }

    /// <summary>Clip data of an animator controller: states with length, loop flag and events.</summary>
    public class RuntimeAnimatorController : Object
    {
        internal string defaultState;
        internal readonly List<AnimatorClip> states = new List<AnimatorClip>();

        internal AnimatorClip Find(string stateName)
        {
            return states.Find(s => s.name == stateName);
        }

        internal static RuntimeAnimatorController Read(string name, string file)
        {
            RuntimeAnimatorController controller = new RuntimeAnimatorController();
            controller.name = name;
            using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file)))
            {
                JsonElement root = doc.RootElement;
                controller.defaultState = root.GetProperty("defaultState").GetString();
                foreach (JsonElement s in root.GetProperty("states").EnumerateArray())
                {
                    AnimatorClip clip = new AnimatorClip();
                    clip.name = s.GetProperty("name").GetString();
                    clip.length = s.GetProperty("length").GetSingle();
                    JsonElement v;
                    clip.loop = s.TryGetProperty("loop", out v) && v.GetBoolean();
                    if (s.TryGetProperty("events", out v))
                    {
                        foreach (JsonElement e in v.EnumerateArray())
                        {
                            clip.events.Add(new AnimatorEvent { time = e.GetProperty("time").GetSingle(), function = e.GetProperty("function").GetString() });
                        }
                    }
                    controller.states.Add(clip);
                }
            }
            return controller;
        }
    }

    internal class AnimatorClip
    {
        internal string name;
        internal float length;
        internal bool loop;
        internal readonly List<AnimatorEvent> events = new List<AnimatorEvent>();
    }

    internal class AnimatorEvent
    {
        internal float time;
        internal string function;
    }
}
