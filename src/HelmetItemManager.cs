/*
 * Shows a pooled helmet item's lock overlay while the helmet is locked and hides it once unlocked.
 */
using ZendaRa;
using UnityEngine;
using UnityEngine.UI;

public class HelmetItemManager : PoolObject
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
