/*
 * Keeps both fighters in view: each frame the camera centres on the widest span their bodies have
 * reached and backs off along z until that span fits the horizontal view. It eases toward that
 * target by Time.deltaTime.
 */
using UnityEngine;

/// <summary>
/// 摄像机控制器
/// </summary>
public class CameraManager : MonoBehaviour
{
    public static CameraManager Instance;
    static float charactorShift = 2;
    float maxPositionX = float.MinValue;
    float minPositionX = float.MaxValue;

    Camera mainCamera;
    PlayerController pController;
    PlayerController eController;

    Vector3 startPosition;
    float distanceFractor;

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
        pController = GameData.Instance.dataUnion.playerController;
        eController = GameData.Instance.dataUnion.enemyController;
        startPosition = mainCamera.transform.position;
        Utility.CameraDistance = Mathf.Abs(startPosition.z);
        // Visible half-width per unit of distance is tan(half the vertical FOV) × aspect. A 60°
        // view at 16:9 gives about 1.03.
        distanceFractor = Mathf.Tan(Mathf.PI * mainCamera.fieldOfView / 360) * mainCamera.aspect;
    }

    void Update()
    {
        float pPosX = pController.GetMaxBodyPosition() - charactorShift;
        float ePosX = eController.GetMaxBodyPosition() + charactorShift;

        // The extremes only widen and never shrink. The MinValue/MaxValue starting values make the
        // first frame take the real positions.
        maxPositionX = maxPositionX < ePosX ? ePosX : maxPositionX;
        minPositionX = minPositionX > pPosX ? pPosX : minPositionX;

        float positionX = (minPositionX + maxPositionX) / 2;
        float positionY = startPosition.y;
        // A span from -6 to 6 gives 6 / 1.03 ≈ 5.8, so the target z is about -5.8.
        float positionZ = (maxPositionX - minPositionX) / 2 / distanceFractor;

        mainCamera.transform.position = Vector3.Lerp(mainCamera.transform.position, new Vector3(positionX, positionY, -positionZ), Time.deltaTime);
        Utility.CameraDistance = Mathf.Abs(mainCamera.transform.position.z);
    }

    Vector3 ScreenToWorld(Vector3 screenPosition)
    {
        screenPosition.z = 10;//因为屏幕本身是二维的，所以点击是只有XY轴数值，那么转换到世界三维坐标，是不够的，需要指定Z轴的坐标，一般情况可以指定为摄像机于世界原点的距离作为Z       
        return mainCamera.ScreenToWorldPoint(screenPosition);
    }
}
