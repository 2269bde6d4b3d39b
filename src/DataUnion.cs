/*
 * Holds shared runtime and Inspector data: blood sprites, body-part blood factors, animator
 * controllers, background configs, both fighters' controllers and wound lists, and cached rewards.
 * CameraManager reads playerController and enemyController from here.
 */
using System.Collections.Generic;
using System;
using ZendaRa;
using UnityEngine;

[Serializable]
public class DataUnion
{
    /// <summary>
    /// Per-body-part multipliers default to head 2, trunk 1.5 and limbs 1. Serialized Inspector
    /// values can replace these.
    /// </summary>
    public float bloodHeadFractor = 2;
    public float bloodTrunkFractor = 1.5f;
    public float bloodUpLimbFractor = 1;
    public float bloodDownLimbFractor = 1;

    public Sprite bloodHead1;
    public Sprite bloodHead2;
    public Sprite bloodHead3;
    public Sprite bloodHead4;
    public Sprite bloodHead5;
    public Sprite bloodHead6;

    public Sprite bloodTrunkFront1;
    public Sprite bloodTrunkFront2;
    public Sprite bloodTrunkFront3;

    public Sprite bloodTrunkBack1;
    public Sprite bloodTrunkBack2;
    public Sprite bloodTrunkBack3;

    public Sprite bloodLimb1;
    public Sprite bloodLimb2;
    public Sprite bloodShoes;

    public Sprite bloodGround1;
    public Sprite bloodGround2;
    public Sprite bloodGround3;

    public Sprite knifeHalfSprite;

    public RuntimeAnimatorController manIdleAnimatorController;
    public RuntimeAnimatorController manAnimatorController;
    public RuntimeAnimatorController womanIdleAnimatorController;
    public RuntimeAnimatorController womanAnimatorController;

    [HideInInspector]
    public int bgIndex;

    public BackGroundConfig[] backgroundConfigArray;

    [HideInInspector]
    public PlayerController playerController, enemyController;

    [HideInInspector]
    public List<Wound> playerHeadWoundList = new List<Wound>();
    [HideInInspector]
    public List<Wound> enemyHeadWoundList = new List<Wound>();
    [HideInInspector]
    public List<Wound> playerWoundList = new List<Wound>();
    [HideInInspector]
    public List<Wound> enemyWoundList = new List<Wound>();

    [HideInInspector]
    public int enemyId;

    [HideInInspector]
    public int bgId;

    int expCache;
    /// <summary>
    /// Plain cache that raises no event, unlike CoinCache.
    /// </summary>
    public int ExpCache
    {
        get { return expCache; }
        set { expCache = value; }
    }

    int coinCache;
    public int CoinCache
    {
        get { return coinCache; }
        // Every assignment raises CoinChangeEvent, even when the value is unchanged.
        set
        {
            coinCache = value;
            if (CoinChangeEvent != null)
            {
                CoinChangeEvent();
            }
        }
    }

    /// <summary>
    /// A single Action field, not an event; it is null when no listener is attached, which the
    /// setter checks.
    /// </summary>
    public Action CoinChangeEvent;

    [HideInInspector]
    public bool needContinue;

    /// <summary>
    /// Clears both the head and general wound lists for one side.
    /// </summary>
    public void ClearPlayerWounds()
    {
        playerHeadWoundList.Clear();
        playerWoundList.Clear();
    }

    public void ClearEnemyWounds()
    {
        enemyHeadWoundList.Clear();
        enemyWoundList.Clear();
    }

    /// <summary>
    /// Writes the backing fields directly, so resetting the coin cache raises no CoinChangeEvent.
    /// </summary>
    public void Reset()
    {
        this.expCache = 0;
        this.coinCache = 0;
    }
}
