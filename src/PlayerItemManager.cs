/*
 * Pooled list entry whose Init shows the bgdown/lock child for a locked item and hides it for an
 * unlocked one.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using ZendaRa;

public class PlayerItemManager : PoolObject
{
    private GameObject lockMark;

    public void Init(bool unlock)
    {
        lockMark = transform.Find("bgdown/lock").gameObject;
        if (unlock)
        {
            lockMark.SetActive(false);
        }
        else
        {
            lockMark.SetActive(true);
        }
    }
}
