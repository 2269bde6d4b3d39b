/*
 * Plays short tones and looping background music through native Android audio calls, with on/off
 * switches saved in PlayerPrefs. Start reads the saved switches, then loads one tone file per
 * ToneType and one music file per MusicType, each named after its enum value. Tone requests are
 * not played at once: PlayTone queues each tone type at most once, and Update flushes the queue
 * every sixth frame. Music is played by id from musicIdArray, and the music switch, app pause and
 * app resume decide whether it runs.
 */
namespace ZendaRa
{
    using UnityEngine;

    [DisallowMultipleComponent]
    [AddComponentMenu("")]
    public class AudioManager : MonoBehaviour
    {
        /// <summary>
        /// Fixed capacity of toneQueue; entries at or beyond toneQueueIndex are stale and ignored.
        /// </summary>
        const int TONEQUEUE_MAX = 20;

        /// <summary>
        /// Set in Awake and cleared in OnDestroy, so it refers to the live component or is null.
        /// </summary>
        public static AudioManager Instance;

        private int toneQueueIndex = 0;
        /// <summary>
        /// Per ToneType, 1 while that tone waits in toneQueue and 0 after Update plays it; this is
        /// what merges repeated requests into one play.
        /// </summary>
        private int[] toneFlagArray;
        private ToneType[] toneQueue = new ToneType[TONEQUEUE_MAX];

        private int[] toneIdArray;

        private int[] musicIdArray;

        /// <summary>
        /// 音乐类型
        /// </summary>
        private MusicType currentMusicType = MusicType.Max;
        /// <summary>
        /// Id of the track that PlayMusic and StopMusic act on; -1 when MusicType has no values,
        /// which makes both return early.
        /// </summary>
        private int currentMusicId;

        private bool musicStatus;

        private bool soundStatus;

        public AudioManager() { }

        void Awake()
        {
            Instance = this;
        }

        void OnDestroy()
        {
            Instance = null;
        }

        void Start()
        {
            // The switches are read before anything loads, so PlayTone and PlayMusic see the saved
            // choice from the first call.
            InitSoundStatus();

            int toneLength = (int)ToneType.Max;
            int musicLength = (int)MusicType.Max;

            //MediaPlayer最大播放个数为10, SoundPool设置最大播放个数为10
            AndroidNativeAudio.makePool(10);

            toneIdArray = new int[toneLength];
            toneFlagArray = new int[toneLength];

            for (int i = 0; i < toneLength; ++i)
            {
                // The path comes from the enum name, e.g. a value named Click loads
                // sound/tone/Click.mp3; the returned id is stored at the enum's index.
                toneIdArray[i] = AndroidNativeAudio.load("sound/tone/" + (ToneType)i + ".mp3", false);
            }

            if (musicLength > 0)
            {
                musicIdArray = new int[musicLength];
                for (int i = 0; i < musicLength; ++i)
                {
                    musicIdArray[i] = ANAMusic.load("sound/music/" + (MusicType)i + ".mp3", false, false);
                    ANAMusic.setPlayInBackground(musicIdArray[i], false);
                }

                // Defaults to the first track so that setting MusicStatus to true can start music
                // before any PlayMusic call picks a type; GetCurrentMusic still returns Max until
                // then.
                currentMusicId = musicIdArray[0];
            }
            else
            {
                currentMusicId = -1;
            }
        }

        void Update()
        {
            // Flushes only on every sixth frame, so requests within that window merge: PlayTone(A)
            // in frames 1, 3 and 5 gives one play of A at frame 6.
            if (Time.frameCount % 6 == 0)
            {
                for (int i = 0; i < toneQueueIndex; ++i)
                {
                    ToneType tone = toneQueue[i];
                    AndroidNativeAudio.play(toneIdArray[(int)tone], 1.0f, -1.0f, 1, 0, 1.0f);
                    // Clearing the flag lets the same tone be queued again for the next flush.
                    toneFlagArray[(int)tone] = 0;
                }

                // Resetting the index empties the queue without clearing the array.
                toneQueueIndex = 0;
            }
        }

        /// <summary>
        /// The default Max keeps the current track; a real type is recorded even while music is
        /// off, so switching music on later plays that track.
        /// </summary>
        public void PlayMusic(MusicType musicType = MusicType.Max)
        {
            if (musicType != MusicType.Max)
            {
                currentMusicType = musicType;
                currentMusicId = musicIdArray[(int)musicType];
            }

            if (!musicStatus || currentMusicId == -1)
            {
                return;
            }

            // Each call restarts the track from its beginning and sets it to loop.
            ANAMusic.seekTo(currentMusicId, 0);
            ANAMusic.setLooping(currentMusicId, true);
            ANAMusic.play(currentMusicId);
        }

        public void StopMusic()
        {
            if(currentMusicId == -1)
            {
                return;
            }

            // Pauses rather than releases the track, so PlayMusic can play it again later.
            ANAMusic.pause(currentMusicId);
        }

        public void SetMusicVolume(float volume)
        {
            ANAMusic.setVolume(currentMusicId, volume);
        }

        public void PlayTone(ToneType type)
        {
            // Requests are dropped while sound is off; tones queued before it was switched off
            // still play at the next flush.
            if(!soundStatus || (int)type < 0)
            {
                return;
            }

            if(toneFlagArray[(int)type] == 0)
            {
                toneQueue[toneQueueIndex] = type;
                toneFlagArray[(int)type] = 1;
                ++toneQueueIndex;
            }
        }

        /// <summary>
        /// Random.Range with int arguments excludes its upper bound, so range 3 picks baseTone,
        /// baseTone+1 or baseTone+2.
        /// </summary>
        public void PlayRandomTone(ToneType baseTone, int range)
        {
            PlayTone((ToneType)((int)baseTone + UnityEngine.Random.Range(0, range)));
        }

        public void PlayRandomMusic(MusicType baseMusic, int range)
        {
            // Same offset rule as PlayRandomTone, applied to MusicType values.
            PlayMusic((MusicType)((int)baseMusic + UnityEngine.Random.Range(0, range)));
        }

        public MusicType GetCurrentMusic()
        {
            return currentMusicType;
        }

        public bool MusicStatus
        {
            get
            {
                return musicStatus;
            }
            set
            {
                // Besides saving the choice under "music", the setter starts or pauses the current
                // track at once.
                musicStatus = value;

                if (musicStatus)
                {
                    PlayerPrefs.SetInt("music", 1);
                    PlayMusic();
                }
                else
                {
                    PlayerPrefs.SetInt("music", 0);
                    StopMusic();
                }
            }
        }

        public bool SoundStatus
        {
            get
            {
                return soundStatus;
            }
            set
            {
                // Only saves the choice under "sound"; PlayTone reads soundStatus on each request.
                soundStatus = value;

                if (soundStatus)
                {
                    PlayerPrefs.SetInt("sound", 1);
                }
                else
                {
                    PlayerPrefs.SetInt("sound", 0);
                }
            }
        }

        private void InitSoundStatus()
        {
            // A missing key counts as on and is written as 1; any stored value other than 0 reads
            // as on.
            if(!PlayerPrefs.HasKey("sound"))
            {
                PlayerPrefs.SetInt("sound", 1);
                soundStatus = true;
            }
            else
            {
                soundStatus = PlayerPrefs.GetInt("sound") == 0 ? false : true;
            }

            if(!PlayerPrefs.HasKey("music"))
            {
                PlayerPrefs.SetInt("music", 1);
                musicStatus = true;
            }
            else
            {
                musicStatus = PlayerPrefs.GetInt("music") == 0 ? false : true;
            }
        }

        void OnApplicationPause(bool pauseStatus)
        {
            // Music is paused whenever the app pauses, but resumed only if the music switch is on.
            if(pauseStatus)
            {
                ANAMusic.pauseAll();
            }
            else
            {
                if (musicStatus)
                {
                    ANAMusic.resumeAll();
                }
            }
        }
    }
}
