/*
 * Runs a flapping bird that can be shot: Fly starts its animator, physics and repeated upward
 * impulses, and a player bullet stops the flapping, plays a death clip and grants experience and
 * gold once.
 */
using UnityEngine;
using ZendaRa;

public class Bird : MonoBehaviour
{

    public Rigidbody2D rgd2d;

    bool isDead;

    /// <summary>
    /// 小鸟被射击后触发
    /// </summary>
    public System.Action birdShootEvent;

    public void Fly()
    {
        float randomTime = UnityEngine.Random.Range(0, 0.5f);

        // Both start after the same random 0 to 0.5 s delay, and the impulses then repeat every
        // 0.5 s.
        Invoke("AnimatorEnable", randomTime);

        InvokeRepeating("BirdFly", randomTime, 0.5f);
    }

    void AnimatorEnable()
    {
        GetComponent<Animator>().enabled = true;
        rgd2d.bodyType = RigidbodyType2D.Dynamic;
    }

    void BirdFly()
    {
        rgd2d.AddForce(new Vector2(-0.6f, 7.04f), ForceMode2D.Impulse);

        int random = UnityEngine.Random.Range(0, 4);
        // Range(0, 4) gives 0 to 3, so one of four consecutive tones is picked.
        ToneType tt = (ToneType)(random + 115);

        AudioManager.Instance.PlayTone(tt);

        AudioManager.Instance.PlayTone(ToneType.birdsing);
    }

    void OnCollisionEnter2D(Collision2D collider)
    {
        int layer = collider.gameObject.layer;

        if (layer == LayerMask.NameToLayer("bullet_player"))
        {
            if (!isDead)
            {
                Shooted();
            }

            // The bullet is destroyed on every hit, even after the bird is dead.
            Destroy(collider.gameObject);
        }
        else if (layer == LayerMask.NameToLayer("ground"))
        {
            int random = UnityEngine.Random.Range(0, 2);
            ToneType tt = (ToneType)(random + 119);

            AudioManager.Instance.PlayTone(tt);
        }
    }

    void Shooted()
    {
        GetComponent<Animator>().Play("bird_died");
        rgd2d.freezeRotation = false;

        CancelInvoke("BirdFly");
        isDead = true;


        // Rewards come from the HitBird entry; the isDead check in the collision handler limits
        // this to one payout.
        ValueExpData data = GameData.Instance.valueExpDataDictionary[ValueExpType.HitBird];

        int expValue = data.expValue;
        int goldValue = data.goldValue;

        //添加经验
        GameData.Instance.dataUnion.ExpCache += expValue;

        //添加金币
        GameData.Instance.dataUnion.CoinCache += goldValue;

        //在传值卡片上显示数值
        ParticleManager.Instance.PlayCoinBurst(goldValue, transform.position);

        if(birdShootEvent != null)
        {
            birdShootEvent();
        }
    }
}
