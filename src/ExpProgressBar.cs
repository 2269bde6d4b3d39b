/*
 * Animates an experience bar through any number of level-ups. A tween drives startFloat from the
 * start percent to levels plus the end percent. Each frame, Update shows the fractional part as
 * the fill and calls levelUp when the fill drops, which marks a wrap past a full bar.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

public class ExpProgressBar : MonoBehaviour
{

    public Image expBar;


    private float startFloat;
    private float endFloat;
    private float time;
    private float delayTime;

    public float timeLimit;


    private bool playToggle;

    private float lastFillAmount;
    private float currentFillAmount;

    public Action levelUp;

    public void InitAndPlay(int levels, float startPercent, float endPercent, float tweenTime,Action levelUp)
    {
        startFloat = startPercent;
        // E.g. levels 2, start 0.3 and end 0.5 give 2.5, so the fill rises from 0.3, wraps twice
        // and settles near 0.5, calling levelUp twice.
        endFloat = levels + endPercent;
        time = 0;
        timeLimit = tweenTime;
        this.levelUp = levelUp;
        currentFillAmount = startFloat;

        DOTween.To(() => startFloat, (x) => { startFloat = x; }, endFloat, timeLimit);
        playToggle = true;

    }

    void Update()
    {
        if (playToggle)
        {
            time += Time.deltaTime;
            expBar.fillAmount = startFloat - Mathf.Floor(startFloat);

            lastFillAmount = currentFillAmount;
            currentFillAmount = expBar.fillAmount;

            if (lastFillAmount > currentFillAmount)
            {
                if (levelUp != null)
                {
                    levelUp();
                }
            }

            if (time > timeLimit)
            {
                playToggle = false;
            }

        }
    }
}
