/*
 * Holds game-wide tuning values, scene names, hit scores and layer ids as static fields. It also
 * has helpers to open the store page or a mail, apply a layer to a whole hierarchy, and turn a
 * dotted version name into a number. The ids that Init assigns, and DeviceAspect, hold zero until
 * Init has run.
 */
using UnityEngine;
public class Utility
{
    public static string LeaderboardId = "YOUR_LEADERBOARD_ID";
    public static string FIRST_PLAY="first_play_game";
    //全局数据
    public static int MAX_USER_LEVEL=31;//最大的游戏等级


    //等级显示
    public static int MinAccuracyLevel = 1;
    public static int MaxAccuracyLevel = 20; //射击精准度等级
    public static float MaxHeadBlank = 3f;
    public static float MaxBodyBlank = 3f; //头部和身体半径比为最大空白比

    //视野参数
    public static float CameraDistance = 10f;

    //子弹&弹壳参数
    public static int BulletRemoveTime = 2; //有效的子弹剩余时间间隔
    public static float BulletWhizTime = 0.8f; //子弹飞出屏幕安全距离时长
    public static float BulletShellRemoveTime = 5f; //弹壳清除时间

    //Helmet/Hat Friction
    public static float HatFriction = 1.0f;

    //Body Friction,Bounce
    public static float BodyFriction = 2.0f;
    public static float BodyBounce = 0.8f;

    //shose_left & shose_right
    public static float ShoseFriction = 0.1f;

    //head
    public static float HeadFriction = 0.1f;

    //ground
    public static float GroundFriction = 0.2f;

    //枪的ForePosition位置修正量，用于修正各角色实际射击时射线起始点
    public static float ManBigarmFireShift = 22f;
    public static float ManForeArmFireShift = 29f;
    public static float ManHandFireShift = 6f;
    public static float WomanBigarmFireShift = 30f;
    public static float WomanForeArmFireShift = 52f;
    public static float WomanHandFireShift = 19.51f;

    //场景名字
    public static string StartGameSceneName = "startgame";
    public static string MainGameSceneName = "maingame";
    public static string SwitchSceneName = "switchscene";

    //射击部位计分
    public static int HeadShootAward = 4;
    public static int TrunkShootAward = 2;
    public static int ThighShootAward = 1;
    public static int ShankShootAward = 1;
    public static int BigarmShootAward = 1;
    public static int BottleShootAward = 2;
    public static int KnifeShootAward = 4;
    public static int AppleShootAward = 4;
    public static int BirdShootAward = 5;

    //LayerId

    public static int PlayerBodyLayerId;
    public static int EnemyBodyLayerId;
    public static int GroundLayerId;
    public static int WallLayerId;
    public static int HipLayerId;
    public static int BulletPlayerId;
    public static int BulletEnemyId;
    public static int BloodLayerId;
    public static int BottleLayerId;

    //SortingLayerId
    public static int GunFighterInUISortingLayer;

    /// <summary>
    /// Screen width over height, set by Init.
    /// </summary>
    public static float DeviceAspect;

    /// <summary>
    /// Call once before the layer fields are used; LayerMask.NameToLayer gives -1 for a name that
    /// is not a defined layer.
    /// </summary>
    public static void Init()
    {
        PlayerBodyLayerId = LayerMask.NameToLayer("body_player");
        EnemyBodyLayerId = LayerMask.NameToLayer("body_enemy");
        GroundLayerId = LayerMask.NameToLayer("ground");
        HipLayerId = LayerMask.NameToLayer("hip");
        WallLayerId = LayerMask.NameToLayer("wall");
        BulletPlayerId = LayerMask.NameToLayer("bullet_player");
        BulletEnemyId = LayerMask.NameToLayer("bullet_enemy");
        BottleLayerId = LayerMask.NameToLayer("bottle");
        GunFighterInUISortingLayer = SortingLayer.NameToID("gunfighter_in_ui");
        // The float cast avoids integer division: 1920×1080 gives about 1.777 instead of 1.
        DeviceAspect = (float)Screen.width / Screen.height;
    }

    /// <summary>
    /// Opens the game's store page.
    /// </summary>
    public static void RateUs()
    {
        // Opens the store listing through a market scheme link built from the application
        // identifier.
        Application.OpenURL("market://details?id=" + Application.identifier);
    }

    /// <summary>
    /// Opens a new mail to address.
    /// </summary>
    public static void SendEmail(string address)
    {
        Application.OpenURL("mailto:" + address);
    }

    /// <summary>
    /// Depth-first: sets the layer on tf, then on every descendant, since iterating a Transform
    /// yields its direct children.
    /// </summary>
    public static void SetLayerId(Transform tf, int layerId)
    {
        tf.gameObject.layer = layerId;
        foreach (Transform child in tf)
        {
            SetLayerId(child, layerId);
        }
    }

    /// <summary>
    /// 1.2.3-》10203
    /// </summary>
    public static int VersionNameToVersionCode(string versionName)
    {
        // Needs at least three numeric parts: fewer throws IndexOutOfRangeException, a non-number
        // throws FormatException, and parts after the third are ignored.
        string[] codes = versionName.Split('.');
        // Minor and patch each get two decimal digits, so 2.10.5 gives 21005; a part of 100 or
        // more runs into the next field.
        return int.Parse(codes[0]) * 10000 + int.Parse(codes[1]) * 100 + int.Parse(codes[2]);
    }
}
