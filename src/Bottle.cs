/*
 * Awards experience and coins when a player bullet hits this bottle and raises bulletShootEvent.
 * It then hides the bottle and plays a break effect and sound, while hitting the ground only
 * breaks it.
 */
using System;
using UnityEngine;
using ZendaRa;

public class Bottle:MonoBehaviour
{
	private Rigidbody2D rigidbody;
	public Action bulletShootEvent;

	public Rigidbody2D Rigidbody
	{
		get
		{ return rigidbody;}
	}

	void Start()
	{
		rigidbody = GetComponent<Rigidbody2D> ();
	}

	void Shooted()
	{
		// The dictionary indexer throws if no HitBottle entry exists.
		ValueExpData vData = GameData.Instance.valueExpDataDictionary[ValueExpType.HitBottle];
		int expValue = vData.expValue;
		int goldValue = vData.goldValue;
		GameData.Instance.dataUnion.ExpCache += expValue;
		GameData.Instance.dataUnion.CoinCache += goldValue;
		ParticleManager.Instance.PlayCoinBurst (goldValue,transform.position);

		if (bulletShootEvent != null) {
			bulletShootEvent ();
		}
	}

	void BreakUp()
	{
		gameObject.SetActive (false);
		ParticleManager.Instance.PlayEffect (ParticleType.BottleBroken, transform.position, null, 1);
		// Range with int arguments excludes the upper bound, giving 0 to 3, so one of the four
		// consecutive tones starting at bottle_broken_1 is played.
		int randomNum = UnityEngine.Random.Range (0, 4);
		ToneType type = randomNum + ToneType.bottle_broken_1;
		AudioManager.Instance.PlayTone(type);
	}

	void OnCollisionEnter2D(Collision2D collider)
	{
		int layer = collider.gameObject.layer;

		// Only a player bullet triggers the reward and removal of the bullet; hitting the ground
		// breaks the bottle with no reward.
		if (layer == LayerMask.NameToLayer ("bullet_player")) {
			Shooted ();
			collider.gameObject.GetComponent<Bullet> ().Remove ();
			BreakUp ();
		} else if (layer == LayerMask.NameToLayer ("ground")) {
			BreakUp ();
		}
	}

}
