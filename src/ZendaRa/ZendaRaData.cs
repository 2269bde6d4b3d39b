/*
 * Serializable records describing game configuration: daily gifts, special offers, particle
 * prefabs, scene names and transitions, plugin keys, UI resource paths and fonts. ZendaRaData
 * gathers several of them as fields of a writable scriptable object, and its Init makes it
 * reachable through the static Instance.
 */
namespace ZendaRa
{
    using UnityEngine;

    /// <summary>
    /// 每日奖励
    /// </summary>
    [System.Serializable]
    public class DailyGiftInfo
    {
        public int day;
        public int coinCount;
    }

    /// <summary>
    /// 特惠大礼包
    /// </summary>
    [System.Serializable]
    public class SpecialRewardInfo : IapProduct
    {
        /// <summary>
        /// Extends IapProduct with gold and silver amounts.
        /// </summary>
        public int gold;
        public int silver;
    }

    [System.Serializable]
    public class ParticleObject
    {
        public ParticleType particleType;
        public string path;
        public bool notDestroy;
    }

    [System.Serializable]
    public class SceneTypeToName
    {
        public SceneType sceneType;
        public string sceneName;
    }

    [System.Serializable]
    public class SceneTransition
    {
        public SceneTransitionType transitionType;
        public string prefabPath;
    }

    [System.Serializable]
    public class SceneTypeToSceneTransition
    {
        public SceneType sceneType;
        public SceneTransitionType transition;
    }

    [System.Serializable]
    public class SceneTransitionConfig
    {
        /// <summary>
        /// The three arrays are linked by shared enum values: SceneType to scene name, SceneType to
        /// SceneTransitionType, and SceneTransitionType to prefab path.
        /// </summary>
        public SceneTypeToName[] sceneTypeToNameArray;
        public SceneTransition[] transitionArray;
        public SceneTypeToSceneTransition[] sceneToTransitionArray;
    }

    [System.Serializable]
    public class VideoAdsObject
    {
        /// <summary>
        /// One id per platform, kept as a pair for each video ad service.
        /// </summary>
        public string androidAppId;
        public string iosAppId;
    }

    [System.Serializable]
    public class PluginManagerConfig
    {
        public string iabKey;
        public string umengAppKey;
        public string umengPlatform;
        public string onlineConfigAppKey;
        public string androidAdsInterstitial;
        public string androidAdsBanner;
        public string iosAdsInterstitial;
        public string iosAdsBanner;
        public VideoAdsObject unityAdsConfig;
        public VideoAdsObject admobAdsConfig;
        public string leaderBoardKey;
        public string developerEmail;
    }

    [System.Serializable]
    public class UIConfig
    {
        public string name;
        public string resoucePath;
    }

    [System.Serializable]
    public class FontObject
    {
        public FontType fontType;
        public Font font;
    }

    [System.Serializable]
    public class FontConfig
    {
        /// <summary>
        /// A single defaultFont plus a list pairing FontType values with Font assets.
        /// </summary>
        public Font defaultFont;
        public FontObject[] fontObjectArray;
    }

    /// <summary>
    /// 游戏数据库
    /// </summary>
    public class ZendaRaData : WriteableScriptableObject
    {
        /// <summary>
        /// Null until Init runs; each Init call replaces it with the asset that called it.
        /// </summary>
        public static ZendaRaData Instance;

        public ParticleObject[] particleObjectArray;
        public ClaimTimerObject[] claimTimerArray;
        public SceneTransitionConfig sceneTransitionConfig;
        public PluginManagerConfig pluginManagerConfig;
        public UIConfig[] uiConfig;
        public FontConfig fontConfig;

        public override void Init()
        {
            // Base initialisation runs first, so Instance is published only after it completes.
            base.Init();
            Instance = this;
        }
    }
}
