/*
 * Draws bullet wounds on a lower-leg body part and takes each hit off the owning character's blood
 * count. Shooted scales the projectile's damage and turns its hit point into an angle around the
 * part. It picks one of four wound slots from that angle and the character's side, draws the slot
 * with AddWound and effects, then appends a Wound record. Start redraws records already in
 * woundList for the same bodyType through AddWound without effects, so slot indexes must stay
 * stable between the enum and the stored woundLevel.
 */
using UnityEngine;
using ZendaRa;

public class ShankComponent : BodyComponent
{
    /// <summary>
    /// Indexes 0 to 3 are written to Wound.woundLevel and cast back in Start, so reordering them
    /// changes how saved wounds redraw.
    /// </summary>
    private enum ShankWound
    {
        Front1,
        Front2,
        Back1,
        Back2
    }
    /// <summary>
    /// Must be assigned before Start, which reads its sprite.
    /// </summary>
    public SpriteRenderer bootUpSpriteRender;

    private int woundSortingOrder;
    private Sprite bloodLimb1;
    private Sprite bloodLimb2;

    /// <summary>
    /// Band edges in degrees for the hit angle; each band excludes its lower edge and includes its
    /// upper edge.
    /// </summary>
    private float angle0 = 0;
    private float angle1 = 100;
    private float angle2 = 180;
    private float angle3 = 260;
    private float angle4 = 360;

    /// <summary>
    /// Offsets and tilts are authored for the Enemy facing, and AddWound mirrors them for the
    /// Player; slots 1 and 2 are front wounds, 3 and 4 back.
    /// </summary>
    private Vector3 position_man_1 = new Vector3(-0.015f, 0.277f, 0);
    private Vector3 rotation_man_1 = Vector3.zero;
    private Vector3 position_man_2 = new Vector3(-0.101f, -0.248f, 0);
    private Vector3 rotation_man_2 = Vector3.zero;
    private Vector3 position_man_3 = new Vector3(0.088f, 0.313f, 0);
    private Vector3 rotation_man_3 = Vector3.zero;
    private Vector3 position_man_4 = new Vector3(0.125f, -0.193f, 0);
    private Vector3 rotation_man_4 = Vector3.zero;

    private Vector3 position_woman_1 = new Vector3(0.022f, 0.294f, 0);
    private Vector3 rotation_woman_1 = new Vector3(0, 0, 11.26f);
    private Vector3 position_woman_2 = new Vector3(-0.038f, -0.3f, 0);
    private Vector3 rotation_woman_2 = Vector3.zero;
    private Vector3 position_woman_3 = new Vector3(0, 0.293f, 0);
    private Vector3 rotation_woman_3 = Vector3.zero;
    private Vector3 position_woman_4 = new Vector3(0.028f, -0.313f, 0);
    private Vector3 rotation_woman_4 = new Vector3(0, 0, 344.6f);

    private void Start()
    {
        bloodLimb1 = GameData.Instance.dataUnion.bloodLimb1;
        bloodLimb2 = GameData.Instance.dataUnion.bloodLimb2;

        // Wounds sort one above the boot sprite when it has one, else one above the leg's own
        // renderer, e.g. a boot at order 5 gives 6.
        if (bootUpSpriteRender.sprite != null)
        {
            woundSortingOrder = bootUpSpriteRender.sortingOrder + 1;
        }
        else
        {
            woundSortingOrder = spriteRenderer.sortingOrder + 1;
        }

        InitWoundList();
        for (int i = 0; i < woundList.Count; i++)
        {
            Wound wd = woundList[i];
            if (wd.bodyType == bodyType)
            {
                AddWound((ShankWound)wd.woundLevel, false);
            }
        }
    }

    public override void Shooted(Projectile projectile)
    {
        Transform brTransform = projectile.transform;
        // Damage is scaled by the lower-limb factor, e.g. AttackValue 20 with a factor of 0.5
        // removes 10 blood.
        float bloodCount = projectile.AttackValue * GameData.Instance.dataUnion.bloodDownLimbFractor;
        playerController.BloodCount -= bloodCount;

        // The hit point in this part's local space is read as a direction from the part's origin.
        Vector3 direction = transform.InverseTransformPoint(brTransform.GetComponent<Projectile>().GetBulletHitPosition());//获取子弹打击射过来的子弹方向，与射线的方向相反.

        // The z angle of the rotation from local up to that direction, in degrees from 0 to below
        // 360.
        float angle = Quaternion.FromToRotation(Vector3.up, direction).eulerAngles.z;

        // An angle of exactly 0 matches no band and keeps this default.
        ShankWound tw = ShankWound.Front1;

        // Enemy and Player swap front and back, because the sprites face opposite ways and the same
        // local angle lands on the opposite side of the leg.
        if (angle <= angle1 && angle > angle0)
        {
            if(playerController.PlayerType == PlayerType.Enemy)
                tw = ShankWound.Front1;
            else
                tw = ShankWound.Back1;
        }
        else if (angle <= angle2 && angle > angle1)
        {
            // For example, angle 120 falls in this band: Front2 for an Enemy, Back2 for the
            // Player.
            if (playerController.PlayerType == PlayerType.Enemy)
                tw = ShankWound.Front2;
            else
                tw = ShankWound.Back2;
        }
        else if (angle <= angle4 && angle > angle3)
        {
            if (playerController.PlayerType == PlayerType.Enemy)
                tw = ShankWound.Back1;
            else
                tw = ShankWound.Front1;
        }
        else if (angle <= angle3 && angle > angle2)
        {
            if (playerController.PlayerType == PlayerType.Enemy)
                tw = ShankWound.Back2;
            else
                tw = ShankWound.Front2;
        }

        // The wound is drawn first and then recorded with the same slot, so a later Start redraws
        // it identically.
        AddWound(tw, true, angle);

        Wound wd = new Wound();
        wd.bodyType = bodyType;
        wd.weapentype = WeapenType.Bullet;
        wd.woundLevel = (int)tw;
        woundList.Add(wd);
    }

    /// <summary>
    /// hasEffect marks a live hit, which plays blood and may add a knife, as opposed to a replay
    /// from Start; angle only matters when hasEffect is true.
    /// </summary>
    private void AddWound(ShankWound tw, bool hasEffect, float angle = 0)
    {
        Vector3 position = Vector3.zero;
        Sprite sprite = null;
        Vector3 rotation = Vector3.zero;
        bool isFlipX = false;
        // Enemy sprites start flipped, and back wounds flip again below, so Player back wounds end
        // up flipped and Enemy back wounds do not.
        if (playerController.PlayerType == PlayerType.Enemy)
        {
            isFlipX = true;
        }
        bool isBack = false;
        // A skeleton that is neither Man nor Woman leaves the sprite null and the mark at the
        // origin.
        if (playerController.SkType == SkeletonType.Man)
        {
            switch (tw)
            {
                case ShankWound.Front1:
                    position = position_man_1;
                    sprite = bloodLimb1;
                    rotation = rotation_man_1;
                    break;
                case ShankWound.Front2:
                    position = position_man_2;
                    sprite = bloodLimb2;
                    rotation = rotation_man_2;
                    break;
                case ShankWound.Back1:
                    position = position_man_3;
                    sprite = bloodLimb1;
                    rotation = rotation_man_3;
                    isFlipX = !isFlipX;
                    // Back wounds ask AddKnife for a knife mirrored to the far side of the body.
                    isBack = true;
                    break;
                case ShankWound.Back2:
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
                case ShankWound.Front1:
                    position = position_woman_1;
                    sprite = bloodLimb1;
                    rotation = rotation_woman_1;
                    break;
                case ShankWound.Front2:
                    position = position_woman_2;
                    sprite = bloodLimb2;
                    rotation = rotation_woman_2;
                    break;
                case ShankWound.Back1:
                    position = position_woman_3;
                    sprite = bloodLimb1;
                    rotation = rotation_woman_3;
                    isFlipX = !isFlipX;
                    isBack = true;
                    break;
                case ShankWound.Back2:
                    position = position_woman_4;
                    sprite = bloodLimb2;
                    rotation = rotation_woman_4;
                    isFlipX = !isFlipX;
                    isBack = true;
                    break;
            }
        }

        // Player is mirrored across the local Y axis. Negating z keeps the tilt matching the
        // mirrored spot, e.g. 344.6 becomes -344.6, the same as 15.4.
        if (playerController.PlayerType == PlayerType.Player)
        {
            position = new Vector3(-position.x, position.y, position.z);
            rotation = new Vector3(rotation.x, rotation.y, - rotation.z);
        }

        // Each call adds a new child object, so repeated hits stack separate sprites on the leg.
        GameObject go = new GameObject();
        go.transform.SetParent(transform);
        go.transform.localPosition = position;
        go.transform.localScale = Vector3.one;
        go.transform.localRotation = Quaternion.Euler(rotation);
        SpriteRenderer sr = go.AddComponent<SpriteRenderer>();
        sr.sprite = sprite;
        // Uses the order fixed in Start, so wounds sit above a boot sprite only if one was present
        // then.
        sr.sortingOrder = woundSortingOrder;
        sr.flipX = isFlipX;

        if (hasEffect)
        {
            //blood
            Vector3 worldPos = transform.TransformPoint(position);
            // Blood spawns at the wound's world position, tilted by angle minus 180 about x, e.g.
            // angle 120 gives Euler (-60, 90, 0).
            ParticleManager.Instance.PlayEffect(ParticleType.BodyShootBlood, worldPos, Quaternion.Euler(new Vector3(angle - 180, 90, 0)));
            // Knives stick only on the Player character, and only in knife mode.
            if (playerController.PlayerType == PlayerType.Player && GameData.Instance.gameMode == GameMode.KnifeGame)
            {
                // The knife is parented to the new wound object and drawn at its sorting order.
                playerController.AddKnife(go.transform, sr.sortingOrder, isBack);
            }

        }
    }

}
