namespace ZendaRa
{
    using System;
    using System.Collections;
    using UnityEngine;
    using UnityEngine.SceneManagement;

    /// <summary>
    /// Shows a transition view over a scene load and tells when the new scene has started.
    /// </summary>
    public class SMTransition : MonoBehaviour
    {
        public static SMTransition Instance;

        /// <summary>
        /// Raised once the new scene's objects have started and the transition view is gone.
        /// </summary>
        public event Action LoadSceneEndEvent;

        void Awake()
        {
            Instance = this;
        }

        public void Play(string sceneName, string prefabPath)
        {
            StartCoroutine(Transition(sceneName, prefabPath));
        }

        private IEnumerator Transition(string sceneName, string prefabPath)
        {
            GameObject view = Instantiate(Resources.Load<GameObject>(prefabPath));
            DontDestroyOnLoad(view);
            // One frame for the view to start, one for the load; the new scene's Start calls come
            // before this coroutine resumes on the frame after.
            yield return null;
            SceneManager.LoadScene(sceneName);
            yield return null;
            Destroy(view);
            if (LoadSceneEndEvent != null)
            {
                LoadSceneEndEvent();
            }
        }
    }
}
