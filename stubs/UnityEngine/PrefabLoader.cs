// Stand-in for the Unity engine: builds prefab assets from their text descriptions (.prefab files).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    /// <summary>
    /// Reads a prefab description: an optional "variant &lt;path&gt;" line, then one line per object:
    /// "path | segment | segment", a segment being inactive, active, layer=name, tag=name or a
    /// component name followed by field=value pairs. Values are set after every object and
    /// component exists, so @path references may point forward.
    /// </summary>
    internal static class PrefabLoader
    {
        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

        class Assignment
        {
            internal Component target;
            internal string member;
            internal string value;
            internal int line;
        }

        internal static GameObject Build(string file)
        {
            string rootName = Path.GetFileName(file);
            rootName = rootName.Substring(0, rootName.Length - ".prefab".Length);
            string[] lines = File.ReadAllLines(file);
            GameObject root = null;
            List<Assignment> assignments = new List<Assignment>();
            for (int i = 0; i < lines.Length; i++)
            {
                string line = lines[i].Trim();
                if (line.Length == 0 || line.StartsWith("#"))
                {
                    continue;
                }
                try
                {
                    if (root == null && line.StartsWith("variant "))
                    {
                        GameObject basePrefab = Resources.Load<GameObject>(line.Substring(8).Trim());
                        if (basePrefab == null)
                        {
                            throw new FileNotFoundException("no prefab " + line.Substring(8).Trim());
                        }
                        root = Object.CloneTree(basePrefab, rootName, new Dictionary<Object, Object>());
                        continue;
                    }
                    if (root == null)
                    {
                        root = new GameObject(rootName, true);
                    }
                    ReadLine(root, line, i + 1, assignments);
                }
                catch (Exception e)
                {
                    throw new InvalidDataException(file + ":" + (i + 1) + ": " + e.Message, e);
                }
            }
            if (root == null)
            {
                root = new GameObject(rootName, true);
            }
            UseRectTransforms(root.transform);
            foreach (Assignment a in assignments)
            {
                try
                {
                    // A Transform may have been replaced by a RectTransform since the line was read.
                    object target = a.target is Transform ? a.target.gameObject.transform : a.target;
                    SetMember(target, a.member, a.value, root);
                }
                catch (Exception e)
                {
                    throw new InvalidDataException(file + ":" + a.line + ": " + a.member + ": " + e.Message, e);
                }
            }
            return root;
        }

        static void ReadLine(GameObject root, string line, int number, List<Assignment> assignments)
        {
            List<string> segments = Split(line, '|');
            GameObject go = Resolve(root, segments[0], true);
            for (int s = 1; s < segments.Count; s++)
            {
                string segment = segments[s];
                if (segment == "inactive" || segment == "active")
                {
                    go.activeSelfValue = segment == "active";
                }
                else if (segment.StartsWith("layer="))
                {
                    go.layer = LayerMask.NameToLayer(segment.Substring(6));
                    if (go.layer < 0)
                    {
                        throw new ArgumentException("unknown layer " + segment.Substring(6));
                    }
                }
                else if (segment.StartsWith("tag="))
                {
                    go.tag = segment.Substring(4);
                }
                else
                {
                    List<string> tokens = Split(segment, ' ');
                    Component c = GetOrAdd(go, FindType(tokens[0]));
                    for (int t = 1; t < tokens.Count; t++)
                    {
                        int eq = tokens[t].IndexOf('=');
                        if (eq <= 0)
                        {
                            throw new FormatException("expected field=value: " + tokens[t]);
                        }
                        assignments.Add(new Assignment { target = c, member = tokens[t].Substring(0, eq), value = tokens[t].Substring(eq + 1), line = number });
                    }
                }
            }
        }

        static Component GetOrAdd(GameObject go, Type type)
        {
            if (type == typeof(RectTransform))
            {
                return go.EnsureRectTransform();
            }
            return go.GetComponent(type) ?? go.AddComponent(type);
        }

        static Type FindType(string name)
        {
            Type found;
            if (types.TryGetValue(name, out found))
            {
                return found;
            }
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] all;
                try
                {
                    all = assembly.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    all = e.Types;
                }
                foreach (Type t in all)
                {
                    if (t != null && t.Name == name && typeof(Component).IsAssignableFrom(t) && !t.IsAbstract)
                    {
                        found = t;
                    }
                }
                if (found != null)
                {
                    break;
                }
            }
            if (found == null)
            {
                throw new TypeLoadException("unknown component " + name);
            }
            types[name] = found;
            return found;
        }

        /// <summary>The object at a path below root ("." is root); missing objects are created when create is set.</summary>
        static GameObject Resolve(GameObject root, string path, bool create)
        {
            Transform t = root.transform;
            if (path == ".")
            {
                return root;
            }
            foreach (string part in path.Split('/'))
            {
                Transform child = t.children.Find(c => c.name == part);
                if (child == null)
                {
                    if (!create)
                    {
                        throw new ArgumentException("no object " + path);
                    }
                    child = new GameObject(part, true).transform;
                    child.parentTransform = t;
                    t.children.Add(child);
                }
                t = child;
            }
            return t.gameObject;
        }

        /// <summary>Children of UI objects get RectTransforms, as the editor gives them.</summary>
        static void UseRectTransforms(Transform t)
        {
            foreach (Transform child in t.children.ToArray())
            {
                if (t is RectTransform)
                {
                    child.gameObject.EnsureRectTransform();
                }
            }
            foreach (Transform child in t.children)
            {
                UseRectTransforms(child);
            }
        }

        /// <summary>Sets a field (any visibility, base classes too) or settable property by name.</summary>
        static void SetMember(object target, string name, string raw, GameObject root)
        {
            for (Type k = target.GetType(); k != null; k = k.BaseType)
            {
                BindingFlags flags = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
                FieldInfo f = k.GetField(name, flags);
                if (f != null)
                {
                    f.SetValue(target, Parse(raw, f.FieldType, root));
                    return;
                }
                PropertyInfo p = k.GetProperty(name, flags);
                if (p != null && p.CanWrite)
                {
                    p.SetValue(target, Parse(raw, p.PropertyType, root));
                    return;
                }
            }
            throw new MissingMemberException(target.GetType().Name + " has no field " + name);
        }

        static object Parse(string raw, Type t, GameObject root)
        {
            string s = raw.Trim();
            Type element = Object.ElementType(t);
            if (s == "null")
            {
                return t.IsValueType ? Activator.CreateInstance(t) : null;
            }
            if (element != null && s.StartsWith("["))
            {
                List<object> items = new List<object>();
                foreach (string item in Split(s.Substring(1, s.Length - 2), ','))
                {
                    items.Add(Parse(item, element, root));
                }
                return MakeList(items, t, element);
            }
            if (s.StartsWith("@"))
            {
                GameObject go = Resolve(root, Unquote(s.Substring(1)), false);
                if (t == typeof(GameObject))
                {
                    return go;
                }
                return t == typeof(Transform) ? go.transform : go.GetComponent(t);
            }
            if (s.StartsWith("res:"))
            {
                return Resources.Load(Unquote(s.Substring(4)), t);
            }
            if (s.StartsWith("\""))
            {
                return Unquote(s);
            }
            if (s.StartsWith("("))
            {
                List<float> n = new List<float>();
                foreach (string part in Split(s.Substring(1, s.Length - 2), ','))
                {
                    n.Add(float.Parse(part, CultureInfo.InvariantCulture));
                }
                return MakeVector(n, t);
            }
            if (t == typeof(string))
            {
                return s;
            }
            if (t == typeof(bool))
            {
                return bool.Parse(s);
            }
            if (t.IsEnum)
            {
                return Enum.Parse(t, s, true);
            }
            return Convert.ChangeType(double.Parse(s, CultureInfo.InvariantCulture), t, CultureInfo.InvariantCulture);
        }

        /// <summary>A Vector2, Vector3, Color (alpha 1 if left out) or Quaternion (from 3 Euler angles) from numbers.</summary>
        internal static object MakeVector(List<float> n, Type t)
        {
            float z = n.Count > 2 ? n[2] : 0;
            if (t == typeof(Vector2))
            {
                return new Vector2(n[0], n[1]);
            }
            if (t == typeof(Vector3))
            {
                return new Vector3(n[0], n[1], z);
            }
            if (t == typeof(Color))
            {
                return new Color(n[0], n[1], z, n.Count > 3 ? n[3] : 1);
            }
            if (t == typeof(Quaternion))
            {
                return n.Count > 3 ? new Quaternion(n[0], n[1], n[2], n[3]) : Quaternion.Euler(n[0], n[1], z);
            }
            throw new FormatException("a vector cannot go in a " + t.Name);
        }

        /// <summary>An array or List of the given type holding the items.</summary>
        internal static object MakeList(List<object> items, Type t, Type element)
        {
            if (t.IsArray)
            {
                Array array = Array.CreateInstance(element, items.Count);
                for (int i = 0; i < items.Count; i++)
                {
                    array.SetValue(items[i], i);
                }
                return array;
            }
            IList list = (IList)Activator.CreateInstance(t);
            foreach (object item in items)
            {
                list.Add(item);
            }
            return list;
        }

        static string Unquote(string s)
        {
            if (!s.StartsWith("\""))
            {
                return s;
            }
            StringBuilder b = new StringBuilder();
            for (int i = 1; i < s.Length - 1; i++)
            {
                if (s[i] == '\\' && i + 1 < s.Length - 1)
                {
                    i++;
                }
                b.Append(s[i]);
            }
            return b.ToString();
        }

        /// <summary>
        /// Splits at sep (' ' meaning any whitespace) outside quotes, parentheses and brackets;
        /// the parts are trimmed and empty ones dropped.
        /// </summary>
        static List<string> Split(string s, char sep)
        {
            List<string> parts = new List<string>();
            StringBuilder current = new StringBuilder();
            int depth = 0;
            bool quoted = false;
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (quoted)
                {
                    if (c == '\\' && i + 1 < s.Length)
                    {
                        current.Append(c);
                        c = s[++i];
                    }
                    else if (c == '"')
                    {
                        quoted = false;
                    }
                }
                else if (c == '"')
                {
                    quoted = true;
                }
                else if (c == '(' || c == '[')
                {
                    depth++;
                }
                else if (c == ')' || c == ']')
                {
                    depth--;
                }
                else if (depth == 0 && (sep == ' ' ? char.IsWhiteSpace(c) : c == sep))
                {
                    Flush(parts, current);
                    continue;
                }
                current.Append(c);
            }
            Flush(parts, current);
            return parts;
        }

        static void Flush(List<string> parts, StringBuilder current)
        {
            string part = current.ToString().Trim();
            if (part.Length > 0)
            {
                parts.Add(part);
            }
            current.Clear();
        }
    }
}
