/*
 * Marks bullet hits on an upper-arm limb. Each hit costs blood, is sorted into one of four wound
 * spots by the angle of the hit point around the limb, and leaves a blood sprite child. Each hit
 * is also appended to woundList, and Start redraws every entry for this bodyType without particle
 * effects.
 */
using UnityEngine;
using DG.Tweening;
using ZendaRa;

public class BigarmComponent : BodyComponent
{
    Sprite bloodLimb1;
    Sprite bloodLimb2;

    /// <summary>
    /// The values 0 to 3 are stored as woundLevel and cast back in Start.
    /// </summary>
    enum BigArmWound
    {
        Front1, Front2, Back1, Back2
    }

    /// <summary>
    /// Each zone is an angle range (down, up] in degrees, and wound1_down defaults to 0: zone 1 is
    /// (0,100], zone 2 (100,180], zone 4 (180,260] and zone 3 (260,360].
    /// </summary>
    float wound1_down;
    float wound1_up = 100f;
    Vector3 wound1_position = new Vector3(-0.009f, 0.097f, 0f);
    Vector3 wound1_rotation = new Vector3(0f, 0f, 0f);

    float wound2_up = 180f;
    float wound2_down = 100f;
    Vector3 wound2_position = new Vector3(-0.058f, -0.02f, 0f);
    Vector3 wound2_rotation = new Vector3(0f, 0f, 10.3f);

    float wound3_up = 360f;
    float wound3_down = 260f;
    Vector3 wound3_position = new Vector3(0.005f, 0.082f, 0f);
    Vector3 wound3_rotation = new Vector3(0f, 0f, 354.24f);

    float wound4_up = 260f;
    float wound4_down = 180f;
    Vector3 wound4_position = new Vector3(0.058f, -0.07f, 0f);
    Vector3 wound4_rotation = new Vector3(0f, 0f, 353.4f);

    void Start()
    {
        bloodLimb1 = GameData.Instance.dataUnion.bloodLimb1;
        bloodLimb2 = GameData.Instance.dataUnion.bloodLimb2;

        InitWoundList();

        for (int i = 0; i < woundList.Count; i++)
        {
            Wound w = woundList[i];

            // Only wounds recorded for this body part are redrawn, without effects, so replaying
            // them plays no particles or knife logic.
            if (w.bodyType == bodyType)
            {
                AddWound((BigArmWound)w.woundLevel, false);
            }
        }
    }

    public override void Shooted(Projectile projectile)
    {
        // Damage is the bullet's attack scaled by the upper-limb factor, taken straight off
        // BloodCount.
        float bloodReduceValue = projectile.AttackValue * GameData.Instance.dataUnion.bloodUpLimbFractor;

        playerController.BloodCount -= bloodReduceValue;

        Vector3 worldPosition = projectile.GetBulletHitPosition();

        Vector3 v = transform.InverseTransformPoint(worldPosition);

        // Angle from the limb's local up to the hit point, counterclockwise in 0..360. Example: a
        // hit straight to the local left gives 90, which is zone 1, so Front1 for an Enemy and
        // Back1 for a Player.
        float angle = Quaternion.FromToRotation(Vector3.up, v).eulerAngles.z;

        // Default when no zone matches, such as an angle of exactly 0.
        BigArmWound tempWound = BigArmWound.Front1;

        if (angle <= wound1_up && angle > wound1_down)
        {
            if (playerController.PlayerType == PlayerType.Enemy)
            {
                tempWound = BigArmWound.Front1;
            }
            else
            {
                tempWound = BigArmWound.Back1;
            }
        }
        else if (angle <= wound2_up && angle > wound2_down)
        {
            if (playerController.PlayerType == PlayerType.Enemy)
            {
                tempWound = BigArmWound.Front2;
            }
            else
            {
                tempWound = BigArmWound.Back2;
            }
        }
        else if (angle <= wound3_up && angle > wound3_down)
        {
            if (playerController.PlayerType == PlayerType.Enemy)
            {
                tempWound = BigArmWound.Back1;
            }
            else
            {
                tempWound = BigArmWound.Front1;
            }
        }
        else if (angle <= wound4_up && angle > wound4_down)
        {
            if (playerController.PlayerType == PlayerType.Enemy)
            {
                tempWound = BigArmWound.Back2;
            }
            else
            {
                tempWound = BigArmWound.Front2;
            }
        }

        // The new wound is drawn with effects, then recorded so Start can redraw it.
        AddWound(tempWound, true, angle);

        Wound wound = new Wound()
        {
            bodyType = bodyType,
            weapentype = WeapenType.Bullet,
            woundLevel = (int)tempWound
        };
        woundList.Add(wound);
    }

    private void AddWound(BigArmWound tw, bool hasEffect, float angle = 0f)
    {
        Vector3 woundPosition = Vector3.zero;

        Sprite woundSprite = null;

        Vector3 woundRotation = Vector3.zero;

        bool tempFlipX = false;

        // Enemy sprites start flipped, and back wounds flip once more below.
        if (playerController.PlayerType == PlayerType.Enemy)
        {
            tempFlipX = true;
        }

        bool isBack = false;

        switch (tw)
        {
            case BigArmWound.Front1:
                {
                    woundPosition = wound1_position;
                    woundSprite = bloodLimb1;
                    woundRotation = wound1_rotation;
                }
                break;
            case BigArmWound.Front2:
                {
                    woundPosition = wound2_position;
                    woundSprite = bloodLimb2;
                    woundRotation = wound2_rotation;
                }
                break;
            case BigArmWound.Back1:
                {
                    woundPosition = wound3_position;
                    woundSprite = bloodLimb1;
                    woundRotation = wound3_rotation;
                    tempFlipX = !tempFlipX;

                    isBack = true;
                }
                break;
            case BigArmWound.Back2:
                {
                    woundPosition = wound4_position;
                    woundSprite = bloodLimb2;
                    woundRotation = wound4_rotation;
                    tempFlipX = !tempFlipX;

                    isBack = true;
                }
                break;
        }

        // Player limbs are mirrored, so the x offset and the z rotation change sign. Example:
        // Front2 becomes position (0.058, -0.02) with rotation -10.3.
        if (playerController.PlayerType == PlayerType.Player)
        {
            woundPosition = new Vector3(-woundPosition.x, woundPosition.y, woundPosition.z);

            woundRotation = new Vector3(woundRotation.x, woundRotation.y, -woundRotation.z);
        }

        // Each wound adds a new child object, so repeated hits stack sprites on the limb.
        GameObject bloodsprite = new GameObject();
        bloodsprite.transform.SetParent(transform);
        bloodsprite.transform.localPosition = woundPosition;
        bloodsprite.transform.localScale = Vector3.one;
        bloodsprite.transform.localRotation = Quaternion.Euler(woundRotation);

        SpriteRenderer spriteRenderer = bloodsprite.AddComponent<SpriteRenderer>();

        spriteRenderer.sprite = woundSprite;

        // Draws one sorting step above the limb sprite.
        spriteRenderer.sortingOrder = this.spriteRenderer.sortingOrder + 1;

        spriteRenderer.flipX = tempFlipX;

        if (hasEffect)
        {
            Vector3 bloodPosition = transform.TransformPoint(woundPosition);

            // Blood spray is oriented by the hit angle minus 180.
            ParticleManager.Instance.PlayEffect(ParticleType.HeadShootBloodDirectional, bloodPosition, Quaternion.Euler(new Vector3(angle - 180, 90, 0)));

            if (playerController.PlayerType == PlayerType.Player)
            {
                //添加刀孔
                if (GameData.Instance.gameMode == GameMode.KnifeGame)
                {
                    playerController.AddKnife(bloodsprite.transform, spriteRenderer.sortingOrder, isBack);
                }
            }
        }
    }
}
