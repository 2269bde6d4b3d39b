/*
 * Sets up the home scene when it starts: it initialises the context and UI managers, spawns one of
 * ten background prefabs and a shadow camera, clears both wound records and pushes the main menu
 * context. The static enterHomeSceneMode is read by the main menu view on entry to choose its
 * first panel.
 */
using UnityEngine;

namespace ZendaRa
{
    public class HomeSceneManager : MonoBehaviour
    {
        public static HomeSceneManager Instance;
        public static EnterHomeSceneMode enterHomeSceneMode;

        private void Awake()
        {
            Instance = this;
        }

        private void LoadEventSuccess(LoadEventType obj)
        {
            // FINISH re-runs the same setup as Start; NETWORK_TIMEOUT does nothing.
            if (obj == LoadEventType.FINISH)
            {
                Init();
            }
            else if (obj == LoadEventType.NETWORK_TIMEOUT)
            {

            }
        }

        void OnDestroy()
        {
            Instance = null;
        }

        void Start()
        {
            Init();
        }

        public void Init()
        {
            Singleton<ContextManager>.Instance.Init();
            Singleton<UIManager>.Instance.Init();
            // Random.Range with int bounds excludes the upper bound, so this picks bg0 to bg9.
            int bgIndex = Random.Range(0, 10);
            GameObject obj = Resources.Load("prefab/bg/bg" + bgIndex) as GameObject;
            GameObject bgObj = Instantiate(obj);
            bgObj.transform.localPosition = new Vector3(0, 2f, 0);
            bgObj.transform.localScale = Vector3.one;
            GameData.Instance.dataUnion.bgIndex = bgIndex;

            GameObject shadowCameraPrefab = Resources.Load("prefab/bg/Shadow Camera") as GameObject;
            GameObject shadowCameraObj = Instantiate(shadowCameraPrefab);
            shadowCameraObj.transform.localPosition = new Vector3(0, 1.29f, 31);
            shadowCameraObj.transform.localScale = Vector3.one;
            shadowCameraObj.transform.localRotation = Quaternion.Euler(new Vector3(175, 0, 0));


            GameData.Instance.dataUnion.ClearPlayerWounds();
            GameData.Instance.dataUnion.ClearEnemyWounds();
            Singleton<ContextManager>.Instance.Push(new HomeSceneMainMenuContext());
        }

        void OnEnable()
        {
        }

        void OnDisable()
        {
        }
    }

}
