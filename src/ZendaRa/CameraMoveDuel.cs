/*
 * Frames two fighters with an orthographic camera during a duel, using one settings class for
 * TwoPlayerDuel mode and another for ShootKnife mode. Each frame, Update sizes the view to fit the
 * horizontal gap between both fighters plus a margin, centres on them, and eases size and position
 * toward those targets. StartZoom switches to easing toward a fixed point at the minimum size
 * while slowing Time.timeScale, until EndZoom runs two seconds later. The resulting size becomes a
 * 0–1 parallax level for BackGroundManager. SetCameraMode must supply both controllers before
 * those modes are used, since Update reads them every frame.
 */
namespace ZendaRa
{
    using UnityEngine;
    [System.Serializable]
    public class ZoomCameraTwoShooterDuel
    {
        /// <summary>
        /// Fraction of the remaining gap closed per frame, so 0.2 covers 20% of the distance each
        /// frame.
        /// </summary>
        [Range(0, 1)]
        public float speedLerp = .2f;
        [Range(0, 1)]
        public float speedLerpZoom = .02f;
        public float zoomMax = 3.0f;
        [Range(0, 1)]
        public float timeScaleZoom = 0.3f;
        /// <summary>
        /// World-unit margin added on each side of the fighters.
        /// </summary>
        public float playerBlank = 4.0f;
        /// <summary>
        /// This size range is mapped linearly onto positionYMin..PositionYMax and onto the 0–1
        /// parallax level.
        /// </summary>
        public float orthogMin = 5f;
        public float orthogMax = 20f;
        public float positionYMin = 2f;
        public float PositionYMax = 10f;
    }
    [System.Serializable]
    public class ZoomCameraShootKnife
    {
        [Range(0, 1)]
        public float speedLerp = .2f;
        [Range(0, 1)]
        public float speedLerpZoom = .02f;
        public float zoomMax = 3.0f;
        [Range(0, 1)]
        public float timeScaleZoom = 0.3f;
        /// <summary>
        /// Same meaning as in ZoomCameraTwoShooterDuel, with a narrower default margin.
        /// </summary>
        public float playerBlank = 3.0f;
        public float orthogMin = 5f;
        public float orthogMax = 20f;
        public float positionYMin = 2f;
        public float PositionYMax = 10f;
    }

    public class CameraMoveDuel : MonoBehaviour
    {
        public static CameraMoveDuel Instance;

        private CameraMode cameraMode;
        [HideInInspector]
        public PlayerController player;
        [HideInInspector]
        public PlayerController opponent;
        private Camera mainCamera;
        //相机Z高度
        private float cameraPositionZ;
        //屏幕长宽比影响系数
        private float orthFractor;
        public ZoomCameraTwoShooterDuel zoomCamera1;
        public ZoomCameraShootKnife zoomCamera2;
        //zoom目标
        private Vector3 zoomTarget;
        private bool zoom;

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
            mainCamera = GetComponent<Camera>();
            // Starting view before any mode is set: size 10 at (0, 2).
            mainCamera.orthographicSize = 10f;
            cameraPositionZ = mainCamera.transform.localPosition.z;
            mainCamera.transform.localPosition = new Vector3(0, 2, cameraPositionZ);
            // Half of height over width; multiplying a wanted visible width by it gives the
            // orthographic size that shows exactly that width.
            orthFractor = ((float)Screen.height / (float)Screen.width) * 0.5f;
            // None leaves Update idle until SetCameraMode picks a duel mode.
            cameraMode = CameraMode.None;
        }

        void Update()
        {
            switch (cameraMode)
            {
                case CameraMode.TwoPlayerDuel:
                    if (!zoom)
                    {
                        float maxBodyPositionOfPlayer = player.GetMaxBodyPosition();
                        float maxBodyPositionOfOpponent = opponent.GetMaxBodyPosition();
                        // Span to show is the gap plus a margin on both sides. Player at -3,
                        // opponent at 5 and margin 4 give 8 + 8 = 16; on a 1920 × 1080 screen
                        // orthSize is 16 × 0.28125 = 4.5, whose visible width is 2 × 4.5 ×
                        // 1920/1080 = 16.
                        float blankInOrth = Mathf.Abs(maxBodyPositionOfPlayer - maxBodyPositionOfOpponent) + zoomCamera1.playerBlank * 2;
                        float orthSize = blankInOrth * orthFractor;
                        // Left fighter minus margin plus half the span is the midpoint of the two:
                        // -3 - 4 + 8 = 1.
                        float positionX = (maxBodyPositionOfPlayer < maxBodyPositionOfOpponent) ?
                        (maxBodyPositionOfPlayer - zoomCamera1.playerBlank + blankInOrth * 0.5f) : (maxBodyPositionOfOpponent - zoomCamera1.playerBlank + blankInOrth * 0.5f);
                        // Unclamped linear map of orthSize; with the defaults, 4.5 gives 2 + (-0.5
                        // / 15) × 8 ≈ 1.73, so a size below orthogMin puts the camera below
                        // positionYMin.
                        float positionY = zoomCamera1.positionYMin + (orthSize - zoomCamera1.orthogMin) / (zoomCamera1.orthogMax - zoomCamera1.orthogMin) * (zoomCamera1.PositionYMax - zoomCamera1.positionYMin);
                        mainCamera.orthographicSize = Mathf.Lerp(mainCamera.orthographicSize, orthSize, zoomCamera1.speedLerp);
                        mainCamera.transform.position = Vector3.Lerp(mainCamera.transform.position,
                            new Vector3(positionX, positionY, cameraPositionZ), zoomCamera1.speedLerp);
                    }
                    else
                    {
                        // While zooming the fighters are ignored: size eases toward orthogMin and
                        // position toward zoomTarget at the slower speedLerpZoom.
                        mainCamera.orthographicSize = Mathf.Lerp(mainCamera.orthographicSize, zoomCamera1.orthogMin,
                            zoomCamera1.speedLerpZoom);
                        mainCamera.transform.position = Vector3.Lerp(mainCamera.transform.position,
                            new Vector3(zoomTarget.x, zoomTarget.y, cameraPositionZ), zoomCamera1.speedLerpZoom);
                        // Time scale eases too; going from 1 toward 0.3 at 0.02 per frame, it is
                        // 0.986 after one frame.
                        Time.timeScale = Mathf.Lerp(Time.timeScale, zoomCamera1.timeScaleZoom, zoomCamera1.speedLerpZoom);
                    }
                    // 0 at orthogMin and 1 at orthogMax, not clamped; sent with the camera's x,
                    // which is the same transform as mainCamera since both belong to this object.
                    float parallaxLevel = (mainCamera.orthographicSize - zoomCamera1.orthogMin) / (zoomCamera1.orthogMax - zoomCamera1.orthogMin);
                    BackGroundManager.Instance.LayerScaleAndMove(parallaxLevel, transform.position.x, Direction.None);
                    break;
                case CameraMode.ShootKnife:
                    if (!zoom)
                    {
                        // ShootKnife uses the fighters' transform x instead of GetMaxBodyPosition
                        // and takes all values from zoomCamera2.
                        float maxBodyPositionOfPlayer = player.transform.position.x;
                        float maxBodyPositionOfOpponent = opponent.transform.position.x;
                        float blankInOrth = Mathf.Abs(maxBodyPositionOfPlayer - maxBodyPositionOfOpponent) + zoomCamera2.playerBlank * 2;
                        float orthSize = blankInOrth * orthFractor;
                        float positionX = (maxBodyPositionOfPlayer < maxBodyPositionOfOpponent) ?
                        (maxBodyPositionOfPlayer - zoomCamera2.playerBlank + blankInOrth * 0.5f) : (maxBodyPositionOfOpponent - zoomCamera2.playerBlank + blankInOrth * 0.5f);
                        float positionY = zoomCamera2.positionYMin + (orthSize - zoomCamera2.orthogMin) / (zoomCamera2.orthogMax - zoomCamera2.orthogMin) * (zoomCamera2.PositionYMax - zoomCamera2.positionYMin);
                        mainCamera.orthographicSize = Mathf.Lerp(mainCamera.orthographicSize, orthSize, zoomCamera2.speedLerp);
                        mainCamera.transform.position = Vector3.Lerp(mainCamera.transform.position,
                            new Vector3(positionX, positionY, cameraPositionZ), zoomCamera2.speedLerp);
                    }
                    else
                    {
                        mainCamera.orthographicSize = Mathf.Lerp(mainCamera.orthographicSize, zoomCamera2.orthogMin,
                            zoomCamera2.speedLerpZoom);
                        mainCamera.transform.position = Vector3.Lerp(mainCamera.transform.position,
                            new Vector3(zoomTarget.x, zoomTarget.y, cameraPositionZ), zoomCamera2.speedLerpZoom);
                        Time.timeScale = Mathf.Lerp(Time.timeScale, zoomCamera2.timeScaleZoom, zoomCamera2.speedLerpZoom);
                    }
                    float parallaxLevelKnife = (mainCamera.orthographicSize - zoomCamera2.orthogMin) / (zoomCamera2.orthogMax - zoomCamera2.orthogMin);
                    BackGroundManager.Instance.LayerScaleAndMove(parallaxLevelKnife, transform.position.x, Direction.None);
                    break;
            }
        }

        public void StartZoom(Vector3 target)
        {
            zoom = true;
            zoomTarget = target;
            // A second StartZoom before this fires queues another EndZoom, and the earlier one
            // ends the zoom first.
            Invoke("EndZoom", 2.0f);
        }

        public void EndZoom()
        {
            zoom = false;
            // Time scale is reset at once here, not eased.
            Time.timeScale = 1.0f;
        }

        /// <summary>
        /// 设置相机模式
        /// </summary>
        /// <param name="mode"></param>
        /// <param name="pc"></param>
        /// <param name="ec"></param>
        public void SetCameraMode(CameraMode mode, PlayerController pc, PlayerController ec)
        {
            cameraMode = mode;
            player = pc;
            opponent = ec;
        }
    }
}
