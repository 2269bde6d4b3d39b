/*
 * Pooled projectile that carries its damage value, base velocity and weapon type for body parts to
 * read, and hands itself back to the resource pool on Remove.
 */
using UnityEngine;
using ZendaRa;

public class Projectile : PoolObject
{
    public int AttackValue { get; set; }
    [HideInInspector]
    public Vector3 velocityBase;
    public WeapenType weapenType;
    private Rigidbody2D rigidBody;
    public Rigidbody2D RigidBody
    {
        get { return rigidBody; }
    }

    public override void Init()
    {
        rigidBody = gameObject.GetComponentInChildren<Rigidbody2D>();
    }
    public virtual void Remove()
    {
        ResourceManager.Instance.ReturnObjectToPool(gameObject);              
    }

    public virtual void Shooted()
    {
       
    }

    public virtual Vector3 GetBulletHitPosition()
    {
        // The hit point sits a tenth of velocityBase ahead of the current position.
        return  transform.position + velocityBase*0.1f;
    }
}
