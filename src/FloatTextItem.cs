/*
 * Pooled floating label. Add places it either at a world position inside the current top view or
 * at a local position under a given parent. PlayAnimation then jumps it up and right, raises it,
 * fades it and returns it to the pool.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using UnityEngine.UI;
using ZendaRa;
public class FloatTextItem : PoolObject
{
    public static string prefabPath = "Prefab/FloatText";

    public float time = 2f;
    public Color color = Color.gray;
    private float scaleFactor = 1f;
    private Text text;

    Vector3 position;
    Vector3 initPosition;

    void Awake()
    {
        text = GetComponent<Text>();
    }

    public void Add(string text, Vector3 position)
    {
        // Parents to the child of the UIRoot-tagged object named after the context manager's top
        // view, and keeps initPosition in screen coordinates so later targets can be offset in
        // pixels.
        Transform uiRoot = GameObject.FindWithTag("UIRoot").transform;
        Transform currentView = uiRoot.Find(Singleton<ContextManager>.Instance.PeekStackTopView());
        this.transform.SetParent(currentView);
        this.transform.position = position;
        initPosition = Camera.main.WorldToScreenPoint(position);
        this.transform.localScale = Vector3.one * scaleFactor;
        this.text.text = text;
        this.text.color = color;
        StartCoroutine(PlayAnimation(false));
    }

    /// <summary>
    /// time, color and scaleFactor persist on the instance, so the other overloads read them as
    /// this call last left them.
    /// </summary>
    public void Add(string text, Transform parent, Vector3 localPosition, Color color, float time, float scaleFactor)
    {
        this.time = time;
        this.color = color;
        this.scaleFactor = scaleFactor;
        Add(text, parent, localPosition);
    }


    /// <summary>
    /// Local overload: the given local position drives the jump target.
    /// </summary>
    public void Add(string text, Transform parent, Vector3 localPosition)
    {

        this.transform.SetParent(parent);

        this.transform.localPosition = localPosition;
        initPosition = localPosition;
        this.transform.localScale = Vector3.one * scaleFactor;
        this.text.text = text;
        this.text.color = color;
        StartCoroutine(PlayAnimation(true));
    }

    IEnumerator PlayAnimation(bool local)
    {
        if (local)
        {
            
            transform.DOLocalJump(new Vector3(initPosition.x + 60, initPosition.y + 20, 0), 30, 1, time * 0.33f, true);
        }
        else
        {
            transform.DOJump(Camera.main.ScreenToWorldPoint(new Vector3(initPosition.x + 60, initPosition.y + 20, 1)), 0.3f, 1, time * 0.33f);
            transform.position = new Vector3(transform.position.x, transform.position.y, 1);
        }

        // With time 2, the jump lasts 0.66 s, the rise starts at 0.68 s and lasts 1.34 s, the fade
        // starts at 1.02 s, and the object goes back to the pool at 2.02 s, so the rise and the
        // fade overlap.
        yield return new WaitForSeconds(time * 0.34f);

        if (local)
        {
            // Moves to a local y of 60, not 60 above where the jump ended.
            transform.DOLocalMoveY(60, time * 0.67f, true);
        }
        else
        {
            transform.DOMoveY(Camera.main.ScreenToWorldPoint(new Vector3(initPosition.x, initPosition.y + 100 , 1)).y, time * 0.67f);
            transform.position = new Vector3(transform.position.x, transform.position.y, 1);
        }

        yield return new WaitForSeconds(time * 0.17f);


        text.DOColor(Color.clear, time * 0.5f);

        yield return new WaitForSeconds(time * 0.5f);

        ResourceManager.Instance.ReturnObjectToPool(gameObject);
    }

}
