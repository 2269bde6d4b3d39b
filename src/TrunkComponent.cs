/*
 * Draws bullet wounds on the torso and takes each hit off the owning character's blood count.
 * Shooted applies the trunk damage factor and turns the hit point into an angle around the torso.
 * It picks one of six 60-degree sectors, mirrored for the Player side, then AddWound places a
 * sprite for that sector and a Wound record stores it. Start loads six sprites and redraws stored
 * records for this bodyType without particles or knives.
 */
using UnityEngine;
using ZendaRa;

public class TrunkComponent : BodyComponent
{
    /// <summary>
    /// Shooted picks among Blood1 to Blood6 (indexes 6 to 11) for any angle from 0 to below 360,
    /// and only those have cases in AddWound.
    /// </summary>
    private enum TrunkWoundType
    {
        Front1,
        Front2,
        Front3,
        Back1,
        Back2,
        Back3,
        Blood1,
        Blood2,
        Blood3,
        Blood4,
        Blood5,
        Blood6,
    }

    /// <summary>
    /// blood1 to blood3 hold the front set in order and blood4 to blood6 the back set in reverse,
    /// so blood6 is the first back sprite.
    /// </summary>
    private Sprite blood1;
    private Sprite blood2;
    private Sprite blood3;
    private Sprite blood4;
    private Sprite blood5;
    private Sprite blood6;

    /// <summary>
    /// Sector edges, 60 degrees apart; each sector includes its lower edge and excludes its upper
    /// one.
    /// </summary>
    private float angle1 = 0;
    private float angle2 = 60;
    private float angle3 = 120;
    private float angle4 = 180;
    private float angle5 = 240;
    private float angle6 = 300;
    private float angle7 = 360;

    /// <summary>
    /// Offsets for sectors 1 to 6 in the Enemy facing, with negative x for the front three and
    /// positive x for the back three.
    /// </summary>
    private Vector3 position_man_1 = new Vector3(-0.112f, 0.273f, 0);
    private Vector3 position_man_2 = new Vector3(-0.124f, -0.047f, 0);
    private Vector3 position_man_3 = new Vector3(-0.169f, -0.441f, 0);
    private Vector3 position_man_4 = new Vector3(0.164f, -0.549f, 0);
    private Vector3 position_man_5 = new Vector3(0.206f, -0.113f, 0);
    private Vector3 position_man_6 = new Vector3(0.246f, 0.275f, 0);

    /// <summary>
    /// Man tilts are all zero; only the Woman set rotates any sectors.
    /// </summary>
    private Vector3 rotation_man_1 = Vector3.zero;
    private Vector3 rotation_man_2 = Vector3.zero;
    private Vector3 rotation_man_3 = Vector3.zero;
    private Vector3 rotation_man_4 = Vector3.zero;
    private Vector3 rotation_man_5 = Vector3.zero;
    private Vector3 rotation_man_6 = Vector3.zero;

    private Vector3 position_woman_1 = new Vector3(-0.233f, 0.263f, 0);
    private Vector3 position_woman_2 = new Vector3(-0.156f, -0.079f, 0);
    private Vector3 position_woman_3 = new Vector3(-0.1f, -0.45f, 0);
    private Vector3 position_woman_4 = new Vector3(0.051f, -0.435f, 0);
    private Vector3 position_woman_5 = new Vector3(0.071f, -0.127f, 0);
    private Vector3 position_woman_6 = new Vector3(0.19f, 0.275f, 0);

    private Vector3 rotation_woman_1 = new Vector3(0,0,350);
    private Vector3 rotation_woman_2 = Vector3.zero;
    private Vector3 rotation_woman_3 = new Vector3(0, 0, 9.13f);
    private Vector3 rotation_woman_4 = new Vector3(0, 0, 26.28f);
    private Vector3 rotation_woman_5 = new Vector3(0, 0, 352);
    private Vector3 rotation_woman_6 = new Vector3(0, 0, 342);

    /// <summary>
    /// Sprites are copied once here, so changes to the shared data after Start do not reach this
    /// part.
    /// </summary>
    private void Start()
    {
        blood1 = GameData.Instance.dataUnion.bloodTrunkFront1;
        blood2 = GameData.Instance.dataUnion.bloodTrunkFront2;
        blood3 = GameData.Instance.dataUnion.bloodTrunkFront3;
        blood4 = GameData.Instance.dataUnion.bloodTrunkBack3;
        blood5 = GameData.Instance.dataUnion.bloodTrunkBack2;
        blood6 = GameData.Instance.dataUnion.bloodTrunkBack1;

        // Records for other body types in the shared list are skipped.
        InitWoundList();
        for (int i = 0; i < woundList.Count; i++)
        {
            Wound wd = woundList[i];
            if (wd.bodyType == bodyType)
            {
                AddWound((TrunkWoundType)wd.woundLevel, false);
            }
        }
    }

    public override void Shooted(Projectile projectile)
    {
        Transform brTransform = projectile.transform;
        // For example, AttackValue 20 with a trunk factor of 1.5 removes 30 blood.
        float bloodCount = projectile.AttackValue * GameData.Instance.dataUnion.bloodTrunkFractor;
        playerController.BloodCount -= bloodCount;

        // The hit point in torso space is read as a direction from the torso origin.
        Vector3 direction = transform.InverseTransformPoint(brTransform.GetComponent<Projectile>().GetBulletHitPosition());//获取子弹打击射过来的子弹方向，与射线的方向相反.

        // Degrees from local up, from 0 to below 360.
        float angle = Quaternion.FromToRotation(Vector3.up, direction).eulerAngles.z;

        // Logs every hit angle to the console.
        Debug.Log(angle);


        TrunkWoundType twt = TrunkWoundType.Front1;

        // Player uses the mirror sector, 7 minus the Enemy index, e.g. Enemy Blood2 pairs with Player
        // Blood5, because Player is drawn reflected.
        if (angle >= angle1 && angle < angle2)
        {
            if (playerController.PlayerType == PlayerType.Enemy)
                twt = TrunkWoundType.Blood1;
            else
                twt = TrunkWoundType.Blood6;
        }
        else if (angle >= angle2 && angle < angle3)
        {
            // For example, a hit point straight to the local left gives 90 degrees, which falls in
            // this sector.
            if (playerController.PlayerType == PlayerType.Enemy)
                twt = TrunkWoundType.Blood2;
            else
                twt = TrunkWoundType.Blood5;
        }
        else if (angle >= angle3 && angle < angle4)
        {
            // For example, angle 130 falls in this sector: Blood3 for an Enemy, Blood4 for the
            // Player.
            if (playerController.PlayerType == PlayerType.Enemy)
                twt = TrunkWoundType.Blood3;
            else
                twt = TrunkWoundType.Blood4;
        }
        else if (angle >= angle4 && angle < angle5)
        {
            if (playerController.PlayerType == PlayerType.Enemy)
                twt = TrunkWoundType.Blood4;
            else
                twt = TrunkWoundType.Blood3;
        }
        else if (angle >= angle5 && angle < angle6)
        {
            if (playerController.PlayerType == PlayerType.Enemy)
                twt = TrunkWoundType.Blood5;
            else
                twt = TrunkWoundType.Blood2;
        }
        else if (angle >= angle6 && angle < angle7)
        {
            if (playerController.PlayerType == PlayerType.Enemy)
                twt = TrunkWoundType.Blood6;
            else
                twt = TrunkWoundType.Blood1;
        }

        // Drawn before it is recorded, with the same value stored so Start can redraw it.
        AddWound(twt, true, angle);

        Wound wd = new Wound();
        wd.bodyType = bodyType;
        wd.weapentype = WeapenType.Bullet;
        // Stores the enum index, 6 to 11, not the sector number 1 to 6.
        wd.woundLevel = (int)twt;
        woundList.Add(wd);
    }

    /// <summary>
    /// hasEffect marks a live hit that plays blood and may add a knife; replays from Start pass
    /// false and leave angle at 0.
    /// </summary>
    private void AddWound(TrunkWoundType twt, bool hasEffect, float angle = 0)
    {
        Vector3 position = Vector3.zero;
        Sprite sprite = null;
        Vector3 rotation = Vector3.zero;
        bool isFlipX = false;
        // Always 1, so trunk wounds sit one order above the torso sprite.
        int sortingOrderAdd = 1;
        bool isBack = false;
        // Any other skeleton type, or a Front or Back entry, keeps a null sprite at the origin.
        if (playerController.SkType == SkeletonType.Man)
        {
            switch (twt)
            {
                // Man and Woman use the same sprite for each sector; only the offset and tilt
                // differ.
                case TrunkWoundType.Blood1:
                    position = position_man_1;
                    rotation = rotation_man_1;
                    sprite = blood1;
                    break;
                case TrunkWoundType.Blood2:
                    position = position_man_2;
                    rotation = rotation_man_2;
                    sprite = blood2;
                    break;
                case TrunkWoundType.Blood3:
                    position = position_man_3;
                    rotation = rotation_man_3;
                    sprite = blood3;
                    break;
                case TrunkWoundType.Blood4:
                    position = position_man_4;
                    rotation = rotation_man_4;
                    sprite = blood4;
                    // Sectors 4 to 6 are on the back side, so their knives are mirrored.
                    isBack = true;
                    break;
                case TrunkWoundType.Blood5:
                    position = position_man_5;
                    rotation = rotation_man_5;
                    sprite = blood5;
                    isBack = true;
                    break;
                case TrunkWoundType.Blood6:
                    position = position_man_6;
                    rotation = rotation_man_6;
                    sprite = blood6;
                    isBack = true;
                    break;
            }
        }
        else if (playerController.SkType == SkeletonType.Woman)
        {
            switch (twt)
            {
                case TrunkWoundType.Blood1:
                    position = position_woman_1;
                    rotation = rotation_woman_1;
                    sprite = blood1;
                    break;
                case TrunkWoundType.Blood2:
                    position = position_woman_2;
                    rotation = rotation_woman_2;
                    sprite = blood2;
                    break;
                case TrunkWoundType.Blood3:
                    position = position_woman_3;
                    rotation = rotation_woman_3;
                    sprite = blood3;
                    break;
                case TrunkWoundType.Blood4:
                    position = position_woman_4;
                    rotation = rotation_woman_4;
                    sprite = blood4;
                    isBack = true;
                    break;
                case TrunkWoundType.Blood5:
                    position = position_woman_5;
                    rotation = rotation_woman_5;
                    sprite = blood5;
                    isBack = true;
                    break;
                case TrunkWoundType.Blood6:
                    position = position_woman_6;
                    rotation = rotation_woman_6;
                    sprite = blood6;
                    isBack = true;
                    break;
            }
        }

        // Player mirrors x and writes 360 minus z, e.g. 26.28 becomes 333.72, which is the same tilt
        // as the limbs' negation.
        if (playerController.PlayerType == PlayerType.Enemy)
        {
            // Flip depends on the side alone; back sectors change only the knife, not the flip.
            isFlipX = true;
        }
        else
        {
            position = new Vector3(-position.x, position.y, position.z);
            // A zero tilt becomes 360, which is the same rotation as 0.
            rotation = new Vector3(rotation.x, rotation.y, 360 - rotation.z);
        }

        // Each call adds a new child object, so hits pile up as separate sprites.
        GameObject go = new GameObject();
        go.transform.SetParent(transform);
        go.transform.localPosition = position;
        go.transform.localScale = Vector3.one;
        go.transform.localRotation = Quaternion.Euler(rotation);
        SpriteRenderer sr = go.AddComponent<SpriteRenderer>();
        sr.sprite = sprite;
        sr.sortingOrder = spriteRenderer.sortingOrder + sortingOrderAdd;
        sr.flipX = isFlipX;

        if (hasEffect)
        {
            //blood
            Vector3 worldPos = transform.TransformPoint(position);
            // The particle tilt is angle minus 180 about x, e.g. angle 130 gives Euler (-50, 90,
            // 0).
            ParticleManager.Instance.PlayEffect(ParticleType.HeadShootBloodDirectional, worldPos, Quaternion.Euler(new Vector3(angle - 180, 90, 0)));
            if (playerController.PlayerType == PlayerType.Player && GameData.Instance.gameMode == GameMode.KnifeGame)
            {
                // The knife is parented to the wound object and mirrored for sectors 4 to 6.
                playerController.AddKnife(go.transform, sr.sortingOrder, isBack);
            }
        }
    }
}
