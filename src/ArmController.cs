/*
 * Drives a gunman's jointed arm (upper arm, forearm and hand) through two stages: while kinematic,
 * tweens aim it, play recoil and fire pooled bullets; after SetActive, its rigidbodies turn
 * dynamic and the joints take over. Init must run first, since it finds the segment transforms,
 * mounts the gun prefab and reads gun stats through SetGunDetail. DrawGun is the entry point
 * called per update: its first fire request tweens the arm up to aim before the first shot, and
 * later calls aim directly and call Fire. The allowFire flag is shared by these paths: each shot
 * clears it, and the recoil sequence's callback restores it after the gun's fire interval.
 */
using UnityEngine;
using System;
using DG.Tweening;
using ZendaRa;

public class ArmController : MonoBehaviour
{
    /// <summary>
    /// Chooses which child chain Init searches: Front uses bigarm/forearm/hand plus a gun mount,
    /// and any other value uses the bigarm2 chain and finds no gun mount.
    /// </summary>
    public ArmType armType;

    Transform bigArmTransform;
    //小臂
    Transform foreArmTransform;
    //手
    Transform handTransform;
    //枪父对象
    Transform gunRootTransform;

    /// <summary>
    /// 枪父对象
    /// </summary>
    /// <value>The gun root transform.</value>
    public Transform GunRootTransform
    {
        get
        {
            return gunRootTransform;
        }
    }

    /// <summary>
    /// Set by Init for gun ids "998" and "999"; Fire then spawns a five-pellet fan instead of one
    /// bullet.
    /// </summary>
    bool isShotGun;

	/// <summary>
	/// Lets other code clear or reopen the fire gate; inside this class it is reopened only by the
	/// recoil callback.
	/// </summary>
	public bool AllowFire {
		get {
			return allowFire;
		}
		set {
			allowFire = value;
		}
	}

    /// <summary>
    /// Fire-rate gate: a fire request clears it and PlayRecoil's callback sets it again after
    /// fireInterval seconds, so at most one shot starts per interval.
    /// </summary>
    bool allowFire = true;

    Transform bulletBornTransform;

    /// <summary>
    /// 开枪子弹后坐力的角度
    /// </summary>
    static float FireShift = 10;

    /// <summary>
    /// Muzzle offset from the arm pivot at rest; aiming rotates this vector onto the
    /// pivot-to-target direction. It stays zero if no gun_point existed when Start ran.
    /// </summary>
    Vector3 armRotateBaseVector3 = Vector3.zero;

    /// <summary>
    /// 当前子弹数量
    /// </summary>
    /// <value>The bullet total count.</value>
    public int BulletTotalCount
    {
        get
        {
            return bulletTotalCount;
        }
    }

    /// <summary>
    /// 当前弹匣的子弹数量
    /// </summary>
    /// <value>The bullet count.</value>
    public int BulletCount
    {
        get
        {
            return bulletCount;
        }
    }

    /// <summary>
    /// 游戏开始前 手臂是给UI站位的脚本的驱动，开始后，手臂是物理引擎的驱动
    /// </summary>
    bool isKinematic = true;

    /// <summary>
    /// 手臂的引擎驱动状态
    /// </summary>
    /// <value><c>true</c> if is kinematic; otherwise, <c>false</c>.</value>
    public bool IsKinematic
    {
        get
        {
            return isKinematic;
        }
    }

    bool haveGun;

    public bool HaveGun
    {
        get
        {
            return haveGun;
        }
    }

    public int ThrowCount
    {
        get
        {
            return throwCount;
        }
    }

    Animator animator;

    PlayerController playerController;

    //开枪的晃动幅度
    float bigArmStartFireShift;
    float foreArmStartFireShift;
    float handArmStartFireShift;

    //枪手开始开枪的时候的手臂的转角
    float bigArmRotateStartZ;
    /// <summary>
    /// Segment angles recorded in Init before any aiming; CasualAction tweens the segments back to
    /// them.
    /// </summary>
    float foreArmRotateStartZ;
    float handRotateStartZ;

    //开枪的时候的转角
    float bigArmRotateZ;
    /// <summary>
    /// Recoil rest angles, snapshotted twice when the draw finishes (the second time after the
    /// start-fire offsets), so PlayRecoil kicks away from and returns to the aimed pose.
    /// </summary>
    float foreArmRotateZ;
    float handRotateZ;

    //player敌我类型
    PlayerType playerType;

    /// <summary>
    /// Becomes true only when the draw animation completes; until then DrawGun ignores aim updates
    /// and only starts the draw on a fire request.
    /// </summary>
    bool isStartFire;

    GunData gunData;

    [HideInInspector]

    public HingeJoint2D bigArmJoint;
    [HideInInspector]
    public HingeJoint2D foreArmJoint;
    [HideInInspector]
    public FixedJoint2D handJoint;
    [HideInInspector]
    public FixedJoint2D gunJoint;

    /// <summary>
    /// Captures the muzzle offset only if Init has already set bulletBornTransform;
    /// armStartRotation is the base that every aim rotation is composed onto.
    /// </summary>
    void Start()
    {
        if (bulletBornTransform != null)
        {
            armRotateBaseVector3 = bulletBornTransform.position - transform.position;
        }

        armStartRotation = transform.rotation;
    }

    /// <summary>
    /// Init the specified pc, gunID and hasGun.
    /// </summary>
    /// <param name="pc">Pc.</param>
    /// <param name="gunId">Gun identifier.</param>
    /// <param name="hasGun">If it is set to <c>true</c> the arm holds a gun.</param>
    public void Init(PlayerController pc, string gunId, bool hasGun)
    {
        // Only the front chain has a gun mount; for a back arm gunRootTransform stays null.
        if (armType == ArmType.Front)
        {
            bigArmTransform = transform.Find("bigarm");
            foreArmTransform = transform.Find("bigarm/forearm");
            handTransform = transform.Find("bigarm/forearm/hand");
            gunRootTransform = transform.Find("bigarm/forearm/hand/gun");
        }
        else
        {
            bigArmTransform = transform.Find("bigarm2");
            foreArmTransform = transform.Find("bigarm2/forearm2");
            handTransform = transform.Find("bigarm2/forearm2/hand2");
        }
        playerController = pc;
        playerType = pc.PlayerType;
        haveGun = hasGun;

        // Shotgun mode depends only on the id and is set even when hasGun is false.
        if (gunId.Equals("998") || gunId.Equals("999"))
        {
            isShotGun = true;
        }

        if (haveGun)
        {
            SetGunDetail(gunId);

            // The prefab name comes from the gun data loaded just above, so SetGunDetail must run
            // first; if the prefab is missing, no muzzle transform is set.
            GameObject gunObj = Resources.Load("prefab/gun/" + gunData.iconName) as GameObject;

            if (gunObj != null)
            {
                GameObject g = Instantiate(gunObj);

                g.transform.SetParent(gunRootTransform);
                g.transform.localPosition = Vector3.zero;
                g.transform.localScale = Vector3.one;

                bulletBornTransform = g.transform.Find("gun_point");
            }

            // Only Player and Enemy get a bullet path; Fire pulls bullets from the pool by this
            // path.
            if (pc.PlayerType == PlayerType.Player)
            {
                bulletPrefabPath = "prefab/gun/bullet_player";
            }
            else if (pc.PlayerType == PlayerType.Enemy)
            {
                bulletPrefabPath = "prefab/gun/bullet_enemy";
            }

            // Skeleton type picks the segment offsets DrawGun applies when the draw finishes; any
            // other type leaves them at 0.
            switch (pc.SkType)
            {
                case SkeletonType.Man:
                    {
                        bigArmStartFireShift = Utility.ManBigarmFireShift;
                        foreArmStartFireShift = Utility.ManForeArmFireShift;
                        handArmStartFireShift = Utility.ManHandFireShift;
                    }
                    break;
                case SkeletonType.Woman:
                    {
                        bigArmStartFireShift = Utility.WomanBigarmFireShift;
                        foreArmStartFireShift = Utility.WomanForeArmFireShift;
                        handArmStartFireShift = Utility.WomanHandFireShift;
                    }
                    break;
            }

            bigArmRotateStartZ = bigArmTransform.localRotation.eulerAngles.z;
            foreArmRotateStartZ = foreArmTransform.localRotation.eulerAngles.z;
            handRotateStartZ = handTransform.localRotation.eulerAngles.z;
        }
    }

    /// <summary>
    /// Plays the recoil and calls back after fireInterval.
    /// </summary>
    /// <param name="fireInterval">Fire interval.</param>
    /// <param name="callback">Callback.</param>
    void PlayRecoil(float fireInterval, Action callback)
    {
        // One sequence: the two Appends kick the upper arm by FireShift over 0.05 s and return it
        // over the next 0.05 s, while Inserts at 0 and 0.05 move the forearm and hand the opposite
        // way on the same timing. Example: FireShift 10 and bigArmRotateZ 30 take a Player's upper
        // arm to 20, then back to 30. The callback at fireInterval can stretch the sequence past
        // 0.1 s, and the next shot waits for it.
        Sequence sequence = DOTween.Sequence();

        if (playerType == PlayerType.Player)
        {
            sequence.
                    Append(bigArmTransform.DOLocalRotate(new Vector3(0f, 0f, bigArmRotateZ - FireShift), 0.05f)).
                    Append(bigArmTransform.DOLocalRotate(new Vector3(0f, 0f, bigArmRotateZ), 0.05f)).
                    Insert(0f, foreArmTransform.DOLocalRotate(new Vector3(0f, 0f, foreArmRotateZ + FireShift), 0.05f)).
                    Insert(0.05f, foreArmTransform.DOLocalRotate(new Vector3(0f, 0f, foreArmRotateZ), 0.05f)).
                    Insert(0f, handTransform.DOLocalRotate(new Vector3(0f, 0f, handRotateZ + FireShift), 0.05f)).
                    Insert(0.05f, handTransform.DOLocalRotate(new Vector3(0f, 0f, handRotateZ), 0.05f)).InsertCallback(fireInterval, () =>
                {
                    callback();
                });
        }
        else
        {
            // Enemy arms face the other way, so every sign is mirrored.
            sequence.
                    Append(bigArmTransform.DOLocalRotate(new Vector3(0f, 0f, bigArmRotateZ + FireShift), 0.05f)).
                    Append(bigArmTransform.DOLocalRotate(new Vector3(0f, 0f, bigArmRotateZ), 0.05f)).
                    Insert(0f, foreArmTransform.DOLocalRotate(new Vector3(0f, 0f, foreArmRotateZ - FireShift), 0.05f)).
                    Insert(0.05f, foreArmTransform.DOLocalRotate(new Vector3(0f, 0f, foreArmRotateZ), 0.05f)).
                    Insert(0f, handTransform.DOLocalRotate(new Vector3(0f, 0f, handRotateZ - FireShift), 0.05f)).
                    Insert(0.05f, handTransform.DOLocalRotate(new Vector3(0f, 0f, handRotateZ), 0.05f)).InsertCallback(fireInterval, () =>
                    {
                        callback();
                    });
        }
    }

    /// <summary>
    /// 开枪，ARM摆动到特定方向
    /// </summary>
    /// <param name="worldPosition">World position.</param>
    void Fire(Vector3 worldPosition)
    {
        // Only one round is used per call, even for the five-pellet shotgun blast.
        bulletCount--;

        Quaternion quaternion;

        if (isShotGun)
        {
            // The shotgun's rotation only feeds the muzzle flash angle below; each pellet is aimed
            // from barrelDirection.
            quaternion = Quaternion.FromToRotation(Vector3.right, worldPosition - transform.position);

            Vector3 barrelDirection = (bulletBornTransform.position - transform.position).normalized;

            // Five pellets, i from -2 to 2, fan out by i*2 degrees: -4, -2, 0, 2 and 4 around the
            // barrel direction.
            for (int i = -2; i <= 2; i++)
            {
                GameObject g = ResourceManager.Instance.GetObjectFromPool(bulletPrefabPath, true, 5, typeof(Bullet), false);

                Bullet b = g.GetComponent<Bullet>();

                var pelletDirection = Quaternion.Euler(new Vector3(0f, 0f, i * 2)) * barrelDirection;

                // Each pellet starts up to half a unit ahead of or behind the muzzle along its own
                // direction, which staggers the spread.
                b.transform.position = bulletBornTransform.position + pelletDirection * UnityEngine.Random.Range(-0.5f, 0.5f);
                b.transform.localScale = Vector3.one;

                b.transform.rotation = Quaternion.FromToRotation(Vector3.right, pelletDirection);

                b.velocityBase = pelletDirection;

				b.AttackValue = attackValue;

                b.Init(bulletSpeedFractor);
            }
        }
        else
        {
            GameObject g = ResourceManager.Instance.GetObjectFromPool(bulletPrefabPath, true, 5, typeof(Bullet), false);

            Bullet b = g.GetComponent<Bullet>();

            b.transform.position = bulletBornTransform.position;

            quaternion = Quaternion.FromToRotation(Vector3.right, worldPosition - transform.position);

            b.transform.rotation = quaternion;

            // Velocity follows the barrel (pivot to muzzle) while the sprite faces the target; the
            // two differ when the arm has not fully turned onto the target.
            b.velocityBase = (bulletBornTransform.position - transform.position).normalized;

			b.AttackValue = attackValue;

            b.Init(bulletSpeedFractor);
        }

        // Angle of the pivot-to-target direction in both modes; it orients the muzzle flash.
        float z = quaternion.eulerAngles.z;

        // Reopens the fire gate after fireInterval; nothing else in Fire does so.
        PlayRecoil(fireInterval, () =>
        {
            allowFire = true;
        });
        ParticleManager.Instance.PlayEffect(ParticleType.Pistol_Shoot, bulletBornTransform.position, Quaternion.Euler(new Vector3(-z, 90, 0)));

        AudioManager.Instance.PlayTone(gunShootSound);

        if (playerController.FireEvent != null)
        {
            playerController.FireEvent();
        }
    }

    /// <summary>
    /// 手臂跟随手部移动
    /// </summary>
    /// <param name="position">Position.</param>
    public void UpdatePosition(Vector3 position)
    {
        // Position following applies only before physics takes over; once the bodies are dynamic,
        // the joints move the arm.
        if (isKinematic)
        {
            transform.position = position;
        }
    }

    /// <summary>
    /// 枪手拔出手枪，准备射击
    /// </summary>
    /// <param name="worldPosition">World position.</param>
    /// <param name="fire">If set to <c>true</c> fire.</param>
    public void DrawGun(Vector3 worldPosition, bool fire = false)
    {
        // Does nothing once the arm is physics-driven or the gun was switched off.
        if (!isKinematic || !haveGun)
        {
            return;
        }

        if (!isStartFire)
        {
            //玩家控制
            if (fire && allowFire)
            {
				allowFire = false;
				
                // Turns the rest muzzle offset onto the target direction, then composes that with
                // the start rotation. Example: an offset pointing right, a target straight above
                // the pivot and a start z of 0 give a 90 degree tween over the gun's draw time.
                Quaternion quaternion = Quaternion.FromToRotation(armRotateBaseVector3, worldPosition - transform.position);

                transform.DORotate(new Vector3(0f, 0f, (armStartRotation * quaternion).eulerAngles.z), startFireTime).OnComplete(() =>
                {

                    isStartFire = true;

                    bigArmRotateZ = bigArmTransform.localRotation.eulerAngles.z;
                    foreArmRotateZ = foreArmTransform.localRotation.eulerAngles.z;
                    handRotateZ = handTransform.localRotation.eulerAngles.z;

                    bigArmTransform.DOLocalRotate(new Vector3(0f, 0f, bigArmRotateZ + bigArmStartFireShift), 0.2f);
                    foreArmTransform.DOLocalRotate(new Vector3(0f, 0f, foreArmRotateZ - foreArmStartFireShift), 0.2f);
                    // The first shot waits for both tweens to finish and is skipped if GunOff ran
                    // in the meantime; allowFire stays false until that shot's recoil callback.
                    handTransform.DOLocalRotate(new Vector3(0f, 0f, handRotateZ + handArmStartFireShift), 0.2f).OnComplete(() =>
                    {

                        bigArmRotateZ = bigArmTransform.localRotation.eulerAngles.z;
                        foreArmRotateZ = foreArmTransform.localRotation.eulerAngles.z;
                        handRotateZ = handTransform.localRotation.eulerAngles.z;

                        if (haveGun)
                        {
                            Fire(worldPosition);
                        }
                    });
                });
            }
        }
        else
        {
            // While swimming, the target is raised by a fresh random 16 to 20 units on each call.
            if(playerController.IsSwim)
            {
                worldPosition += Vector3.up * UnityEngine.Random.Range(16f, 20f);
            }

            //修正人型敌人手的方向
            if (playerType == PlayerType.Enemy)
            {

                // Enemies turn the arm only at the moment they fire; players track the target on
                // every call in the branch below.
                if (fire && allowFire && bulletCount > 0)
                {
                    allowFire = false;

                    Quaternion quaternion = Quaternion.FromToRotation(armRotateBaseVector3, worldPosition - transform.position);

                    transform.rotation = armStartRotation * quaternion;

                    Fire(worldPosition);
                }

                // Runs on every call while the magazine is empty, whether or not firing was asked
                // for, so the sound and the event repeat.
                if (bulletCount <= 0)
                {
                    AudioManager.Instance.PlayTone(ToneType.noammo);

                    if (playerController.RunOutBulletEvent != null)
                    {
                        playerController.RunOutBulletEvent();
                    }
                }
            }
            else
            {
                //玩家修正手臂方向
                Quaternion quaternion = Quaternion.FromToRotation(armRotateBaseVector3, worldPosition - transform.position);

                transform.rotation = armStartRotation * quaternion;

                if (fire && allowFire && bulletCount > 0)
                {
                    allowFire = false;

                    Fire(worldPosition);
                }

                if (bulletCount <= 0)
                {
                    AudioManager.Instance.PlayTone(ToneType.noammo);

                    if (playerController.RunOutBulletEvent != null)
                    {
                        playerController.RunOutBulletEvent();
                    }
                }
            }
        }
    }

    /// <summary>
    /// 枪手受打击，手晃动一下
    /// </summary>
    public void Hited()
    {
        // A hit jolts the whole arm 50 degrees over 0.1 s. Euler z lies in 0..360, and the split
        // point is 90 for a Player and 270 for an Enemy. Example: a Player arm at z 30 swings to
        // -20, and one at z 120 swings to 170; for any other player type targetZ stays 0.
        if (!isKinematic)
        {
            return;
        }

        float targetZ = 0;

        float currentZ = transform.localRotation.eulerAngles.z;

        if (playerType == PlayerType.Player)
        {
            if (currentZ < 90)
            {
                targetZ = currentZ - 50;
            }
            else
            {
                targetZ = currentZ + 50;
            }
        }
        else if (playerType == PlayerType.Enemy)
        {
            if (currentZ < 270)
            {
                targetZ = currentZ - 50;
            }
            else
            {
                targetZ = currentZ + 50;
            }
        }

        transform.DOLocalRotate(new Vector3(0f, 0f, targetZ), 0.1f).SetEase(Ease.InOutBack);
    }

    Quaternion armStartRotation;

    float startFireTime;

    /// <summary>
    /// Seconds between shots, taken from gunData.fireRate; it is also the time of the recoil
    /// callback.
    /// </summary>
    float fireInterval;

    int bulletSpeedFractor;

    string bulletPrefabPath;

    /// <summary>
    /// Rounds left: SetGunDetail fills it, Fire decrements it, and nothing in this class refills
    /// it.
    /// </summary>
    int bulletCount;

    /// <summary>
    /// Set to the capacity once and not changed, so BulletTotalCount reports the full magazine
    /// size.
    /// </summary>
    int bulletTotalCount;

    /// <summary>
    /// 射击伤害
    /// </summary>
    int attackValue;

    ToneType gunShootSound;

    /// <summary>
    /// 射杀枪手，枪手在 枪手上身拆解时，关掉枪
    /// </summary>
    public void GunOff()
    {
        // Clearing haveGun stops DrawGun, skips a pending first shot, and keeps the gun joint off
        // when physics starts.
        haveGun = false;
    }

    /// <summary>
    /// 打开选手的手臂物理引擎，进入时间驱动状态
    /// </summary>
    public void SetActive()
    {
        SetPhysics2DActive();
    }

	bool throwDisable;

	int throwCount;

	float throwInterval;

    void SetPhysics2DActive()
    {
        if (!isKinematic)
        {
            return;
        }

        // One-way switch: the guard makes later calls do nothing, and from here on UpdatePosition,
        // DrawGun and Hited stop acting.
        isKinematic = false;

        Rigidbody2D[] rigidbody2Ds = transform.GetComponentsInChildren<Rigidbody2D>();

        for (int i = 0; i < rigidbody2Ds.Length; i++)
        {
            rigidbody2Ds[i].bodyType = RigidbodyType2D.Dynamic;
        }

        // These three joints must be assigned beforehand; only gunJoint is null-checked.
        bigArmJoint.enabled = true;
        foreArmJoint.enabled = true;
        handJoint.enabled = true;

        if (haveGun && gunJoint != null)
        {
            gunJoint.enabled = true;
        }
    }

    /// <summary>
    /// player闲着时晃动手臂
    /// </summary>
    public void CasualAction()
    {
        if (!haveGun)
        {
            return;
        }

        // Without an animator the pose reset below is skipped too.
        if (animator != null)
        {
            animator.enabled = true;
        }
        else
        {
            return;
        }

        Sequence s = DOTween.Sequence();

        // Resets the arm to its start rotation and each segment to its Init angle over 0.3 s, then
        // plays a clip at 0.4 s.
        s.Append(transform.DOLocalRotate(new Vector3(0f, 0f, armStartRotation.eulerAngles.z), 0.3f)).
                Insert(0f, bigArmTransform.DOLocalRotate(new Vector3(0f, 0f, bigArmRotateStartZ), 0.3f)).
                Insert(0f, foreArmTransform.DOLocalRotate(new Vector3(0f, 0f, foreArmRotateStartZ), 0.3f)).
                Insert(0f, handTransform.DOLocalRotate(new Vector3(0f, 0f, handRotateStartZ), 0.3f)).InsertCallback(0.4f, () =>
                {
                    // Integer Range excludes the upper bound, so this yields 1, 2 or 3.
                    switch (UnityEngine.Random.Range(1, 4))
                    {
                        case 1: animator.Play("arm_player_casual1"); break;
                        case 2: animator.Play("arm_player_casual2"); break;
                        case 3: animator.Play("arm_player_casual3"); break;
                    }
                });
    }

    public void SetGunDetail(string gunId)
    {
        // Throws if the id is not in the gun table; Init calls this only when the arm has a gun.
        gunData = GameData.Instance.gunDataDictionary[gunId];

        fireInterval = gunData.fireRate;

        bulletCount = gunData.capasity;
        bulletTotalCount = bulletCount;

        // The same speed factor is passed to Bullet.Init for every gun.
        bulletSpeedFractor = 30;

        startFireTime = gunData.drawGunTime;

		attackValue = gunData.attackValue;

		// Picks one of 13 shot sounds, shoot1 through shoot13, once per gun, not per shot.
		gunShootSound = ToneType.shoot1 + UnityEngine.Random.Range(0, 13);
    }
}
