/*
 * Plays the footstep sound set for the currently selected background configuration.
 */
using UnityEngine;

public class PlayerAnimatorHelper : MonoBehaviour  //(脚步声)
{
    public void FootStep()  //脚步声方法   根据当前背景播放对应的脚步声
    {
        ZendaRa.AudioManager.Instance.PlayTone(GameData.Instance.dataUnion.backgroundConfigArray[GameData.Instance.dataUnion.bgIndex].footStepSound);
    }
}
