// Stand-in for the Unity engine: GameObject (hierarchy node, components, activation, lookups).
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    /// <summary>An object of the scene (or of a prefab asset) holding components.</summary>
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfValue = true;
        internal string tagValue = "Untagged";
        /// <summary>Part of a prefab asset: never woken, gets no messages.</summary>
        internal bool isAsset;
        internal bool keepOnLoad;

        /// <summary>
        /// A plain field that takes any int, while Unity's layer property rejects values outside 0
        /// to 31.
        /// </summary>
        public int layer;

        /// <summary>A new live root object named "New Game Object".</summary>
        public GameObject() : this("New Game Object")
        {
        }

        /// <summary>A new live root object.</summary>
        public GameObject(string name) : this(name, false)
        {
        }

        internal GameObject(string name, bool asset)
        {
            this.name = name;
            isAsset = asset;
            transform = new Transform();
            transform.go = this;
            components.Add(transform);
            if (!asset)
            {
                Engine.live.Add(transform);
                Engine.roots.Add(this);
            }
        }

        public Transform transform { get; private set; }

        public bool activeSelf
        {
            get { return activeSelfValue; }
        }

        public bool activeInHierarchy
        {
            get { return activeSelfValue && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public string tag
        {
            get { return tagValue; }
            set
            {
                if (!ProjectSettings.IsTag(value))
                {
                    // Unity throws UnityException here, not ArgumentException, so a catch written
                    // for one type misses the other.
                    throw new ArgumentException("Tag: " + value + " is not defined.");
                }
                tagValue = value;
            }
        }

        /// <summary>Activates or deactivates the object: OnEnable/OnDisable (and a first Awake) down the tree.</summary>
        public void SetActive(bool value)
        {
            // A destroyed object is silently ignored, where Unity throws MissingReferenceException
            // on any use of it.
            if (activeSelfValue == value || destroyed)
            {
                return;
            }
            bool was = activeInHierarchy;
            activeSelfValue = value;
            if (isAsset)
            {
                return;
            }
            bool now = activeInHierarchy;
            if (!was && now)
            {
                Engine.Wake(this);
            }
            else if (was && !now)
            {
                Engine.Sleep(this);
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        /// <summary>Adds a component; on a live active object it gets Awake and OnEnable at once.</summary>
        public Component AddComponent(Type componentType)
        {
            // There is no DisallowMultipleComponent check, so a second copy is always added, where
            // Unity refuses it.
            Component c = AddRaw(componentType);
            if (!isAsset)
            {
                Engine.live.Add(c);
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && activeInHierarchy)
                {
                    Engine.WakeBehaviour(mb);
                }
            }
            return c;
        }

        /// <summary>Creates and attaches a component without registering or waking it.</summary>
        internal Component AddRaw(Type type)
        {
            if (typeof(UIBehaviour).IsAssignableFrom(type) || type == typeof(Canvas))
            {
                EnsureRectTransform();
            }
            Component c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            FillDefaults(c, 0);
            components.Add(c);
            return c;
        }

        /// <summary>Replaces the Transform by a RectTransform keeping its values and place (as UI components do).</summary>
        internal RectTransform EnsureRectTransform()
        {
            RectTransform rect = transform as RectTransform;
            if (rect != null)
            {
                return rect;
            }
            Transform old = transform;
            rect = new RectTransform();
            rect.go = this;
            rect.localPosition = old.localPosition;
            rect.localRotation = old.localRotation;
            rect.localScale = old.localScale;
            rect.parentTransform = old.parentTransform;
            if (old.parentTransform != null)
            {
                List<Transform> siblings = old.parentTransform.children;
                siblings[siblings.IndexOf(old)] = rect;
            }
            rect.children.AddRange(old.children);
            foreach (Transform child in rect.children)
            {
                child.parentTransform = rect;
            }
            components[0] = rect;
            transform = rect;
            old.destroyed = true;
            if (!isAsset)
            {
                Engine.live.Remove(old);
                Engine.live.Add(rect);
            }
            return rect;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (!c.destroyed && type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> found = new List<T>();
            foreach (Component c in components)
            {
                if (!c.destroyed && c is T)
                {
                    found.Add((T)(object)c);
                }
            }
            return found.ToArray();
        }

        /// <summary>First component of the type on this object or its children, depth first (active objects only unless includeInactive).</summary>
        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            return (T)(object)GetComponentInChildren(typeof(T), includeInactive);
        }

        public Component GetComponentInChildren(Type type, bool includeInactive = false)
        {
            List<Component> found = new List<Component>();
            Collect(type, includeInactive, found, true);
            return found.Count > 0 ? found[0] : null;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<Component> found = new List<Component>();
            Collect(typeof(T), includeInactive, found, false);
            return found.ConvertAll(c => (T)(object)c).ToArray();
        }

        /// <summary>First component of the type on this object or its parents (active objects only).</summary>
        public T GetComponentInParent<T>()
        {
            return (T)(object)GetComponentInParent(typeof(T));
        }

        public Component GetComponentInParent(Type type)
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                Component c = t.gameObject.activeInHierarchy ? t.gameObject.GetComponent(type) : null;
                if (c != null)
                {
                    return c;
                }
            }
            return null;
        }

        bool Collect(Type type, bool includeInactive, List<Component> found, bool firstOnly)
        {
            if (!includeInactive && !activeInHierarchy)
            {
                return false;
            }
            foreach (Component c in components)
            {
                if (!c.destroyed && type.IsInstanceOfType(c))
                {
                    found.Add(c);
                    if (firstOnly)
                    {
                        return true;
                    }
                }
            }
            foreach (Transform child in transform.children)
            {
                if (child.gameObject.Collect(type, includeInactive, found, firstOnly))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>An active live object whose path (names from its root, '/'-separated) ends with the given path.</summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject root in Engine.roots.ToArray())
            {
                GameObject found = FindBelow(root, root.name, name);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        static GameObject FindBelow(GameObject go, string path, string name)
        {
            if (go.destroyed || !go.activeSelf)
            {
                return null;
            }
            // A name with a leading '/' never matches here, since the paths built below never
            // begin with one; Unity reads such a name as a path from a root object.
            if (path == name || path.EndsWith("/" + name, StringComparison.Ordinal))
            {
                return go;
            }
            foreach (Transform child in go.transform.children)
            {
                GameObject found = FindBelow(child.gameObject, path + "/" + child.name, name);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        /// <summary>The first active live object with the tag.</summary>
        public static GameObject FindWithTag(string tag)
        {
            // An undefined tag just yields null, while Unity throws UnityException for it.
            foreach (Component c in Engine.live)
            {
                GameObject go = c.gameObject;
                if (c is Transform && !c.destroyed && go.tagValue == tag && go.activeInHierarchy)
                {
                    return go;
                }
            }
            return null;
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            return FindWithTag(tag);
        }
    }
}
