/*
 * Forwards animation events from this object to the PlayerController found on it or an ancestor,
 * and plays a footstep tone picked by the current background index.
 */
using UnityEngine;

public class AnimationBridge : MonoBehaviour {

    PlayerController playerController;
    

	// Use this for initialization
	void Start () {
        // GetComponentInParent checks this GameObject first, then each parent up the hierarchy.
        playerController = GetComponentInParent<PlayerController>();
	}
	
    public void KnifeThrowStart()
    {
                // The reference is fetched again if it is still null, for example when an
                // animation event fires before Start has run.
                if (playerController == null)
                {
                    playerController = GetComponentInParent<PlayerController>();
                }
                playerController.ThrowKnifeStartEvent.Invoke();
    }
    public void KnifeThrowOut()
    {
                if (playerController == null)
                {
                    playerController = GetComponentInParent<PlayerController>();
                }
                playerController.ThrowKnifeOutEvent.Invoke();
    }
    public void StepSound()
    {
        // Several backgrounds share one tone (3, 4 and 9 all play footstep4), and any index
        // outside 0 to 9 plays nothing.
        switch (GameData.Instance.dataUnion.bgIndex)
        {
            case 0: ZendaRa.AudioManager.Instance.PlayTone(ZendaRa.ToneType.footstep5); break;
            case 1: ZendaRa.AudioManager.Instance.PlayTone(ZendaRa.ToneType.footstep1); break;
            case 2: ZendaRa.AudioManager.Instance.PlayTone(ZendaRa.ToneType.footstep2); break;
            case 3: ZendaRa.AudioManager.Instance.PlayTone(ZendaRa.ToneType.footstep4); break;
            case 4: ZendaRa.AudioManager.Instance.PlayTone(ZendaRa.ToneType.footstep4); break;
            case 5: ZendaRa.AudioManager.Instance.PlayTone(ZendaRa.ToneType.footstep6); break;
            case 6: ZendaRa.AudioManager.Instance.PlayTone(ZendaRa.ToneType.footstep6); break;
            case 7: ZendaRa.AudioManager.Instance.PlayTone(ZendaRa.ToneType.footstep3); break;
            // Background 8 has no footstep sound.
            case 8: break;
            case 9: ZendaRa.AudioManager.Instance.PlayTone(ZendaRa.ToneType.footstep4); break;
        }
    }
}
