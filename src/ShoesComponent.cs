/*
 * Marks a shoe with a single blood sprite when hit and takes the hit off the owning character's
 * blood count. Shooted applies the lower-limb damage factor and computes the hit angle only to aim
 * the blood particles. It then calls AddWound and stores a level-0 Wound. Start redraws one mark
 * for each stored record with this bodyType.
 */
using UnityEngine;
using ZendaRa;

public class ShoesComponent : BodyComponent
{
    /// <summary>
    /// The same sprite serves every hit, so the shoe has one wound slot.
    /// </summary>
    private Sprite bloodShoes;

    /// <summary>
    /// Offsets are authored for the Enemy facing and mirrored for the Player.
    /// </summary>
    private Vector3 position_man = new Vector3(-0.045f, -0.07f, 0);
    private Vector3 rotation_man = new Vector3(0, 0, 12.8f);
    private Vector3 position_woman = new Vector3(0.011f, -0.043f, 0);
    private Vector3 rotation_woman = Vector3.zero;

    private void Start()
    {
        bloodShoes = GameData.Instance.dataUnion.bloodShoes;

        InitWoundList();
        for (int i = 0; i < woundList.Count; i++)
        {
            Wound wd = woundList[i];
            if (wd.bodyType == bodyType)
            {
                // Replayed marks skip the particle and knife steps.
                AddWound(false);
            }
        }
    }

    public override void Shooted(Projectile projectile)
    {
        Transform brTransform = projectile.transform;
        float bloodCount = projectile.AttackValue * GameData.Instance.dataUnion.bloodDownLimbFractor;
        playerController.BloodCount -= bloodCount;

        Vector3 direction = transform.InverseTransformPoint(brTransform.GetComponent<Projectile>().GetBulletHitPosition());//获取子弹打击射过来的子弹方向，与射线的方向相反.

        // Used only for the particle direction; where the mark sits does not depend on where the
        // shoe was hit.
        float angle = Quaternion.FromToRotation(Vector3.up, direction).eulerAngles.z;

        AddWound(true, angle);

        Wound wd = new Wound();
        wd.bodyType = bodyType;
        wd.weapentype = WeapenType.Bullet;
        // Level 0 is the only value, since the shoe has no slot to choose.
        wd.woundLevel = 0;
        woundList.Add(wd);
    }

    private void AddWound(bool hasEffect, float angle = 0)
    {
        Vector3 position = Vector3.zero;
        Sprite sprite = bloodShoes;
        Vector3 rotation = Vector3.zero;
        bool isFlipX = false;

        // A skeleton type that is neither Man nor Woman keeps the zero position and rotation, which
        // puts the mark at the part's origin.
        if (playerController.SkType == SkeletonType.Man)
        {
            position = position_man;
            rotation = rotation_man;
        }
        else if (playerController.SkType == SkeletonType.Woman)
        {
            position = position_woman;
            rotation = rotation_woman;
        }

        // No back case inverts this, so Enemy marks are flipped and Player marks are not.
        if (playerController.PlayerType == PlayerType.Enemy)
        {
            isFlipX = true;
        }

        // Player is mirrored across local Y in the same way as the other limbs, so the offsets are
        // authored for the Enemy facing.
        if (playerController.PlayerType == PlayerType.Player)
        {
            position = new Vector3(-position.x, position.y, position.z);
            rotation = new Vector3(rotation.x, rotation.y,  -rotation.z);
        }

        // Each hit adds another child sprite at the same spot, so repeated hits stack exactly on
        // top of each other.
        GameObject go = new GameObject();
        go.transform.SetParent(transform);
        go.transform.localPosition = position;
        go.transform.localScale = Vector3.one;
        go.transform.localRotation = Quaternion.Euler(rotation);
        SpriteRenderer sr = go.AddComponent<SpriteRenderer>();
        sr.sprite = sprite;
        sr.sortingOrder = spriteRenderer.sortingOrder + 1;
        sr.flipX = isFlipX;

        if (hasEffect)
        {
            //blood
            Vector3 worldPos = transform.TransformPoint(position);
            ParticleManager.Instance.PlayEffect(ParticleType.BodyShootBlood, worldPos, Quaternion.Euler(new Vector3(angle - 180, 90, 0)));
            if (playerController.PlayerType == PlayerType.Player && GameData.Instance.gameMode == GameMode.KnifeGame)
            {
                // Shoe knives are attached as front knives, never mirrored.
                playerController.AddKnife(go.transform, sr.sortingOrder, false);
            }
        }
    }
}
