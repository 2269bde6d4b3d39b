/*
 * Moves a fired bullet from spawn to removal. Init sets its velocity from the speed multiplier,
 * starts the whiz-sound and timed-removal timers, ejects a shell and enables the collider. A
 * ground trigger or contact with another bullet ends it early, while a hit on a player or enemy
 * body passes the stored velocity to PlayerController.Hit. Timed, ground and bullet removals all
 * go through the overridden Remove, which cancels the pending timer, disables the collider at once
 * and calls Projectile's Remove one frame later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ZendaRa;

/// <summary>
/// 子弹类代码   子弹代码和旋转相关
/// </summary>
public class Bullet : Projectile
{
    /// <summary>
    /// Used as a plain multiplier of velocityBase: a speed of 3 turns a base of (2,0,0) into
    /// (6,0,0).
    /// </summary>
    private int speedFractor;   //子弹速度所占的百分比
    /// <summary>
    /// Kept so that a body hit reports the launch velocity set in Init rather than the rigidbody's
    /// current velocity.
    /// </summary>
    private Vector3 bulletVelocity;    //实时速度
    private BoxCollider2D collider2d;      //子弹碰撞体

    /// <summary>
    /// 初始化方法   子弹部分 速度 子弹声音 移除子弹方法
    /// </summary>
    /// <param name="speed">子弹速度倍数</param>
    public void Init(int speed)
    {
        base.Init();    //调用父类Projectile方法

        speedFractor = speed;
        bulletVelocity = velocityBase * speedFractor;     //子弹的实时速度bulletVelocity
        RigidBody.velocity = bulletVelocity;    //子弹速度
        Invoke("BulletFlyAway", Utility.BulletWhizTime);        //调用子弹在你周围发出声音的方法
        // Timed removal. Remove cancels this invoke, so an early hit does not run it a second
        // time.
        Invoke("Remove", Utility.BulletRemoveTime);         //移除子弹的方法

        GenerateBulletShell();  //生成弹壳

        collider2d = GetComponentInChildren<BoxCollider2D>();   //子弹碰撞体
        // Needed because Remove disables the collider. Without this, a bullet that went through
        // Remove and is initialised again would not collide.
        collider2d.enabled = true;
    }


    private void OnTriggerEnter2D(Collider2D collider)//子弹和地面碰撞效果
    {
        int layer = collider.gameObject.layer;   
        if (layer == LayerMask.NameToLayer("ground"))   //子弹与地面碰撞体相遇
        {
            // The impact effect and Remove follow after a random delay of 0 to 0.05 s.
            Invoke("BulletHitGround", Random.Range(0f, 0.05f));

            // With int bounds, Random.Range excludes the maximum, so this picks 0, 1 or 2, one for
            // each ricochet sound.
            switch (Random.Range(0, 3))
            {
                case 0:
                    AudioManager.Instance.PlayTone(ToneType.ricochet1);
                    break;
                case 1:
                    AudioManager.Instance.PlayTone(ToneType.ricochet2);
                    break;
                case 2:
                    AudioManager.Instance.PlayTone(ToneType.ricochet3);
                    break;
            }

        }
    }
    private void OnCollisionEnter2D(Collision2D collider)//子弹碰撞事件(子弹打身体上发生的和其他碰撞效果)
    {
        int layer = collider.gameObject.layer;
        int playerLayer = LayerMask.NameToLayer("body_player");  //玩家身体碰撞图层
        int enemyLayer = LayerMask.NameToLayer("body_enemy");    //敌人身体碰撞图层
        //判断条件           子弹与人物相互碰撞时会调用Hit()方法减少血量
        if (layer == playerLayer || layer == enemyLayer)    //当子弹与人物身体碰撞，如果图层为玩家或者为敌人
        {
            // The hit collider belongs to a body part, and the controller is looked up on the root
            // of that part's hierarchy. If no controller is found, the hit is skipped.
            var playerController = collider.transform.root.GetComponent<PlayerController>();
            if (playerController != null)
            {
                playerController.Hit(collider.transform, this, bulletVelocity);
            }
        }
        else if (layer == LayerMask.NameToLayer("bullet_player") || layer == LayerMask.NameToLayer("bullet_enemy"))//与其他子弹碰撞则移除
        {
            Remove();
        }
    }



    private void BulletHitGround() //子弹打中地面播放特效   把子弹移除
    {
        // The effect appears at the bullet with a random vertical offset of up to 0.3 in either
        // direction.
        ParticleManager.Instance.PlayEffect(ParticleType.Bullet_SoftGround, transform.position + new Vector3(0, Random.Range(-0.3f, 0.3f), 0), Quaternion.Euler(new Vector3(-90, 90, 0)));

        Remove();
    }

    private void GenerateBulletShell()  //生成弹壳
    {
        GameObject bulletShell = ResourceManager.Instance.GetObjectFromPool("prefab/gun/bullet_shell",
                                            true, 5, typeof(BulletShell), false); 
        // Placed one velocityBase behind the bullet, against its direction of travel.
        bulletShell.transform.localPosition = transform.localPosition - velocityBase;
        bulletShell.transform.localScale = Vector3.one;
        // Kicked backwards, against the flight direction, by a random 0.5 to 2 times velocityBase.
        bulletShell.GetComponent<Rigidbody2D>().AddForceAtPosition(-velocityBase * Random.Range(0.5f, 2f), new Vector2(0, 0));

    }

    private void BulletFlyAway()  //飞过身边的声音    随机播放一个声音
    {
        // id is 0..9, so the ten ToneType values from whiz1 on must be whiz sounds.
        int id = Random.Range(0, 10);
        AudioManager.Instance.PlayTone(ToneType.whiz1 + id);
    }

    public override void Remove()   //子弹类重写Projectile的Remove方法
    {
        // Stops the timed removal started in Init, so Remove does not run again for the same
        // bullet.
        CancelInvoke("Remove");

        // Disabled at once so that no further hits register during the one-frame delay below.
        collider2d.enabled = false; 

        // StartCoroutine cannot run on an inactive GameObject, so an inactive bullet only gets its
        // collider disabled.
        if (gameObject.activeSelf)
        {
            StartCoroutine(DelayRemove());
        }
    }

    private IEnumerator DelayRemove()
    {
        // Waits one frame and then hands over to Projectile's removal.
        yield return 0;
        base.Remove();
    }

}
