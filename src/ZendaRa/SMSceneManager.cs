/*
 * Turns a SceneType into a scene name and a transition prefab path through three lookups in the
 * shared scene transition config, then has SMTransition play that prefab over the load.
 */
namespace ZendaRa
{
    using UnityEngine;

    /// <summary>
    /// Changes scene by SceneType, through the transition paired with it in
    /// ZendaRaData.sceneTransitionConfig.
    /// </summary>
    public class SMSceneManager : MonoBehaviour
    {
        public static SMSceneManager Instance;

        void Awake()
        {
            Instance = this;
        }

        public void LoadScreen(SceneType sceneType)
        {
            SceneTransitionConfig config = ZendaRaData.Instance.sceneTransitionConfig;
            string sceneName = System.Array.Find(config.sceneTypeToNameArray, s => s.sceneType == sceneType).sceneName;
            SceneTransitionType transition = System.Array.Find(config.sceneToTransitionArray, s => s.sceneType == sceneType).transition;
            // The prefab comes from the scene's transition type, so scenes that share a transition
            // also share its prefab.
            string prefabPath = System.Array.Find(config.transitionArray, t => t.transitionType == transition).prefabPath;
            SMTransition.Instance.Play(sceneName, prefabPath);
        }
    }
}
