namespace ZendaRa
{
    using System.Collections.Generic;
    using UnityEngine;

    /// <summary>
    /// A view registered in ZendaRaData.uiConfig: its name and prefab path under Resources.
    /// </summary>
    public class UIType
    {
        public string Name { get; private set; }
        public string Path { get; private set; }

        public UIType(string name, string path)
        {
            Name = name;
            Path = path;
        }
    }

    /// <summary>
    /// Makes the views under the scene's UIRoot canvas, one instance per view name.
    /// </summary>
    public class UIManager : Singleton<UIManager>
    {
        private Transform canvas;
        private Dictionary<string, GameObject> views = new Dictionary<string, GameObject>();

        /// <summary>
        /// Takes the current scene's UIRoot canvas and forgets the views of the last scene.
        /// </summary>
        public void Init()
        {
            canvas = GameObject.FindWithTag("UIRoot").transform;
            views.Clear();
        }

        public UIType GetUIType(string name)
        {
            foreach (UIConfig config in ZendaRaData.Instance.uiConfig)
            {
                if (config.name == name)
                {
                    return new UIType(config.name, config.resoucePath);
                }
            }
            Debug.LogError("UI not registered: " + name);
            return null;
        }

        /// <summary>
        /// The live view of this type, made from its prefab on first use or once destroyed. It is
        /// named after the type, so the UI root can find it by name.
        /// </summary>
        public GameObject GetSingleUI(UIType uiType)
        {
            GameObject view;
            if (!views.TryGetValue(uiType.Name, out view) || view == null)
            {
                view = Object.Instantiate(Resources.Load<GameObject>(uiType.Path));
                view.name = uiType.Name;
                view.transform.SetParent(canvas, false);
                views[uiType.Name] = view;
            }
            return view;
        }
    }
}
