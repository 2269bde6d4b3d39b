// Stand-in for the Unity engine: UnityEngine.Object (fake null, Destroy, Instantiate).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    /// <summary>Base of every engine object. A destroyed object compares equal to null.</summary>
    public class Object
    {
        string objectName;
        [NonSerialized] internal bool destroyed;

        public string name
        {
            get { return GetName(); }
            set { SetName(value); }
        }

        internal virtual string GetName()
        {
            return objectName;
        }

        internal virtual void SetName(string value)
        {
            objectName = value;
        }

        public static bool operator ==(Object x, Object y)
        {
            bool xNull = (object)x == null || x.destroyed;
            bool yNull = (object)y == null || y.destroyed;
            // Two different destroyed objects compare equal here. In Unity, two non-null
            // references compare by instance ID even after destruction, so there a destroyed
            // object equals only null or itself.
            if (xNull || yNull)
            {
                return xNull && yNull;
            }
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        public static implicit operator bool(Object o)
        {
            return o != null;
        }

        public override bool Equals(object other)
        {
            return other == null ? destroyed : ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            // This stub hashes by reference identity, where Unity returns the instance ID. Either
            // value stays fixed for the object's life, so only the number itself differs.
            return RuntimeHelpers.GetHashCode(this);
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        /// <summary>Destroys the object at the end of the frame.</summary>
        public static void Destroy(Object obj)
        {
            if (obj != null && !Engine.pendingDestroy.Contains(obj))
            {
                Engine.pendingDestroy.Add(obj);
            }
        }

        /// <summary>Destroys the object at the end of the frame once t seconds (scaled) have passed.</summary>
        public static void Destroy(Object obj, float t)
        {
            if (obj != null)
            {
                Engine.timedDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
            }
        }

        /// <summary>Keeps a root object (or the object of a root component) through scene loads.</summary>
        public static void DontDestroyOnLoad(Object target)
        {
            Component component = target as Component;
            GameObject go = component != null ? component.gameObject : target as GameObject;
            if (go == null || go.transform.parent != null)
            {
                Engine.Log.WriteLine("Warning: DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
                return;
            }
            go.keepOnLoad = true;
        }

        /// <summary>
        /// A live copy of a GameObject (or of a component's object, giving the copied component):
        /// its whole hierarchy with serialized fields, inner references pointing into the copy.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            Component component = original as Component;
            GameObject source = component != null ? component.gameObject : original as GameObject;
            // This stub can instantiate only GameObjects and Components (a Component is copied
            // along with its whole object). Unity also clones other engine objects, such as
            // materials or ScriptableObjects, for which this stub throws.
            if (source == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null or not a GameObject or Component.");
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = CloneTree(source, source.name + "(Clone)", map);
            Engine.Register(copy);
            return (T)map[original];
        }

        /// <summary>Copies a hierarchy as an asset (not live, not woken); map gets old -> new objects.</summary>
        internal static GameObject CloneTree(GameObject source, string rootName, Dictionary<Object, Object> map)
        {
            List<Component> sources = new List<Component>();
            GameObject root = CopyObjects(source, null, map, sources);
            root.name = rootName;
            foreach (Component c in sources)
            {
                CopyFields(c, map[c], c.GetType(), map, 0);
            }
            return root;
        }

        static GameObject CopyObjects(GameObject src, Transform parent, Dictionary<Object, Object> map, List<Component> sources)
        {
            GameObject go = new GameObject(src.name, true);
            go.activeSelfValue = src.activeSelfValue;
            go.tagValue = src.tagValue;
            go.layer = src.layer;
            if (src.transform is RectTransform)
            {
                go.EnsureRectTransform();
            }
            map[src] = go;
            if (parent != null)
            {
                go.transform.parentTransform = parent;
                parent.children.Add(go.transform);
            }
            foreach (Component c in src.components)
            {
                map[c] = c is Transform ? go.transform : go.AddRaw(c.GetType());
                sources.Add(c);
            }
            foreach (Transform child in src.transform.children)
            {
                CopyObjects(child.gameObject, go.transform, map, sources);
            }
            return go;
        }

        /// <summary>True for a field the engine serializes: public or [SerializeField] (any field of an engine type), not [NonSerialized].</summary>
        internal static bool IsSerialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly || f.IsLiteral)
            {
                return false;
            }
            bool engine = f.DeclaringType.Assembly == typeof(Object).Assembly;
            if (!engine && !f.IsPublic && !f.IsDefined(typeof(SerializeField), true))
            {
                return false;
            }
            return IsSerializableType(f.FieldType);
        }

        internal static bool IsSerializableType(Type t)
        {
            Type element = ElementType(t);
            if (element != null)
            {
                t = element;
            }
            // Every value type passes this check, including a struct without [Serializable], which
            // Unity's serializer skips. Such a field is therefore copied by Instantiate in this
            // stub, while a Unity clone keeps the field's initial value.
            if (t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
            {
                return true;
            }
            return t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly
                && !typeof(Delegate).IsAssignableFrom(t);
        }

        /// <summary>The element type of an array or List&lt;T&gt;, else null.</summary>
        internal static Type ElementType(Type t)
        {
            if (t.IsArray)
            {
                return t.GetElementType();
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                return t.GetGenericArguments()[0];
            }
            return null;
        }

        /// <summary>An instance made with its parameterless constructor when it has one, its serialized fields filled as by FillDefaults.</summary>
        internal static object New(Type t, int depth = 0)
        {
            ConstructorInfo ctor = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            object o = ctor != null ? ctor.Invoke(null) : RuntimeHelpers.GetUninitializedObject(t);
            FillDefaults(o, depth);
            return o;
        }

        /// <summary>
        /// As the engine's serializer never leaves them null: a null serialized string becomes "",
        /// an array or list empty, a [Serializable] class a new instance.
        /// </summary>
        internal static void FillDefaults(object o, int depth)
        {
            for (Type k = o.GetType(); depth < 7 && k != null && k != typeof(object); k = k.BaseType)
            {
                foreach (FieldInfo f in k.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    Type t = f.FieldType;
                    if (t.IsValueType || typeof(Object).IsAssignableFrom(t) || !IsSerialized(f) || f.GetValue(o) != null)
                    {
                        continue;
                    }
                    Type element = ElementType(t);
                    if (t == typeof(string))
                    {
                        f.SetValue(o, "");
                    }
                    else if (element != null)
                    {
                        f.SetValue(o, t.IsArray ? Array.CreateInstance(element, 0) : Activator.CreateInstance(t));
                    }
                    else
                    {
                        f.SetValue(o, New(t, depth + 1));
                    }
                }
            }
        }

        static void CopyFields(object src, object dst, Type type, Dictionary<Object, Object> map, int depth)
        {
            for (Type k = type; k != null && k != typeof(object); k = k.BaseType)
            {
                foreach (FieldInfo f in k.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (IsSerialized(f))
                    {
                        f.SetValue(dst, CopyValue(f.GetValue(src), f.FieldType, map, depth));
                    }
                }
            }
        }

        static object CopyValue(object v, Type t, Dictionary<Object, Object> map, int depth)
        {
            if (v == null || t.IsValueType || v is string)
            {
                return v;
            }
            Object o = v as Object;
            if (o != null)
            {
                Object mapped;
                return map.TryGetValue(o, out mapped) ? mapped : o;
            }
            Type element = ElementType(t);
            if (t.IsArray)
            {
                Array source = (Array)v;
                Array array = Array.CreateInstance(element, source.Length);
                for (int i = 0; i < source.Length; i++)
                {
                    array.SetValue(CopyValue(source.GetValue(i), element, map, depth), i);
                }
                return array;
            }
            if (element != null)
            {
                IList list = (IList)Activator.CreateInstance(t);
                foreach (object e in (IList)v)
                {
                    list.Add(CopyValue(e, element, map, depth));
                }
                return list;
            }
            if (depth >= 10)
            {
                return null;
            }
            object copy = New(t);
            CopyFields(v, copy, t, map, depth + 1);
            return copy;
        }
    }
}
