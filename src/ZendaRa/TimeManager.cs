namespace ZendaRa
{
    using UnityEngine;

    /// <summary>
    /// Pauses and scales game time through Time.timeScale.
    /// </summary>
    public class TimeManager : MonoBehaviour
    {
        public static TimeManager Instance;

        private bool paused;

        void Awake()
        {
            Instance = this;
        }

        /// <summary>
        /// Stops game time; with pauseMusic the music stops too.
        /// </summary>
        public void Pause(bool pauseMusic)
        {
            paused = true;
            Time.timeScale = 0f;
            if (pauseMusic)
            {
                AudioManager.Instance.StopMusic();
            }
        }

        /// <summary>
        /// Runs game time at normal speed again; with resumeMusic the music restarts if it is on.
        /// </summary>
        public void UnPause(bool resumeMusic)
        {
            paused = false;
            Time.timeScale = 1f;
            if (resumeMusic)
            {
                AudioManager.Instance.PlayMusic();
            }
        }

        public void TogglePause(bool withMusic)
        {
            if (paused)
            {
                UnPause(withMusic);
            }
            else
            {
                Pause(withMusic);
            }
        }

        public void SetTimeScale(float timeScale)
        {
            Time.timeScale = timeScale;
        }
    }
}
