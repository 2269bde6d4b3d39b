namespace ZendaRa
{
    using UnityEngine;

    /// <summary>
    /// The program's persistent start object: loads the data assets and carries the managers
    /// across scenes.
    /// </summary>
    public class ZendaRaFramework : MonoBehaviour
    {
        private const string AllowRateusPopupKey = "allow_rateus_popup";

        public static ZendaRaFramework Instance;

        /// <summary>
        /// Whether the home menu offers the rate-us popup; kept in PlayerPrefs, true until changed.
        /// </summary>
        public bool AllowRateusPopup
        {
            get
            {
                return !PlayerPrefs.HasKey(AllowRateusPopupKey) || PlayerPrefs.GetInt(AllowRateusPopupKey) == 1;
            }
            set
            {
                PlayerPrefs.SetInt(AllowRateusPopupKey, value ? 1 : 0);
            }
        }

        void Awake()
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);

            Resources.Load<ZendaRaData>("ZendaRaData").Init();
            Resources.Load<GameData>("GameData").Init();
            Utility.Init();

            gameObject.AddComponent<AudioManager>();
            gameObject.AddComponent<ResourceManager>();
            gameObject.AddComponent<ParticleManager>();
            gameObject.AddComponent<TimeManager>();
            gameObject.AddComponent<SMTransition>();
            gameObject.AddComponent<SMSceneManager>();
            gameObject.AddComponent<PluginManager>();
        }
    }
}
