/*
 * Draws bullet wounds on an upper-leg body part and takes each hit off the owning character's
 * blood count. Shooted uses the upper-limb damage factor and converts the hit point into an angle
 * around the part. It chooses one of four slots by angle band and character side, draws the slot
 * with AddWound and appends a Wound record. Start redraws stored records for this bodyType without
 * effects, casting woundLevel back to the slot enum. Wounds sort one above this part's own
 * renderer and play the directional blood particle.
 */
using UnityEngine;
using ZendaRa;

public class ThighComponent : BodyComponent
{
    /// <summary>
    /// Values 0 to 3 are stored as Wound.woundLevel, so their order must match saved records.
    /// </summary>
    private enum ThighWound
    {
        Front1,
        Front2,
        Back1,
        Back2
    }

    private Sprite bloodLimb1;
    private Sprite bloodLimb2;

    /// <summary>
    /// Band edges in degrees; each band excludes its lower edge and includes its upper one.
    /// </summary>
    private float angle0 = 0;
    private float angle1 = 100;
    private float angle2 = 180;
    private float angle3 = 260;
    private float angle4 = 360;

    /// <summary>
    /// Offsets and tilts are for the Enemy facing, and slots 3 and 4 are the back wounds; Man and
    /// Woman share every value but the second position.
    /// </summary>
    private Vector3 position_man_1 = new Vector3(-0.102f, 0.14f, 0);
    private Vector3 rotation_man_1 = new Vector3(0, 0, 12.8f);
    private Vector3 position_man_2 = new Vector3(-0.113f, -0.254f, 0);
    private Vector3 rotation_man_2 = new Vector3(0, 0, 7.735f);
    private Vector3 position_man_3 = new Vector3(0.088f, 0.313f, 0);
    private Vector3 rotation_man_3 = Vector3.zero;
    private Vector3 position_man_4 = new Vector3(0.096f, -0.148f, 0);
    private Vector3 rotation_man_4 = new Vector3(0, 0, 343.86f);

    private Vector3 position_woman_1 = new Vector3(-0.102f, 0.14f, 0);
    private Vector3 rotation_woman_1 = new Vector3(0, 0, 12.8f);
    private Vector3 position_woman_2 = new Vector3(-0.089f, -0.251f, 0);
    private Vector3 rotation_woman_2 = new Vector3(0, 0, 7.735f);
    private Vector3 position_woman_3 = new Vector3(0.088f, 0.313f, 0);
    private Vector3 rotation_woman_3 = Vector3.zero;
    private Vector3 position_woman_4 = new Vector3(0.096f, -0.148f, 0);
    private Vector3 rotation_woman_4 = new Vector3(0, 0, 343.86f);

    private void Start()
    {
        bloodLimb1 = GameData.Instance.dataUnion.bloodLimb1;
        bloodLimb2 = GameData.Instance.dataUnion.bloodLimb2;

        InitWoundList();
        for (int i = 0; i < woundList.Count; i++)
        {
            Wound wd = woundList[i];
            if (wd.bodyType == bodyType)
            {
                // A stored level outside 0 to 3 matches no slot in AddWound and draws a null
                // sprite at the origin.
                AddWound((ThighWound)wd.woundLevel, false);
            }
        }
    }

    public override void Shooted(Projectile projectile)
    {
        Transform brTransform = projectile.transform;
        // For example, AttackValue 20 with an upper-limb factor of 0.8 removes 16 blood.
        float bloodCount = projectile.AttackValue * GameData.Instance.dataUnion.bloodUpLimbFractor;
        playerController.BloodCount -= bloodCount;

        // The local hit point serves as a direction from this part's origin.
        Vector3 direction = transform.InverseTransformPoint(brTransform.GetComponent<Projectile>().GetBulletHitPosition());//获取子弹打击射过来的子弹方向，与射线的方向相反.

        // Degrees from local up, 0 to below 360; an angle of exactly 0 matches no band and leaves
        // Front1.
        float angle = Quaternion.FromToRotation(Vector3.up, direction).eulerAngles.z;

        ThighWound tw = ThighWound.Front1;

        // Enemy maps the front half of the bands to Front and Player to Back, because the two sides
        // face opposite directions.
        if (angle <= angle1 && angle > angle0)
        {
            if (playerController.PlayerType == PlayerType.Enemy)
                tw = ThighWound.Front1;
            else
                tw = ThighWound.Back1;
        }
        else if (angle <= angle2 && angle > angle1)
        {
            if (playerController.PlayerType == PlayerType.Enemy)
                tw = ThighWound.Front2;
            else
                tw = ThighWound.Back2;
        }
        else if (angle <= angle4 && angle > angle3)
        {
            // For example, angle 300 lies in this band: Back1 for an Enemy, Front1 for the Player.
            if (playerController.PlayerType == PlayerType.Enemy)
                tw = ThighWound.Back1;
            else
                tw = ThighWound.Front1;
        }
        else if (angle <= angle3 && angle > angle2)
        {
            if (playerController.PlayerType == PlayerType.Enemy)
                tw = ThighWound.Back2;
            else
                tw = ThighWound.Front2;
        }

        // Drawn first, then recorded with the same slot so a later Start redraws it identically.
        AddWound(tw, true, angle);

        Wound wd = new Wound();
        wd.bodyType = bodyType;
        // Only the part and level are stored, not the offset; weapentype is Bullet on every hit.
        wd.weapentype = WeapenType.Bullet;
        wd.woundLevel = (int)tw;
        woundList.Add(wd);
    }

    /// <summary>
    /// hasEffect is true for live hits and false for replays from Start; angle is read only to aim
    /// the particle.
    /// </summary>
    private void AddWound(ThighWound tw, bool hasEffect, float angle = 0)
    {
        Vector3 position = Vector3.zero;
        Sprite sprite = null;
        Vector3 rotation = Vector3.zero;
        bool isFlipX = false;
        // Back cases invert this flag, which leaves Player back wounds flipped and Enemy back wounds
        // unflipped.
        if (playerController.PlayerType == PlayerType.Enemy)
        {
            isFlipX = true;
        }
        bool isBack = false;
        // Skeletons other than Man and Woman keep a null sprite at the origin.
        if (playerController.SkType == SkeletonType.Man)
        {
            switch (tw)
            {
                case ThighWound.Front1:
                    position = position_man_1;
                    sprite = bloodLimb1;
                    rotation = rotation_man_1;
                    break;
                case ThighWound.Front2:
                    position = position_man_2;
                    sprite = bloodLimb2;
                    rotation = rotation_man_2;
                    break;
                case ThighWound.Back1:
                    position = position_man_3;
                    sprite = bloodLimb1;
                    rotation = rotation_man_3;
                    isFlipX = !isFlipX;
                    // Back wounds mirror the attached knife, as on the other parts.
                    isBack = true;
                    break;
                case ThighWound.Back2:
                    position = position_man_4;
                    sprite = bloodLimb2;
                    rotation = rotation_man_4;
                    isFlipX = !isFlipX;
                    isBack = true;
                    break;
            }
        }
        else if (playerController.SkType == SkeletonType.Woman)
        {
            switch (tw)
            {
                case ThighWound.Front1:
                    position = position_woman_1;
                    sprite = bloodLimb1;
                    rotation = rotation_woman_1;
                    break;
                case ThighWound.Front2:
                    position = position_woman_2;
                    sprite = bloodLimb2;
                    rotation = rotation_woman_2;
                    break;
                case ThighWound.Back1:
                    position = position_woman_3;
                    sprite = bloodLimb1;
                    rotation = rotation_woman_3;
                    isFlipX = !isFlipX;
                    isBack = true;
                    break;
                case ThighWound.Back2:
                    position = position_woman_4;
                    sprite = bloodLimb2;
                    rotation = rotation_woman_4;
                    isFlipX = !isFlipX;
                    isBack = true;
                    break;
            }
        }

        // Player mirrors x and negates z, e.g. 343.86 becomes -343.86, the same as 16.14 degrees.
        if (playerController.PlayerType == PlayerType.Player)
        {
            position = new Vector3(-position.x, position.y, position.z);
            rotation = new Vector3(rotation.x, rotation.y, -rotation.z);
        }

        // A new child object is added on each call, so wounds pile up on the part.
        GameObject go = new GameObject();
        go.transform.SetParent(transform);
        go.transform.localPosition = position;
        go.transform.localScale = Vector3.one;
        go.transform.localRotation = Quaternion.Euler(rotation);
        SpriteRenderer sr = go.AddComponent<SpriteRenderer>();
        sr.sprite = sprite;
        // Sorting is read on each call, one above the thigh renderer's current order.
        sr.sortingOrder = spriteRenderer.sortingOrder + 1;
        sr.flipX = isFlipX;

        if (hasEffect)
        {
            //blood
            Vector3 worldPos = transform.TransformPoint(position);
            // The particle tilt is angle minus 180 about x, e.g. angle 300 gives Euler (120, 90,
            // 0).
            ParticleManager.Instance.PlayEffect(ParticleType.HeadShootBloodDirectional, worldPos, Quaternion.Euler(new Vector3(angle - 180, 90, 0)));
            if (playerController.PlayerType == PlayerType.Player && GameData.Instance.gameMode == GameMode.KnifeGame)
            {
                // The knife is parented to the wound object and uses its sorting order.
                playerController.AddKnife(go.transform, sr.sortingOrder, isBack);
            }
        }

    }
}
