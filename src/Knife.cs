/*
 * A thrown knife projectile. Reset arms it, and its first contact with a player body calls
 * PlayerController.Hit and disarms it, so one throw damages once. On the ground it becomes static,
 * swaps to the half sprite and snaps to a fixed height. A player bullet hitting it triggers
 * Shooted, which stops it, raises bulletHitEvent, credits the HitKnife experience and gold, and
 * plays effects and a sound.
 */
using System.Collections.Generic;
using UnityEngine;

public class Knife : Projectile
{
    public System.Action bulletHitEvent;
    private BoxCollider2D collider2d;
    /// <summary>
    /// False until Reset is called, so the knife cannot hit a body before then.
    /// </summary>
    private bool active;

    public override void Init()
    {
        base.Init();

        collider2d = GetComponentInChildren<BoxCollider2D>();
       
    }

    public override void Shooted()
    {
        ZendaRa.ParticleManager.Instance.PlayEffect(ZendaRa.ParticleType.KnifeShoot, transform.position, Quaternion.identity, null, true, 1);//击中添加粒子特效

        RigidBody.velocity = Vector2.zero;  //刀的速度归0

        if (bulletHitEvent != null)
        {
            bulletHitEvent();
        }

        ValueExpData ved = GameData.Instance.valueExpDataDictionary[ValueExpType.HitKnife];      //获取击中刀的奖励数据

        int exp = ved.expValue; //经验值
        int gold = ved.goldValue;

        GameData.Instance.dataUnion.ExpCache += exp;    //击中者得到的经验值
       GameData.Instance.dataUnion.CoinCache += gold;  //击中者得到的金币附值

        ZendaRa.ParticleManager.Instance.PlayCoinBurst(gold, transform.position);    //金币粒子特效

        // id is 0..2, so the three ToneType values from knifehit1 on must be knife hit sounds.
        int id = Random.Range(0, 3);

        ZendaRa.AudioManager.Instance.PlayTone(ZendaRa.ToneType.knifehit1 + id);
    }



    private void OnCollisionEnter2D(Collision2D collider)//碰撞检测事件
    {
        int layer = collider.gameObject.layer;  //碰撞图层

        if (layer == LayerMask.NameToLayer("body_player") && active)    //与角色碰撞时  判断
        {
            var playerController = collider.transform.root.GetComponent<PlayerController>();    //获取角色控制脚本
            if (playerController != null)
            {
                playerController.Hit(collider.transform, this, RigidBody.velocity);     //调用角色Hit方法
            }

            active = false;
        }
        else if (layer == LayerMask.NameToLayer("ground"))    //如果与地面碰撞则刀的图片改变    
        {
            GetComponent<SpriteRenderer>().sprite = GameData.Instance.dataUnion.knifeHalfSprite;
            RigidBody.bodyType = RigidbodyType2D.Static;
            transform.localRotation = Quaternion.identity;      //归零
            // Rotation is cleared and the knife is pinned at a fixed local height of -2.64.
            transform.localPosition = new Vector3(transform.localPosition.x, -2.64f, 0f); 
        }
        else if (layer == LayerMask.NameToLayer("bullet_player"))       //被玩家的子弹击中
        {
            Shooted();
            // The colliding object must carry a Bullet, and its Remove ends that bullet.
            collider.gameObject.GetComponent<Bullet>().Remove();
        }
    }

    public void Reset()
    {
        RigidBody.bodyType = RigidbodyType2D.Static;
        active = true;
    }
}
