/*
 * Picks the CanvasScaler's match mode at start: screens at least as wide as 1370:768 match height,
 * and narrower ones match width.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScreenAdaptation : MonoBehaviour
{
    /// <summary>
    /// 动态调节canvascaler参数分辨率 16:9 1370*768
    /// </summary>
    void Start()
    {

        float needWidth = 1370;
        float needHeight = 768;
        float screenWidth = 0;
        float screenHeight = 0;
        int state = 0;

        screenWidth = Screen.width;
        screenHeight = Screen.height;

        //你要的高宽比
        float screenNeedProportion = needWidth / needHeight;
        //你真机的高宽比
        float screenPhoneProportion = screenWidth / screenHeight;
        //如果不等于你要的高宽比就变成你要的

        if (screenPhoneProportion < screenNeedProportion)
        {
            // The ratio exceeds 1 here, so state is at least 1. For example, 1920×1080 gives
            // 1.7839/1.7778, which truncates to 1, so even 16:9 matches width.
            state = (int)(screenNeedProportion / screenPhoneProportion);
        }
        CanvasScaler cs = transform.GetComponent<CanvasScaler>();


        if (state == 0)
        {
            cs.matchWidthOrHeight = 1f;

        }
        else
        {
            cs.matchWidthOrHeight = 0f;
        }

    }

}
