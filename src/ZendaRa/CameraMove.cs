/// <summary>
/// Holds inspector settings for following, zooming and shaking, and a singleton orthographic camera
/// that switches between those modes. Awake fixes the orthographic size at 3.9 and derives the
/// visible world size and a horizontal limit from it. SetCameraMode stores the mode and its data;
/// the shake helpers set cameraShakeConfig first, hold Shake mode for shakeTime seconds and then
/// return to FollowTarget with the last target. Zoom mode runs a coroutine that waits zoomTime,
/// resets the time scale to 1 through TimeManager and sets FollowTarget.
/// </summary>
[System.Serializable]
public class CameraMoveToPlayerConfig
{
    public float yMin;
    public float yMax;
    public float speedLerp = 0.2f;
    /// <summary>
    /// orthogMin is the lower clamp and the reset value of orthSize in SetOrthSize and
    /// SetCameraMode; orthogMax is both the scale factor and the upper clamp.
    /// </summary>
    public float orthogMin = 3.9f;
    public float orthogMax = 4.9f;
    public float xMin = -130;
    public float xMax = 130;
}
[System.Serializable]
public class ZoomConfig
{
    public float zoomSpeed = 0.2f;
    /// <summary>
    /// Seconds StartZoom waits before restoring time scale 1; WaitForSeconds counts scaled time.
    /// </summary>
    public float zoomTime = 1.0f;
    public float timeScale = 0.5f;
    public float orthogMin = 3.9f;
    public float orthogMax = 4.9f;
}
[System.Serializable]
public class CameraShakeConfig
{
    /// <summary>
    /// Length of the shake in seconds, used as the coroutine's wait and copied into
    /// CameraMove.shakeTime.
    /// </summary>
    public float shakeTime;
    public float shakeAmount;
    public float decreaseFactor;
}

namespace ZendaRa
{
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;

    public class CameraMove : MonoBehaviour
    {
        public static CameraMove Instance;

        private CameraMode cameraMode;
        private Vector2 screenLimitation;
        public CameraMoveToPlayerConfig moveToPlayerConfig;
        public CameraShakeConfig smallCameraShakeConfig;
        public CameraShakeConfig bigCameraShakeConfig;
        public ZoomConfig zoomConfig;

        private Transform targetTransform;
        private Transform opponentTransform;
        private Camera mainCamera;
        private float cameraPositionZ;
        //正交大小
        private float orthSize;
        //屏幕长宽比影响系数
        private float orthFractor;

        //相机抖动
        private Vector3 shakeStartPosition;
        private float shakeTime;
        private Vector3 shakeShift;
        private CameraShakeConfig cameraShakeConfig;

        //相机呈现尺寸
        private float screenWidthInWorld;
        private float screenHeightInWorld;
        //完美分界线
        private float goldDividingLine;

        void Awake()
        {
            Instance = this;

            mainCamera = GetComponent<Camera>();
            // The world sizes below are computed from this size: height 2 × 3.9 = 7.8, and at a
            // 16:9 aspect the width is about 13.87.
            mainCamera.orthographicSize = 3.9f;

            cameraPositionZ = transform.localPosition.z;
            transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, cameraPositionZ);
            // Half of height over width; for a 1920 × 1080 landscape screen this is 0.28125.
            orthFractor = ((float)Screen.height / (float)Screen.width) * 0.5f;

            screenHeightInWorld = 2 * mainCamera.orthographicSize;
            screenWidthInWorld = screenHeightInWorld * mainCamera.aspect;
            goldDividingLine = 1.5f;

            // x and y hold the left and right visible edges, each moved 0.5 inward, measured from
            // the camera's x at Awake; with x = 0 and width 13.87 this is about (-6.43, 6.43). It
            // is not recomputed when the camera moves.
            screenLimitation = new Vector2(transform.position.x - screenWidthInWorld / 2 + 0.5f, transform.position.x + screenWidthInWorld / 2 - 0.5f);
        }

        void OnDestroy()
        {
            Instance = null;
        }

        public CameraMode CameraMode
        {
            get
            {
                return cameraMode;
            }
        }

        public Vector2 ScreenLimitation
        {
            get
            {
                return screenLimitation;
            }
        }

        public float ScreenWidthInWorld
        {
            get
            {
                return screenWidthInWorld;
            }
        }

        public float ScreenHeightInWorld
        {
            get
            {
                return screenHeightInWorld;
            }
        }

        public float GoldDividingLine
        {
            get
            {
                return goldDividingLine;
            }
        }

        void Start()
        {
        }

        public void SetCameraSmallShake()
        {
            cameraShakeConfig = smallCameraShakeConfig;
            StartCoroutine(SetCameraShake());
        }

        public void SetCameraBigShake()
        {
            cameraShakeConfig = bigCameraShakeConfig;
            StartCoroutine(SetCameraShake());
        }

        /// <summary>
        /// Each call starts its own coroutine, so when two shakes overlap, the first to finish
        /// switches the mode back to FollowTarget.
        /// </summary>
        IEnumerator SetCameraShake()
        {
            SetCameraMode(CameraMode.Shake);
            yield return new WaitForSeconds(cameraShakeConfig.shakeTime);
            SetCameraMode(CameraMode.FollowTarget, targetTransform);
        }

        /// <summary>
        /// 设置相机模式
        /// </summary>
        /// <param name="mode"></param>
        /// <param name="target"></param>
        public void SetCameraMode(CameraMode mode, Transform target = null)
        {
            cameraMode = mode;

            switch (mode)
            {
                case CameraMode.FollowTarget:
                    orthSize = moveToPlayerConfig.orthogMin;
                    targetTransform = target;
                    break;
                case CameraMode.Shake:
                    shakeStartPosition = transform.position;
                    shakeTime = cameraShakeConfig.shakeTime;
                    break;
                case CameraMode.Zoom:
                    targetTransform = target;
                    StartCoroutine(StartZoom());
                    break;
                default:
                    break;
            }
        }

        public void SetOrthSize(float size)
        {
            // Ignored outside FollowTarget. The factor is scaled by orthogMax and clamped: with
            // the defaults, 0.9 gives 4.41, and 0.5 gives 2.45, which is clamped up to 3.9.
            if (cameraMode == CameraMode.FollowTarget)
            {
                orthSize = Mathf.Clamp(size * moveToPlayerConfig.orthogMax, moveToPlayerConfig.orthogMin, moveToPlayerConfig.orthogMax);
            }
        }

        IEnumerator StartZoom()
        {
            yield return new WaitForSeconds(zoomConfig.zoomTime);
            TimeManager.Instance.SetTimeScale(1.0f);
            // Sets the field directly instead of calling SetCameraMode, so orthSize and the target
            // stored for the zoom are kept.
            cameraMode = CameraMode.FollowTarget;
        }

    }
}
