/*
 * Runs a horizontal carousel of live items inside a ScrollRect. Init measures the container,
 * builds one pooled item for each entry in GameData's liveDataList and wires the arrow buttons;
 * Update then calls SetContentStatus every frame. That method enlarges items near the centre,
 * rounds the panel offset to a current index, eases the panel toward that item, fires
 * indexChangeDelegate when the index changes and shows or hides the arrows. A drag ends with a
 * delayed StopScroll so the easing can settle on an item. Init must run before the first Update.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using ZendaRa;

public class LiveScrollRectHelper : MonoBehaviour, IBeginDragHandler, IEndDragHandler, IDragHandler
{
    /// <summary>
    /// The ScrollRect content panel; its anchoredPosition x is the scroll state that the arrows,
    /// the snapping and the index all read or write.
    /// </summary>
    private RectTransform scrollPanelRt;
    private RectTransform leftArrowRt;
    private RectTransform rightArrowRt;

    [HideInInspector]
    public Action indexChangeDelegate;

    /// <summary>
    /// Divides containerWidth to give itemSpacing, so it must be nonzero; a 900 wide container with
    /// 3 gives 300.
    /// </summary>
    public int itemCountInContainer;//一屏显示多少个对象，视野元素：values：(3,5)越大越好
    /// <summary>
    /// Seconds between the end of a drag and StopScroll cutting the remaining inertia.
    /// </summary>
    public float scrollingTime;//values：1-2
    /// <summary>
    /// Divides the distance in the scale formula, so larger values make the enlargement fade more
    /// slowly away from the centre.
    /// </summary>
    public float itemScaleScope;//values:(1,2)
    public float baseScale;
    public float baseRotateZ;

    private ScrollRect scrollRect;
    private List<GameObject> itemList;
    private float containerWidth;//窗口遮罩宽度
    /// <summary>
    /// Half the container width: the x offset of item 0 inside the panel and the radius within
    /// which items are enlarged.
    /// </summary>
    private float itemEdgeSpacing;
    private float itemSpacing; //items之间间距

    /// <summary>
    /// Index of the item nearest the centre, recomputed every frame; SetStartPosition can seed it
    /// before Init.
    /// </summary>
    private int currentIndex;
    /// <summary>
    /// Previous frame's index, starting at 0, so opening on any other index fires
    /// indexChangeDelegate on the first Update.
    /// </summary>
    private int lastIndex;
    [HideInInspector]
    private bool scrollDisable;

    private float panelWidth;
    /// <summary>
    /// Scratch reference reused by LoadObjects; after loading it holds the last item created.
    /// </summary>
    private GameObject obj;

    public int CurrentIndex { get { return currentIndex; } }


    /// <summary>
    /// Turning the ScrollRect off stops drag input only; the per-frame snapping and the arrow
    /// buttons keep working. Needs Init first, because scrollRect is assigned there.
    /// </summary>
    public bool ScrollDisable
    {
        get { return scrollDisable; }
        set
        {
            scrollDisable = value;
            if (scrollDisable)
            {
                scrollRect.enabled = false;
            }
            else
            {
                scrollRect.enabled = true;
            }
        }
    }

    /// <summary>
    /// 初始化
    /// </summary>
    public void Init()
    {
        scrollPanelRt = transform.Find("mask/Panel").GetComponent<RectTransform>();
        leftArrowRt = transform.Find("left_arrow").GetComponent<RectTransform>();//左箭头按钮
        rightArrowRt = transform.Find("right_arrow").GetComponent<RectTransform>();//右箭头按钮
  

        scrollRect = GetComponent<ScrollRect>();
        containerWidth = scrollRect.GetComponent<RectTransform>().sizeDelta.x;//容器宽度
        itemEdgeSpacing = containerWidth / 2;//container左右两边第一个item与container中心线重合,所以containerWidth/2-itemWidth/2,但是我没有用图片真实的itemWidth,做了一些默认算法处理。
        // Example used below: a 900 wide container with itemCountInContainer 3 gives
        // itemEdgeSpacing 450 and itemSpacing 300.
        itemSpacing = containerWidth / itemCountInContainer;//每个item之间的间隔=container宽度/让item中心与container中心线重合的Content移动距离。

        // LoadObjects reads both spacings, so it must follow them; each Init call builds a new
        // itemList from newly pooled objects.
        LoadObjects();

        // Clearing listeners first keeps repeated Init calls from stacking duplicate click
        // handlers.
        rightArrowRt.gameObject.GetComponent<Button>().onClick.RemoveAllListeners();
        leftArrowRt.gameObject.GetComponent<Button>().onClick.RemoveAllListeners();

        // An arrow click moves the panel 0.8 spacings: from item 1 at x -300, right goes to -540,
        // which rounds to index 2, and the snapping finishes the move to -600.
        rightArrowRt.gameObject.GetComponent<Button>().onClick.AddListener(() =>
        {
            AudioManager.Instance.PlayTone(ToneType.ButtonClick);
            scrollPanelRt.anchoredPosition = new Vector2(scrollPanelRt.anchoredPosition.x - itemSpacing * 0.8f, scrollPanelRt.anchoredPosition.y);
        });
        leftArrowRt.gameObject.GetComponent<Button>().onClick.AddListener(() =>
        {
            AudioManager.Instance.PlayTone(ToneType.ButtonClick);
            scrollPanelRt.anchoredPosition = new Vector2(scrollPanelRt.anchoredPosition.x + itemSpacing * 0.8f, scrollPanelRt.anchoredPosition.y);
        });

        // Puts item currentIndex at the centre, matching the snap target in SetContentStatus
        // because itemEdgeSpacing equals containerWidth/2; index 2 gives x -600.
        scrollPanelRt.anchoredPosition = new Vector2(-currentIndex * itemSpacing, scrollPanelRt.anchoredPosition.y);
    }

    void Update()
    {
        SetContentStatus();
    }

    //载入Contents
    private void LoadObjects()
    {
        itemList = new List<GameObject>();
        RectTransform contentRt = scrollRect.content;//scrollRect的Content就是Panel,主要获得它。
        List<LiveData> liveDataList = GameData.Instance.liveDataList;
        // Room for every gap plus half a container at each end, so the first and last items can
        // reach the centre; 5 items give 4*300+900 = 2100.
        panelWidth = (liveDataList.Count - 1) * itemSpacing + 2 * itemEdgeSpacing;
        contentRt.sizeDelta = new Vector2(panelWidth, contentRt.sizeDelta.y);
        for (int i = 0; i < liveDataList.Count; i++)
        {
           
            obj = ResourceManager.Instance.GetObjectFromPool("View/HomeScene/live_item", true, 5, null, false);
            // Every live item gets the same heart sprite; only the name text varies, showing
            // liveCount.
            obj.transform.Find("profile").GetComponent<Image>().sprite = Resources.Load<Sprite>("Texture/live/icon_heart");
            obj.transform.Find("profile").GetComponent<Image>().SetNativeSize();
            obj.transform.Find("name").GetComponent<Text>().text = liveDataList[i].liveCount + "";
            // With worldPositionStays false the prefab keeps its local layout, so the position set
            // next is in panel space.
            obj.transform.SetParent(contentRt, false);

            //默认Content中心点移动到container中心点时，第一个item位于container中心Content左边itemEdgeSpacing位置。
            obj.transform.localPosition = new Vector3((i * itemSpacing + itemEdgeSpacing), 0, 0);
            // Items start at baseScale with a fixed z tilt; SetContentStatus overwrites the scale
            // every frame.
            obj.transform.localScale = Vector3.one * baseScale;
            obj.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, baseRotateZ));

            itemList.Add(obj);
        }
    }


    public void OnBeginDrag(PointerEventData eventData)
    {
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        // Invoke finds StopScroll by name, so renaming that method silently drops the delayed
        // stop.
        Invoke("StopScroll", scrollingTime);
    }

    public void OnDrag(PointerEventData eventData)
    {
    }

    private void StopScroll()
    {
        // StopMovement zeroes the ScrollRect velocity, leaving only the easing in SetContentStatus
        // to move the panel.
        scrollRect.StopMovement();
    }

    private void SetContentStatus()
    {
        // The view centre in panel space is -anchoredX + itemEdgeSpacing; at x -400 it is 850, so
        // item 1 at 750 is 100 away.
        for (int i = 0; i < itemList.Count; i++)
        {
            //container中心位置到每一个Item的距离
            float distance = Mathf.Abs(itemList[i].transform.localPosition.x - (-scrollPanelRt.anchoredPosition.x + itemEdgeSpacing));
            // Only items within half a container of the centre are enlarged. With itemScaleScope
            // 1.5 the divisor is 675: distance 0 gives twice baseScale, 300 about 1.56 times, 450
            // about 1.33 times; farther items fall back to baseScale.
            if (distance <= itemEdgeSpacing)
            {
                itemList[i].transform.localScale = Vector3.one * baseScale * (1 + Mathf.Clamp(1 - distance / (itemScaleScope * itemEdgeSpacing), 0, 1));
            }
            else
            {
                itemList[i].transform.localScale = Vector3.one * baseScale;
            }
        }
        //需要移动的距离/每个Item的间隔距离=当前第几个Item
        currentIndex = Mathf.RoundToInt((-scrollPanelRt.anchoredPosition.x + containerWidth / 2 - itemEdgeSpacing) / itemSpacing);

        // The index above reduces to round(-anchoredX / itemSpacing) because itemEdgeSpacing
        // equals containerWidth/2: x -400 gives 1.33, so index 1. Past either end the index leaves
        // the range and no snapping is applied.
        if (currentIndex >= 0 && currentIndex < itemList.Count)
        {
            // Each frame closes deltaTime*5 of the remaining gap, about 8 percent at 60 fps,
            // easing toward -currentIndex*itemSpacing (-300 for index 1); Lerp clamps the
            // fraction, so it never overshoots.
            scrollPanelRt.anchoredPosition = Vector2.Lerp(scrollPanelRt.anchoredPosition,
            new Vector2(-(currentIndex * itemSpacing + itemEdgeSpacing - containerWidth / 2), scrollPanelRt.anchoredPosition.y), Time.deltaTime * 5);
        }

        if (currentIndex != lastIndex)
        {
            // Called without a null check, so indexChangeDelegate must be set before the index
            // first changes.
            indexChangeDelegate();
        }
        lastIndex = currentIndex;

        float curPositionX = -scrollPanelRt.anchoredPosition.x;
        // The left arrow appears once the panel is scrolled half a spacing or more, that is from
        // item 1 onward.
        if (curPositionX >= itemSpacing / 2)
        {
            leftArrowRt.gameObject.SetActive(true);
        }
        else
        {
            leftArrowRt.gameObject.SetActive(false);
        }

        // panelWidth - containerWidth equals (count-1)*itemSpacing, the last item's offset, so the
        // right arrow hides halfway between the last two items: 5 items give 1200 - 150 = 1050.
        if (curPositionX >= panelWidth - containerWidth - itemSpacing / 2)
        {
            rightArrowRt.gameObject.SetActive(false);
        }
        else
        {
            rightArrowRt.gameObject.SetActive(true);
        }
    }

    public void OnItemChose()
    {
    }

    public void SetStartPosition(int index)
    {
        // Only seeds the index; Init moves the panel to it, and without Init the next Update
        // recomputes it from the current position.
        currentIndex = index;
    }
}
