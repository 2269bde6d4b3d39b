/*
 * Runs one jointed 2D character, either the player or the enemy, in a shooting duel. Init finds
 * the arm controllers, loads stats and registers this controller in GameData's dataUnion. Start
 * then sets up physics on every body part and holds the rig kinematic so animations drive it. Each
 * frame Update moves both arms to the trunk's arm anchor and aims them, from the mouse for the
 * player or from GetShootPosition for an enemy in QuickGame and EndlessGame. Hit routes a struck
 * part to a handler that may award exp and coins, step the status machine toward FreeStyle and
 * hand the body to physics. A separate pair, ChangeCharacter and the ChangeAnimation coroutine,
 * loops walk, run and moonwalk poses every ten seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using ZendaRa;

public class PlayerController : MonoBehaviour
{
    //Instance
    public static PlayerController Instance;
    //Enemy
    PlayerController opponentController;
    /// <summary>
    /// Plain accessor for the rival's controller; GetShootPosition reads the rival's head, feet and
    /// arm anchor through it, so it must be set before an enemy's Update aims in QuickGame or
    /// EndlessGame.
    /// </summary>
    public PlayerController OpponentController
    {
        get { return opponentController; }
        set { opponentController = value; }
    }

    //Enemy射击（加入射击准确程度）
    private int HeadShootChance;    //爆头概率
    private int BodyShootChance;    //身体概率
    /// <summary>
    /// Extra height added above the head's aim band; Init sets it so it shrinks as accuracyLevel
    /// rises.
    /// </summary>
    private float HeadShootShift;   //爆头偏移值
    /// <summary>
    /// How far below the feet midpoint the body aim band can reach; Init shrinks it as
    /// accuracyLevel rises.
    /// </summary>
    private float BodyShootShift;   //身体偏移值
    /// <summary>
    /// Picks a random world point on the rival, either in a narrow vertical band at the head's x or
    /// in a band at the trunk anchor's x, with z forced to 0; it is called again on every enemy
    /// frame, so the aim point changes each frame.
    /// </summary>
    public Vector3 GetShootPosition()
    {
        // The integer overload excludes the top value, so roll is 0..99 and HeadShootChance reads
        // as a percentage: a chance of 40 sends rolls 0..39, which is 40 out of 100, to the head.
        int roll =  UnityEngine.Random.Range(0, 100);
        if (roll < HeadShootChance)
        {
            Vector3 headPos = opponentController.headComponent.transform.position;
            // With head y = 2 and HeadShootShift = 0.2, y is drawn from 1.7 to 2.5, so the band
            // can reach higher than it reaches lower.
            return new Vector3(headPos.x, UnityEngine.Random.Range(headPos.y - 0.3f, headPos.y + 0.3f+HeadShootShift), 0);
        }
        else
        {
            // armPositionTransform is private, yet the rival's copy can be read here because it is
            // the same class; it is only assigned in the rival's Start.
            Vector3 trunkPos = opponentController.armPositionTransform.position;
            Vector3 frontPos = opponentController.frontShoseComponent.transform.position;
            Vector3 backPos = opponentController.backShoseComponent.transform.position;
            // The body band runs from the feet midpoint minus BodyShootShift up to 0.3 above the
            // arm anchor: feet at -1 and -1.2 give -1.1, a shift of 0.5 lowers that to -1.6, and
            // an anchor at 0.8 tops it at 1.1.
            return new Vector3(trunkPos.x, UnityEngine.Random.Range((frontPos.y + backPos.y) / 2-BodyShootShift, trunkPos.y +0.3f),0);
        }
    }

    //Components
    [HideInInspector]
    public BodyComponent hatComponent;
    [HideInInspector]
    public BodyComponent headComponent;
    [HideInInspector]
    public BodyComponent bodyComponent;
    [HideInInspector]
    public BodyComponent hipComponent;
    [HideInInspector]
    public BodyComponent gunWrapperComponent;
    [HideInInspector]
    public BodyComponent frontBigarmComponent;
    [HideInInspector]
    public BodyComponent frontForearmComponent;
    [HideInInspector]
    public BodyComponent frontHandComponent;
    [HideInInspector]
    public BodyComponent frontGunComponent;
    [HideInInspector]
    public BodyComponent backBigarmComponent;
    [HideInInspector]
    public BodyComponent backForearmComponent;
    [HideInInspector]
    public BodyComponent backHandComponent;
    [HideInInspector]
    public BodyComponent backGunComponent;
    [HideInInspector]
    public BodyComponent frontThighComponent;
    [HideInInspector]
    public BodyComponent frontShankComponent;
    [HideInInspector]
    public BodyComponent frontShoseComponent;
    [HideInInspector]
    public BodyComponent backThighComponent;
    [HideInInspector]
    public BodyComponent backShankComponent;
    [HideInInspector]
    public BodyComponent backShoseComponent;

    [HideInInspector]
    public HingeJoint2D bodyJoint;
    [HideInInspector]
    public HingeJoint2D frontShankJoint;
    [HideInInspector]
    public HingeJoint2D backShankJoint;
    [HideInInspector]
    public HingeJoint2D frontThighJoint;
    [HideInInspector]
    public HingeJoint2D backThighJoint;
    [HideInInspector]
    public HingeJoint2D headJoint;

    /// <summary>
    /// Chooses between the man and woman animator controllers in every swap below, and decides
    /// which id table ShotYell searches.
    /// </summary>
    public SkeletonType SkType = SkeletonType.Man; //骨架分类

    //Arm
    [HideInInspector]
    public Transform backArmTransform;
    [HideInInspector]
    public Transform frontArmTransform;

    [HideInInspector]
    public ArmController backArmController;
    [HideInInspector]
    public ArmController frontArmController;

    /// <summary>
    /// Lives on the "skeleton" child; it is looked up in Init and again in ChangeCharacter.
    /// </summary>
    Animator animator;

    /// <summary>
    /// Snapshot taken in Init and read only by Update; the hit handlers read GameData's game mode
    /// fresh on every call.
    /// </summary>
    GameMode currentGameMode;

    /// <summary>
    /// The trunk's "arm_position" child, found in Start; Update and the rival's GetShootPosition
    /// both read it, so they depend on Start having run.
    /// </summary>
    Transform armPositionTransform;
    Camera mainCamera;

    // fields
    CharactorStatus status;
    PlayerType playerType;
    [HideInInspector]
    int bodyLayerId;
    /// <summary>
    /// One-way latch set at the end of Dead; it stops mouse aiming and enemy aiming in Update and
    /// makes further Dead calls return at once.
    /// </summary>
    bool isDead = false;
    /// <summary>
    /// True for one second after the most recent EnSwim call; callers read it through IsSwim.
    /// </summary>
    bool isSwim = false;
    [HideInInspector]
    public bool achieveHeadShot; //刀游成就  是否成功(初始值为true)

    BodyComponent [] bodyComponentArray;

    /// <summary>
    /// Never reassigned in this class, so Start always passes true to AddPhysics and always adds
    /// joints.
    /// </summary>
    bool needPhysics = true;
    /// <summary>
    /// Cleared by CasualAction and restorable through Active; while false Update still moves the
    /// arms but skips all aiming.
    /// </summary>
    bool active = true;

    string charactorId;
    /// <summary>
    /// Init sets this and bloodCount to the same starting value; the BloodCount setter changes only
    /// bloodCount.
    /// </summary>
    float maxBloodCount;
    float bloodCount;
    HelmetData helmetData;
    GunData gunData;
    int helmetDefenceRemain;// 安全帽剩余抗击次数（不能抵抗：挖眼，挖山洞，游泳）

    #region Controller fields

    public System.Action ThrowKnifeStartEvent;
    public System.Action ThrowKnifeOutEvent;

    /// <summary>
    /// Raised by the BloodCount setter on every assignment, before the death check, so a lethal hit
    /// raises this and then DeadEvent.
    /// </summary>
    public System.Action ShootEvent;
    /// <summary>
    /// Raised at most once, because Dead returns early once isDead is set.
    /// </summary>
    public System.Action DeadEvent;
    public System.Action RunOutBulletEvent;
    public System.Action FireEvent;

    public System.Action HeadShootEvent;
    public System.Action TrunkShootEvent;

    #endregion

    /// <summary>
    /// Looked up again by path on each ChangeDecorate call.
    /// </summary>
    SpriteRenderer helmetSlot;
    static Dictionary<string, int> tx;
    static Dictionary<string, int> ty;

    // methods
    public void Hit(Transform target, Projectile projectile, Vector2 bulletVelocity)
    {
        // In Bottle and Knife games the full man or woman controller is put back on every hit.
        // This happens before any handler calls animator.Play, replacing the idle controller that
        // Init gives enemies in these modes.
        switch (GameData.Instance.gameMode)
        {
            case (GameMode.BottleGame):
            case (GameMode.KnifeGame):
                animator.runtimeAnimatorController = SkType == SkeletonType.Man ? GameData.Instance.dataUnion.manAnimatorController : GameData.Instance.dataUnion.womanAnimatorController;
                break;
        }
        //随机语言（权限控制）
        ToneType toneType = ToneType.hurt1 + UnityEngine.Random.Range(0, 9);
        // The target must carry a BodyComponent or reading bodyType throws. The tone picked just
        // above is hurt1 plus 0..8, one of nine consecutive hurt tones, and only some branches
        // play it.
        BodyComponent component = target.GetComponent<BodyComponent>();
        switch (component.bodyType)
        {
            case BodyType.front_bigarm:
            case BodyType.back_bigarm:
                UpLimbHited(target, projectile,  bulletVelocity);
                AudioManager.Instance.PlayTone(toneType);
                ShotYell();   //随机海星语言
                break;

            case BodyType.front_forearm:
            case BodyType.back_forearm:
                UpLimbHited(target, projectile, bulletVelocity);
                AudioManager.Instance.PlayTone(toneType);
                ShotYell();   //随机海星语言
                break;

            // Hands recoil the arm like the other arm parts but play neither the hurt tone nor a
            // yell.
            case BodyType.front_hand:
            case BodyType.back_hand:
                UpLimbHited(target, projectile, bulletVelocity);
                break;


            case BodyType.front_gun:
            case BodyType.back_gun:
                GunHited(target, projectile, bulletVelocity);
                AudioManager.Instance.PlayTone(toneType);
                ShotYell();   //随机海星语言
                break;


            // Hat and head hits yell but skip the hurt tone.
            case BodyType.hat:
                HatHited(target, projectile,  bulletVelocity);
                ShotYell();   //随机海星语言
                break;


            case BodyType.head:
                HeadHited(target, projectile, bulletVelocity);
                ShotYell();   //随机海星语言

                //爆头的特殊事件
                if (HeadShootEvent != null)
                {
                    HeadShootEvent();
                }

                break;


            case BodyType.trunk:
                TrunkHited(target, projectile, bulletVelocity);
                AudioManager.Instance.PlayTone(toneType);
                ShotYell();   //随机海星语言

                //中枪特殊事件
                if (TrunkShootEvent != null)
                {
                    TrunkShootEvent();
                }

                break;

            case BodyType.front_thigh:
            case BodyType.back_thigh:
                ThighHited(target, projectile, bulletVelocity);
                AudioManager.Instance.PlayTone(toneType);
                ShotYell();   //随机海星语言

                break;

            // Shank and shoe hits share one handler and award exp under the same HitLeg entry as
            // thigh hits.
            case BodyType.back_shank:
            case BodyType.back_shose:
                DownLimbHited(target, projectile, bulletVelocity);
                AudioManager.Instance.PlayTone(toneType);
                ShotYell();//随机海星语言

                break;


            case BodyType.front_shank:
            case BodyType.front_shose:
                DownLimbHited(target, projectile, bulletVelocity);
                AudioManager.Instance.PlayTone(toneType);
                ShotYell();   //随机海星语言

                break;
        }

        // Runs after every hit, whichever part was struck and including BodyTypes with no case
        // above, so any hit outside BottleGame knocks the hat loose.
        HatDrop();

    }

    /// <summary>
    /// Always recoils the front arm while still animated, even when the back gun was hit. Knives
    /// bounce back instead of being removed: velocity (2, 0) becomes (-20, 0).
    /// </summary>
    void GunHited(Transform gun, Projectile projectile, Vector2 bulletVelocity)
    {
        if (status != CharactorStatus.FreeStyle)
        {
            frontArmController.Hited();
        }
        switch (projectile.weapenType)
        {
            case WeapenType.Knife:
                projectile.RigidBody.velocity *= -10f;

                break;
            default:
                projectile.Remove();
                break;
        }
    }

    /// <summary>
    /// Only a hat that is still kinematic is launched. It gets the piece sorting layer, a push of
    /// 0.2 times the bullet velocity and a unit push applied at the world origin, which also spins
    /// it. Knives keep flying; only bullets are removed.
    /// </summary>
    void HatHited(Transform hat, Projectile projectile, Vector2 bulletVelocity)
    {
        BodyComponent hatPart = hat.GetComponent<BodyComponent>();
        Rigidbody2D rgd = hatPart.Rgdbody2D;
        if (rgd.isKinematic)
        {
            rgd.isKinematic = false;
            rgd.GetComponent<SpriteRenderer>().sortingLayerName = "piece";
            
            //加权
            rgd.AddForce(bulletVelocity * 0.2f);
            rgd.AddForceAtPosition(bulletVelocity.normalized, Vector2.zero);
        }

        if (projectile.weapenType == WeapenType.Bullet)
        {
            projectile.Remove();
        }

    }

    //帽子的下落
    void HatDrop()
    {
        // Unparents the hat on every call outside BottleGame, but pushes it only while it is still
        // kinematic. A hat that HatHited already launched in the same Hit is therefore only
        // detached here, not pushed twice.
        if (GameData.Instance.gameMode != GameMode.BottleGame)
        {
            hatComponent.transform.SetParent(null);
            Rigidbody2D rgd = hatComponent.Rgdbody2D;

            if (rgd.bodyType == RigidbodyType2D.Kinematic)
            {
                rgd.bodyType = RigidbodyType2D.Dynamic;
                Vector2 direction = Vector2.zero;
                if (playerType == PlayerType.Player)
                {
                    direction = new Vector2(-1f, 1f);
                }
                else if (playerType == PlayerType.Enemy)
                {
                    direction = new Vector2(1f, 1f);
                }
                rgd.GetComponent<SpriteRenderer>().sortingLayerName = "piece";
                // The direction is normalized first, so (1, 1) becomes about (0.707, 0.707) and
                // the push has magnitude 3 up and sideways: leftward for the player, rightward for
                // the enemy.
                rgd.AddForce(direction.normalized * 3f);
                rgd.AddForceAtPosition(direction.normalized*0.5f, Vector2.zero);
            }

        }
    }

    /// <summary>
    /// Indexing valueExpDataDictionary throws if there is no HitHead entry. Rewards are given only
    /// for shots that hit an enemy during QuickGame or EndlessGame, and they go to the exp and coin
    /// caches.
    /// </summary>
    void HeadHited(Transform head, Projectile projectile, Vector2 bulletVelocity)
    {
        GameMode gameMode = GameData.Instance.gameMode;

        if (playerType == PlayerType.Enemy)
        {
            if (gameMode == GameMode.QuickGame || gameMode == GameMode.EndlessGame)
            {
                ValueExpData valueExpData = GameData.Instance.valueExpDataDictionary[ValueExpType.HitHead];
                int value = valueExpData.expValue;
                int goldValue = valueExpData.goldValue;
                GameData.Instance.dataUnion.ExpCache += value;
                GameData.Instance.dataUnion.CoinCache += goldValue;
                ParticleManager.Instance.PlayCoinBurst(goldValue, head.position);

            }
        }
        // From an untouched or trunk-hit state the head shot is animated; from ThighShoot the
        // kneel animation plays; any other status, FreeStyle included, drops straight into ragdoll
        // physics.
        switch (status)
        {
            case CharactorStatus.Begining:
            case CharactorStatus.TrunkUpShoot:
            case CharactorStatus.TrunkDownShoot:
                animator.Play("headshoot"); //播放海星爆头死透的动画
                status = CharactorStatus.FreeStyle;
                break;
            case CharactorStatus.ThighShoot:
                animator.Play("kneelshot");
                status = CharactorStatus.FreeStyle;
                break;
            default:
                DisableAnimator();
                SetKinematic(false);

                break;
        }
        headComponent.Shooted(projectile);
        projectile.Remove();
        // Every head hit starts or extends the one-second swim window.
        EnSwim();
    }

    /// <summary>
    /// Reacts to a trunk hit in stages: the first hit animates a stagger that depends on where the
    /// bullet landed, a second hit ragdolls the body with a strong push, and later hits ragdoll it
    /// without a push.
    /// </summary>
    void TrunkHited(Transform trunk, Projectile projectile, Vector2 bulletVelocity)
    {
        GameMode gameMode = GameData.Instance.gameMode;
        if (playerType == PlayerType.Enemy)
        {
            if (gameMode == GameMode.QuickGame || gameMode == GameMode.EndlessGame)
            {
                ValueExpData valueExpData = GameData.Instance.valueExpDataDictionary[ValueExpType.HitBody];
                int value = valueExpData.expValue;
                int goldValue = valueExpData.goldValue;
                GameData.Instance.dataUnion.ExpCache += value;
                GameData.Instance.dataUnion.CoinCache += goldValue;
                ParticleManager.Instance.PlayCoinBurst(goldValue, trunk.position);
            }
           
        }
        switch (status)
        {
            case CharactorStatus.Begining:
                // The hit point is taken into trunk-local space, and z is the angle from local up
                // to it, in 0..360. A point at local (0.5, 0.5) gives 315, so it plays the upper
                // shot; (0.5, -0.5) gives 225, so it plays the lower shot.
                Vector3 localHitPoint = trunk.InverseTransformPoint(projectile.GetBulletHitPosition());
                float z = Quaternion.FromToRotation(Vector3.up, localHitPoint).eulerAngles.z;
                if (z > 0 && z < 90 || z > 270)
                {
                    animator.Play("trunkupshot");
                    status = CharactorStatus.TrunkUpShoot;
                    // Both branches slide the whole character 2.6 units along x over 0.6 s,
                    // negative for the player and positive for the enemy, and swing the back arm
                    // to local z 300 over 0.2 s. Blendable moves add to any tween already running.
                    float pushX = (playerType == PlayerType.Player) ? -2.6f : 2.6f;
                    transform.DOBlendableMoveBy(new Vector3(pushX, 0, 0f), 0.6f);
                    backArmTransform.DOLocalRotate(new Vector3(0f, 0f, 300f), 0.2f);
                }
                else
                {
                    animator.Play("trunkdownshot");
                    status = CharactorStatus.TrunkDownShoot;
                    float pushX = (playerType == PlayerType.Player) ? -2.6f : 2.6f;
                    transform.DOBlendableMoveBy(new Vector3(pushX, 0, 0f), 0.6f);
                    backArmTransform.DOLocalRotate(new Vector3(0f, 0f, 300f), 0.2f);

                }
                EnSwim();
                break;
            case CharactorStatus.TrunkUpShoot:
            case CharactorStatus.TrunkDownShoot:
                SetKinematic(false);
                DisableAnimator();
                status = CharactorStatus.FreeStyle;
                // Second trunk hit: the rig is switched to dynamic first, so the push of 20 times
                // the bullet velocity on the trunk actually moves it.
                bodyComponent.Rgdbody2D.AddForce(bulletVelocity * 20);
                EnSwim();
                break;
            case CharactorStatus.ThighShoot:
                animator.Play("kneelshot");
                status = CharactorStatus.FreeStyle;
                break;
            case CharactorStatus.FreeStyle:
                SetKinematic(false);
                DisableAnimator();
                break;
        }
        bodyComponent.Shooted(projectile);
        projectile.Remove();
    }

    /// <summary>
    /// Animates the first thigh hit, or a thigh hit after a trunk hit, as a short slide of 0.5
    /// units over 0.2 s. A second thigh hit plays the kneel, and a hit in FreeStyle ragdolls the
    /// body and pushes that thigh with 20 times the bullet velocity.
    /// </summary>
    void ThighHited(Transform thigh, Projectile projectile, Vector2 bulletVelocity)
    {
        GameMode gameMode = GameData.Instance.gameMode;

        if (playerType == PlayerType.Enemy)
        {
            if (gameMode == GameMode.QuickGame || gameMode == GameMode.EndlessGame)
            {
                ValueExpData valueExpData = GameData.Instance.valueExpDataDictionary[ValueExpType.HitLeg];
                int value = valueExpData.expValue;
                int goldValue = valueExpData.goldValue;
                GameData.Instance.dataUnion.ExpCache += value;
                GameData.Instance.dataUnion.CoinCache += goldValue;
                ParticleManager.Instance.PlayCoinBurst(goldValue, thigh.position);

            }
        }
        switch (status)
        {
            case CharactorStatus.Begining:
                animator.Play("thighshot");
                status = CharactorStatus.ThighShoot;
                float slideX = (playerType == PlayerType.Player) ? -0.5f : 0.5f;
                transform.DOBlendableMoveBy(new Vector3(slideX, 0, 0f), 0.2f);
                break;
            case CharactorStatus.TrunkUpShoot:
            case CharactorStatus.TrunkDownShoot:
                animator.Play("thighshot");
                status = CharactorStatus.ThighShoot;
                float slideXAfterTrunkShot = (playerType == PlayerType.Player) ? -0.5f : 0.5f;
                transform.DOBlendableMoveBy(new Vector3(slideXAfterTrunkShot, 0, 0f), 0.2f);
                break;
            case CharactorStatus.ThighShoot:
                animator.Play("kneelshot");
                status = CharactorStatus.FreeStyle;
                break;
            case CharactorStatus.FreeStyle:
                SetKinematic(false);
                DisableAnimator();
                thigh.GetComponent<BodyComponent>().Rgdbody2D.AddForce(bulletVelocity*20);
                break;
        }
        thigh.GetComponent<BodyComponent>().Shooted(projectile);
        projectile.Remove();
    }

    /// <summary>
    /// Arm hits only recoil the ArmController that owns the struck part, and only while animated;
    /// they give no reward and leave status unchanged.
    /// </summary>
    void UpLimbHited(Transform upLimb, Projectile projectile, Vector2 bulletVelocity)
    {
        if (status != CharactorStatus.FreeStyle)
        {
            ArmController armController = upLimb.GetComponentInParent<ArmController>();
            armController.Hited();
        }
        BodyComponent component = upLimb.GetComponent<BodyComponent>();
        component.Shooted(projectile);
        projectile.Remove();
    }

    /// <summary>
    /// Only an untouched character plays the shin animation. Every other status, ThighShoot
    /// included, goes straight to ragdoll and pushes the struck part with 4 times the bullet
    /// velocity.
    /// </summary>
    void DownLimbHited(Transform downLimb, Projectile projectile, Vector2 bulletVelocity)
    {
        GameMode gameMode = GameData.Instance.gameMode;
        if (playerType == PlayerType.Enemy)
        {
            if (gameMode == GameMode.QuickGame || gameMode == GameMode.EndlessGame)
            {
                ValueExpData valueExpData = GameData.Instance.valueExpDataDictionary[ValueExpType.HitLeg];
                int value = valueExpData.expValue;
                int goldValue = valueExpData.goldValue;
                GameData.Instance.dataUnion.ExpCache += value;
                GameData.Instance.dataUnion.CoinCache += goldValue;
                ParticleManager.Instance.PlayCoinBurst(goldValue, downLimb.position);
            }
           
        }
        switch (status)
        {
            case CharactorStatus.Begining:
                animator.Play("shankshot");
                status = CharactorStatus.FreeStyle;
                break;
            default:
                SetKinematic(false);
                DisableAnimator();
                downLimb.GetComponent<BodyComponent>().Rgdbody2D.AddForce(bulletVelocity*4);
                break;
        }
        BodyComponent component = downLimb.GetComponent<BodyComponent>();
        component.Shooted(projectile);
        projectile.Remove();
    }

    /// <summary>
    /// Turns the character into a ragdoll once and switches the opponent to idle poses.
    /// </summary>
    void Dead()
    {

        if (isDead)
        {
            return;
        }
        // DeadEvent runs before isDead is set, so its handlers still read IsDead as false.
        if (DeadEvent != null)
        {
            DeadEvent();
        }


        frontArmController.SetActive();
        backArmController.SetActive();
        SetKinematic(false);
        DisableAnimator();
        isDead = true;
        (hipComponent as HipComponent).UnfreezeHip();

        // Reaches the rival through the dataUnion slot that the rival's own Init filled, not
        // through opponentController.
        if (playerType == PlayerType.Player)
        {
            GameData.Instance.dataUnion.enemyController.CasualAction();
        }
        else if (playerType == PlayerType.Enemy)
        {
            GameData.Instance.dataUnion.playerController.CasualAction();
        }
    }

    bool AnimatorIsPlaying()
    {
        return animator.enabled && (animator.GetCurrentAnimatorStateInfo(0).length > animator.GetCurrentAnimatorStateInfo(0).normalizedTime);
    }

    void StopAnimator()
    {
        animator.StopPlayback();
    }

    void DisableAnimator()
    {
        animator.enabled = false;
    }

    void EnableAnimator()
    {
        animator.enabled = true;
    }

    /// <summary>
    /// CancelInvoke restarts the timer on every call: hits at t = 0 and t = 0.7 keep isSwim true
    /// until t = 1.7.
    /// </summary>
    void EnSwim()
    {
        CancelInvoke("DeSwim");
        Invoke("DeSwim", 1.0f);
        isSwim = true;
    }

    void DeSwim()
    {
        isSwim = false;
    }

    public PlayerType PlayerType { get { return playerType; } }
    public bool IsDead { get { return isDead; } }
    public bool IsSwim { get { return isSwim; } }
    public bool Active { get { return active; } set { active = value; } }
    /// <summary>
    /// Must run before the first Update, which uses the arm controllers found here. The arm paths
    /// and "skeleton" must exist under this transform, and helmetId must be a key in
    /// helmetDataDictionary, or Init throws.
    /// </summary>
    public void Init(string characterId, string gunId, string helmetId, int bloodCount, PlayerType playerType, int accuracyLevel = 0)
    {
        //Components
        backArmTransform = transform.Find("skeleton/hip/body/arm_back");
        backArmController = backArmTransform.GetComponent<ArmController>();
        frontArmTransform = transform.Find("skeleton/hip/body/arm_front");
        frontArmController = frontArmTransform.GetComponent<ArmController>();
        animator = transform.Find("skeleton").GetComponent<Animator>();

        charactorId = characterId;
        this.playerType = playerType;
        // Chained assignment: both the maximum and the current blood start at the given integer
        // value.
        this.maxBloodCount = this.bloodCount = bloodCount;
        currentGameMode = GameData.Instance.gameMode;

        helmetData = GameData.Instance.helmetDataDictionary[helmetId];

        // A null or empty gunId leaves gunData as it was; it is only loaded for a real id.
        if (!string.IsNullOrEmpty(gunId))
        {
            gunData = GameData.Instance.gunDataDictionary[gunId];
        }

        helmetDefenceRemain = helmetData.shootCount;


        // The front arm is told to hold a gun unless gunId is exactly the empty string; the back
        // arm is always initialised without one.
        if (gunId == string.Empty)
        {
            frontArmController.Init(this, gunId, false);
        }
        else
        {
            frontArmController.Init(this, gunId, true);
        }
        backArmController.Init(this, gunId, false);


        switch (playerType)
        {
            case PlayerType.Player:
                Utility.SetLayerId(transform, LayerMask.NameToLayer("body_player"));
                // Registering here is what lets the enemy's Dead reach this controller, and the
                // enemy registers itself in the Enemy case below.
                GameData.Instance.dataUnion.playerController = this;
                break;

            case PlayerType.Enemy:
                Utility.SetLayerId(transform, LayerMask.NameToLayer("body_enemy"));
                // The negative x scale mirrors the enemy to face the other way; ChangeCharacter
                // and ChangeAnimation write this scale again.
                transform.localScale = new Vector3(-0.01f, 0.01f, 0.01f);

                //加入射击准确程度
                HeadShootChance = accuracyLevel * (100 / GameData.Instance.MaxAccuracyLevel);
                BodyShootChance = 100 - HeadShootChance;
                // At level 0 each shift equals its full blank value, and each level subtracts one
                // equal step.
                HeadShootShift= Utility.MaxHeadBlank - accuracyLevel * (Utility.MaxHeadBlank / GameData.Instance.MaxAccuracyLevel);
                BodyShootShift =Utility.MaxBodyBlank - accuracyLevel * (Utility.MaxBodyBlank / GameData.Instance.MaxAccuracyLevel);
                
                
                GameData.Instance.dataUnion.enemyController = this;
                // An enemy in Knife or Bottle games starts with the idle controller; Hit swaps the
                // full controller back in.
                if(GameData.Instance.gameMode == GameMode.KnifeGame || GameData.Instance.gameMode == GameMode.BottleGame)
                {
                    animator.runtimeAnimatorController = SkType == SkeletonType.Man ? GameData.Instance.dataUnion.manIdleAnimatorController : GameData.Instance.dataUnion.womanIdleAnimatorController;
                }
                break;
        }

    }
    // Use this for initialization
    void Start()
    {
        // Cached for ScreenToWorld.
        mainCamera = Camera.main;
        // Doubling every child's sorting order leaves gaps between neighbours: 3 and 4 become 6
        // and 8, so 7 is free.
        SpriteRenderer[] srs = GetComponentsInChildren<SpriteRenderer>();
        for (int i = 0; i < srs.Length; i++)
        {
            srs[i].sortingOrder *= 2;
        }

        bodyComponentArray = GetComponentsInChildren<BodyComponent>();
        for (int i = 0; i < bodyComponentArray.Length; i++)
        {
            bodyComponentArray[i].AddPhysics(this, needPhysics);
        }

        // The joint loop runs only after every part has had AddPhysics, so no AddJoint call
        // happens before all parts are set up.
        if (needPhysics)
        {
            for (int i = 0; i < bodyComponentArray.Length; i++)
            {
                bodyComponentArray[i].AddJoint();
            }
        }

        // bodyComponent must already be assigned when Start runs, or this lookup throws.
        armPositionTransform = bodyComponent.transform.Find("arm_position");

        // The whole rig except the arm subtrees starts kinematic, so animation moves it until a
        // hit handler calls SetKinematic(false).
        SetKinematic(true);
    }

    private void Update()
    {
        // The arms follow the trunk anchor even after death or deactivation, because the guards
        // come after these calls.
        frontArmController.UpdatePosition(armPositionTransform.position);
        backArmController.UpdatePosition(armPositionTransform.position);

        if (isDead)
        {
            return;
        }
        if (!active)
        {
            return;
        }
        if (playerType == PlayerType.Player)
        {

            // The press frame and the held frames both aim at the cursor; release does nothing.
            if (Input.GetMouseButtonDown(0))
            {
                OnMouseDown();
            }
            else if (Input.GetMouseButton(0))
            {
                OnMouseMove();
            }
            else if (Input.GetMouseButtonUp(0))
            {

            }
        }
        else
        {
            // Enemies aim only in QuickGame and EndlessGame, using the mode captured in Init.
            switch (currentGameMode)
            {
                case GameMode.QuickGame:
                case GameMode.EndlessGame:
                    Vector3 pos = GetShootPosition();
                    frontArmController.DrawGun(pos, true);
                    backArmController.DrawGun(pos, true);
                    break;
            }
        }
    }

    void OnMouseDown()
    {
        if (isDead)
        {
            return;
        }

        Vector3 cur = ScreenToWorld(Input.mousePosition);


        frontArmController.DrawGun(cur, true);
        backArmController.DrawGun(cur, true);
    }

    void OnMouseMove()
    {
        if (playerType == PlayerType.Enemy || isDead)
        {
            return;
        }
        Vector3 cur = ScreenToWorld(Input.mousePosition);


        frontArmController.DrawGun(cur, true);
        backArmController.DrawGun(cur, true);
    }

    public void SetKinematic(bool value)
    {
        SetKinematic(transform, value);
    }

    /// <summary>
    /// Walks the whole hierarchy depth-first and sets only nodes that have a Rigidbody2D. Returning
    /// at an arm transform skips that arm and all of its children.
    /// </summary>
    void SetKinematic(Transform tf, bool value)
    {
        if (tf == backArmTransform || tf == frontArmTransform)
        {
            return;
        }
        Rigidbody2D rgd = tf.gameObject.GetComponent<Rigidbody2D>();
        if (rgd != null)
        {
            rgd.bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic;

        }


        foreach (Transform child in tf)
        {
            SetKinematic(child, value);
        }
    }

    Vector3 ScreenToWorld(Vector3 screenPosition)
    {
        // ScreenToWorldPoint reads z as the distance from the camera, so this maps the cursor onto
        // the plane Utility.CameraDistance in front of it.
        screenPosition.z = Utility.CameraDistance;
        return mainCamera.ScreenToWorldPoint(screenPosition);
    }

    /// <summary>
    /// Returns the smallest x among the head and both thighs for the player and the largest x for
    /// the enemy. With head at 1.2 and thighs at 0.9 and 1.0, the player gets 0.9 and the enemy
    /// 1.2.
    /// </summary>
    public float GetMaxBodyPosition()
    {
        float pos = 0;

        if (playerType == PlayerType.Player)
        {
            pos = float.MaxValue;
            if (pos > headComponent.transform.position.x)
            {
                pos = headComponent.transform.position.x;
            }

            if (pos > backThighComponent.transform.position.x)
            {
                pos = backThighComponent.transform.position.x;
            }

            if (pos > frontThighComponent.transform.position.x)
            {
                pos = frontThighComponent.transform.position.x;
            }
        }
        else
        {
            pos = float.MinValue;
            if (pos < headComponent.transform.position.x)
            {
                pos = headComponent.transform.position.x;
            }

            if (pos < backThighComponent.transform.position.x)
            {
                pos = backThighComponent.transform.position.x;
            }

            if (pos < frontThighComponent.transform.position.x)
            {
                pos = frontThighComponent.transform.position.x;
            }
        }


        return pos;
    }

    public void CasualAction()
    {
        // Aiming stops whatever the status is, but the idle pose is set only for a character that
        // was never hit.
        active = false;
        if (status == CharactorStatus.Begining)
        {
            animator.runtimeAnimatorController = (SkType == SkeletonType.Man) ? GameData.Instance.dataUnion.manIdleAnimatorController : GameData.Instance.dataUnion.womanIdleAnimatorController;
            // The integer overload gives 0, 1 or 2, one value for each idle state below.
            int idleState = Random.Range(0, 3);
            switch (idleState)
            {
                case (0):
                    animator.Play("gun_idle0");
                    break;
                case (1):
                    animator.Play("gun_idle1");
                    break;
                case (2):
                    animator.Play("gun_idle2");
                    break;
            }
        }
    }

    //刀播放的投掷动画
    public void ThrowKnife()
    {
        animator.Play("bottlethrow");
    }

    //啤酒瓶播放的挥舞动画
    public void BottleSwing()
    {
        animator.Play("bottleswing");
    }

    #region UI Shortcuts
    public string CharactorId { get { return charactorId; } }
    public float MaxBloodCount { get { return maxBloodCount; } }
    /// <summary>
    /// Every write raises ShootEvent and then, at zero or below, calls Dead. Later non-positive
    /// writes call Dead again, but it returns at once.
    /// </summary>
    public float BloodCount
    {
        get { return bloodCount; }
        set
        {
            bloodCount = value;
            if (ShootEvent != null)
            {
                ShootEvent();
            }
            if (bloodCount <= 0)
            {
                Dead();
            }
        }
    }
    public HelmetData HelmetData { get { return helmetData; } }
    public GunData GunData { get { return gunData; } }
    #endregion

    //插出倒钩刀的实现方法
    public void AddKnife(Transform woundTransform, int sortingOrder, bool isBack)
    {
        // Creates a new child of the wound at 0.8 scale, turned by -90 degrees, showing the
        // half-knife sprite at the given sorting order; its position and scale are relative to the
        // wound transform.
        GameObject go = new GameObject();
        go.transform.SetParent(woundTransform);
        go.transform.localScale = Vector3.one * 0.8f;
        go.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, -90f));
        SpriteRenderer sr = go.AddComponent<SpriteRenderer>();
        sr.sprite = GameData.Instance.dataUnion.knifeHalfSprite;
        sr.sortingOrder = sortingOrder;
        // A back-side knife sits 0.375 units the other way along local x and is flipped vertically
        // to mirror a front-side knife.
        if (isBack)
        {
            go.transform.localPosition = new Vector3(-0.375f, 0f, 0f);
            sr.flipY = true;
        }
        else
        {
            go.transform.localPosition = new Vector3(0.375f, 0f, 0f);
        }
    }

    //被击中说语言的实现方法（两个海星的权限控制）
    public void ShotYell()
    {
        // tone is 0..3, so each character gets a block of four tones. For example, "101" plays
        // voice101_1..voice101_4. "117" shares the block of "101", and characters "102", "104" and
        // "106" share one block.
        int tone = UnityEngine.Random.Range(0, 4);
        ToneType toneType;
        // SkType decides which table is searched, so an id listed only under Woman plays nothing
        // on a Man skeleton, and an unlisted id plays nothing at all.
        if (SkType == SkeletonType.Man)
        {
            switch (charactorId)
            {
                case "101":
                    toneType = ToneType.voice101_1 + tone;
                    AudioManager.Instance.PlayTone(toneType);
                    break;
                case "103":
                    toneType = ToneType.voice103_1 + tone;
                    AudioManager.Instance.PlayTone(toneType);
                    break;
                case "105":
                    toneType = ToneType.voice105_1 + tone;
                    AudioManager.Instance.PlayTone(toneType);
                    break;
                case "108":
                    toneType = ToneType.voice108_1 + tone;
                    AudioManager.Instance.PlayTone(toneType);
                    break;
                case "110":
                    toneType = ToneType.voice110_1 + tone;
                    AudioManager.Instance.PlayTone(toneType);
                    break;
                case "111":
                    toneType = ToneType.voice111_1 + tone;
                    AudioManager.Instance.PlayTone(toneType);
                    break;
                case "112":
                    toneType = ToneType.voice112_1 + tone;
                    AudioManager.Instance.PlayTone(toneType);
                    break;
                case "113":
                    toneType = ToneType.voice113_1 + tone;
                    AudioManager.Instance.PlayTone(toneType);
                    break;
                case "116":
                    toneType = ToneType.voice116_1 + tone;
                    AudioManager.Instance.PlayTone(toneType);
                    break;
                case "117":
                    toneType = ToneType.voice101_1 + tone;
                    AudioManager.Instance.PlayTone(toneType);
                    break;

            }
        }
        else
        {
            switch (charactorId)
            {
                case "102":
                case "104":
                case "106":
                    toneType = ToneType.voice102_1 + tone;
                    AudioManager.Instance.PlayTone(toneType);
                    break;
                case "107":
                case "109":
                case "114":
                case "115":
                    toneType = ToneType.voice107_1 + tone;
                    AudioManager.Instance.PlayTone(toneType);
                    break;
            }
        }

    }

    //更换海星的实现方法（两个赞助海星也包括了）
    public void ChangeCharacter(string helmetId)
    {
        // Only helmetData changes here; charactorId, gunData and the loaded stats stay as Init set
        // them.
        helmetData = GameData.Instance.helmetDataDictionary[helmetId];
        animator = transform.Find("skeleton").GetComponent<Animator>();
        animator.runtimeAnimatorController = (SkType == SkeletonType.Man) ? GameData.Instance.dataUnion.manIdleAnimatorController : GameData.Instance.dataUnion.womanIdleAnimatorController;
        // A positive x scale undoes the enemy's mirror, so the character always faces the same way
        // after this call.
        transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);

        // The background manager may be absent; the ChangeAnimation coroutine, in contrast, calls
        // it without a check.
        if (BackGroundManager.Instance != null)
        {
            BackGroundManager.Instance.NormalSpeed();
        }

        //根据bgindex设置海星站姿
        if (GameData.Instance.dataUnion.bgIndex == 8)
        {
            // Background index 8 gets a fixed idle pose, gun_idle2 for Woman and gun_idle1
            // otherwise, and starts no pose loop.
            if(SkType == SkeletonType.Woman)
            {
                animator.Play("gun_idle2");
            }
            else
            {
                animator.Play("gun_idle1");
            }          
        }
        else
        {
            animator.Play("walk");
            // The coroutine is started by name, so the chain of an earlier call is stopped by name
            // first and only one self-renewing chain runs.
            StopCoroutine("ChangeAnimation");
            StartCoroutine("ChangeAnimation");
        }
        

    }

    //改变头盔（限时的赞助海星）
    public void ChangeDecorate(string id)
    {
        // The path must exist under this transform, and id must be a key in helmetDataDictionary.
        // The sprite comes from Resources at "shop/item/" plus the icon name, and Resources.Load
        // gives null when no such asset exists.
        helmetSlot= transform.Find("skeleton/hip/body/head/hat/hat/hat").GetComponent<SpriteRenderer>();
        helmetSlot.sprite = Resources.Load<Sprite>("shop/item/" + GameData.Instance.helmetDataDictionary[id].iconName);
        // Position offset and z rotation both come from the same helmet entry, so the sprite and
        // its placement change together.
        helmetSlot.transform.localPosition = new Vector3(GameData.Instance.helmetDataDictionary[id].helmetOffset.x, GameData.Instance.helmetDataDictionary[id].helmetOffset.y, 0);
        helmetSlot.transform.localRotation = Quaternion.Euler(new Vector3(0,0, GameData.Instance.helmetDataDictionary[id].helmetRotate));
    }

    //替换动画的实现方法
    IEnumerator ChangeAnimation()
    {
        // Each run waits 10 seconds and then picks one of three poses. Every branch starts this
        // coroutine again by name, so the loop goes on every 10 seconds until
        // StopCoroutine("ChangeAnimation") ends it.
        yield return new WaitForSeconds(10);

        int randomNum = UnityEngine.Random.Range(0, 3);
        switch (randomNum)
        {
            case 0:
                transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
                animator.Play("walk");
                BackGroundManager.Instance.NormalSpeed();
                StartCoroutine("ChangeAnimation");          
                break;
            case 1:
                transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
                animator.Play("run");
                // Only the run pose speeds up the background; walk and moonwalk set normal speed.
                BackGroundManager.Instance.AddSpeed();
                StartCoroutine("ChangeAnimation");               
                break;
            default:
                // Moonwalk mirrors the character with a negative x scale, and the next walk or run
                // turns it back.
                transform.localScale = new Vector3(-0.01f, 0.01f, 0.01f);
                animator.Play("moonwalk");
                BackGroundManager.Instance.NormalSpeed();
                StartCoroutine("ChangeAnimation");              
                break;
        }
    }
}
