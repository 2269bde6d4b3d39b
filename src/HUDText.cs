/*
 * Spawns short-lived animated texts under targetPoint. The public Add overloads store font index,
 * animator index, colour, life time and the singleton flag in fields. The core Add then builds a
 * new GameObject with a stretched Text and an Animator and schedules it for destruction after the
 * life time. Stored fields carry over to later calls, so an overload that sets only the colour
 * still uses the last font and animator chosen.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HUDText : MonoBehaviour
{
    public List<RuntimeAnimatorController> controllers;
    public Transform targetPoint;
    public List<Font> fonts;
    public int fontSize = 14;

    private int fontIndex = 0;
    private int controllerIndex = 0;
    private GameObject hudText;
    private Text txt;
    private bool singleton = false;
    private float lifeCycle = 0.0f;
    /// <summary>
    /// Until a colour overload runs, this holds Color's default, with every component zero.
    /// </summary>
    private Color color;

    /// <summary>
    /// 功能飘字
    /// </summary>
    /// <param name="text">飘字文本</param>
    /// <param name="fontIndex">使用的字体</param>
    /// <param name="controllerIndex">使用的动画</param>
    /// <param name="lifeCycle">持续时间</param>
    /// <param name="singleton">是否单例</param>
    public void Add(string text, int fontIndex, int controllerIndex,
        float lifeCycle = 3f, bool singleton = false)
    {
        this.controllerIndex = controllerIndex;
        this.fontIndex = fontIndex;
        this.lifeCycle = lifeCycle;
        this.singleton = singleton;
        Add(text, lifeCycle, singleton);
    }

    /// <summary>
    /// 指定颜色飘字
    /// </summary>
    public void Add(string text, Color color, float lifeCycle = 3f, bool singleton = false)
    {
        this.color = color;
        this.lifeCycle = lifeCycle;
        this.singleton = singleton;
        Add(text, lifeCycle, singleton);
    }

    /// <summary>
    /// 指定字体飘字
    /// </summary>
    public void Add(string text, int fontIndex, float lifeCycle = 3f, bool singleton = false)
    {
        this.fontIndex = fontIndex;
        this.lifeCycle = lifeCycle;
        this.singleton = singleton;
        Add(text, lifeCycle, singleton);
    }

    /// <summary>
    /// 金币,奖励飘字
    /// </summary>
    /// <param name="text">飘字文本</param>
    /// <param name="lifeCycle">持续时间</param>
    /// <param name="singleton">是否单例</param>
    public void Add(string text, float lifeCycle = 3f, bool singleton = false)
    {
        // DestroyAll clears the children of targetPoint, where the texts are put. Destroy is
        // deferred to the end of the frame, so earlier texts still render during this frame.
        if (singleton)
        {
            DestroyAll();
        }
        hudText = new GameObject();
        hudText.name = "HUDText_" + text;
        hudText.transform.SetParent(targetPoint);
        hudText.transform.localPosition = Vector3.zero;
        hudText.transform.localRotation = Quaternion.identity;
        txt = hudText.AddComponent<Text>();
        // Anchors from 0 to 1 with zero offsets stretch the text over the whole rect of
        // targetPoint.
        RectTransform t = txt.GetComponent<RectTransform>();
        t.anchorMin = Vector2.zero;
        t.anchorMax = Vector2.one;
        t.offsetMin = Vector2.zero;
        t.offsetMax = Vector2.zero;
        txt.alignment = TextAnchor.MiddleCenter;
        // fontIndex and controllerIndex must be valid indices into fonts and controllers, or the
        // list indexer throws.
        txt.font = fonts[fontIndex];
        txt.fontSize = fontSize;
        txt.color = color;
        txt.text = text;
        Animator ani = hudText.AddComponent<Animator>();
        ani.runtimeAnimatorController = controllers[controllerIndex];
        // lifeCycle is in seconds; the object is removed at that time even if its animation runs
        // longer.
        Destroy(hudText, lifeCycle);
    }

    /// <summary>
    /// 销毁targetPoint下所有子对象
    /// </summary>
    public void DestroyAll()
    {
        // Because Destroy is deferred, childCount does not shrink during the loop, so each child
        // is reached.
        for (int i = 0; i < targetPoint.childCount; i++)
        {
            Destroy(targetPoint.GetChild(i).gameObject);
        }
    }
}
