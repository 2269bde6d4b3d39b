/*
 * Runs a horizontal carousel of gun icons that snaps to the nearest item and enlarges items near
 * the centre. Init measures the container, builds one pooled item per entry in
 * GameData.Instance.gunDataList on its first call, rewires the arrow buttons and moves the panel
 * to the current index. Call SetStartPosition before Init to choose the starting item. Each frame
 * after that, SetContentStatus finds the index, eases the panel toward that item, rescales the
 * items, shows or hides the arrows and calls indexChangeDelegate when the index changes. After a
 * drag ends, a delayed StopMovement ends the ScrollRect's inertia so the snap can finish.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

using ZendaRa;

public class GunScrollRectHelper : MonoBehaviour, IBeginDragHandler, IEndDragHandler, IDragHandler
{
    [HideInInspector]
    public Action indexChangeDelegate;

    /// <summary>
    /// Number of item slots across the container; it divides the width to give itemSpacing, so it
    /// must not be zero.
    /// </summary>
    public int itemCountInContainer;

    /// <summary>
    /// item滑动速度, 单位：秒
    /// </summary>
    public float scrollingTime;
    /// <summary>
    /// item缩放比例设置
    /// </summary>
    public float itemScaleScope;
    /// <summary>
    /// item的初始大小
    /// </summary>
    public float baseScale;
    /// <summary>
    /// item的初始Z轴旋转角度
    /// </summary>
    public float baseRotateZ;

    private ScrollRect scrollRect;
    private RectTransform scrollPanelRt;

    private RectTransform leftArrowRt;
    private RectTransform rightArrowRt;

    private List<GameObject> itemList;

    private float containerWidth;
    private float itemEdgeSpacing;
    private float itemSpacing;

    private int currentIndex;
    /// <summary>
    /// Index from the previous frame, so each change is reported once.
    /// </summary>
    private int lastIndex;

    [HideInInspector]
    private bool scrollDisable = false;
    private float panelWidth;
    private GameObject obj;

    private bool initOnce = false;

    public int CurrentIndex
    {
        get
        {
            return currentIndex;
        }
    }

    /// <summary>
    /// Turns the ScrollRect on or off, which blocks dragging while disabled; scrollRect is only set
    /// after Init.
    /// </summary>
    public bool ScrollDisable
    {
        get
        {
            return scrollDisable;
        }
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

    public void Init()
    {
        scrollPanelRt = transform.Find("mask/Panel").GetComponent<RectTransform>();
        leftArrowRt = transform.Find("left_arrow").GetComponent<RectTransform>();
        rightArrowRt = transform.Find("right_arrow").GetComponent<RectTransform>();
        scrollRect = GetComponent<ScrollRect>();

        // Example: a container 600 wide with itemCountInContainer 3 gives itemEdgeSpacing 300 and
        // itemSpacing 200.
        containerWidth = scrollRect.GetComponent<RectTransform>().sizeDelta.x;
        itemEdgeSpacing = containerWidth / 2;
        itemSpacing = containerWidth / itemCountInContainer;

        // Items are built only on the first call; later calls only update the measurements, the
        // arrow listeners and the panel position.
        if (!initOnce)
        {
            LoadObjects();
            initOnce = true;
        }

        // Removing the old listeners first stops repeated Init calls from stacking arrow handlers.
        rightArrowRt.gameObject.GetComponent<Button>().onClick.RemoveAllListeners();
        leftArrowRt.gameObject.GetComponent<Button>().onClick.RemoveAllListeners();

        rightArrowRt.gameObject.GetComponent<Button>().onClick.AddListener(() =>
        {
            AudioManager.Instance.PlayTone(ToneType.ButtonClick);
            // A step of 0.8 spacing is more than half an item, so the rounding in SetContentStatus
            // picks the neighbour and the lerp finishes the move: from x 0 with spacing 200 the
            // panel goes to -160, which rounds to index 1.
            scrollPanelRt.anchoredPosition = new Vector2(scrollPanelRt.anchoredPosition.x - itemSpacing * 0.8f, scrollPanelRt.anchoredPosition.y);
        });

        leftArrowRt.gameObject.GetComponent<Button>().onClick.AddListener(() =>
        {
            AudioManager.Instance.PlayTone(ToneType.ButtonClick);
            scrollPanelRt.anchoredPosition = new Vector2(scrollPanelRt.anchoredPosition.x + itemSpacing * 0.8f, scrollPanelRt.anchoredPosition.y);
        });

        // Jumps straight to the index from SetStartPosition; index 2 with spacing 200 puts the
        // panel at x -400.
        scrollPanelRt.anchoredPosition = new Vector2(-currentIndex * itemSpacing, scrollPanelRt.anchoredPosition.y);
    }

    /// <summary>
    /// Needs Init first, because SetContentStatus reads itemList and the panel.
    /// </summary>
    void Update()
    {
        SetContentStatus();
    }

    private void LoadObjects()
    {
        itemList = new List<GameObject>();

        var content = scrollRect.content;
        var gunDataList = GameData.Instance.gunDataList;

        // The content fits every item plus half a container at each end: five guns with spacing
        // 200 and edge 300 give 4*200 + 600 = 1400.
        panelWidth = (gunDataList.Count - 1) * itemSpacing + 2 * itemEdgeSpacing;
        content.sizeDelta = new Vector2(panelWidth, content.sizeDelta.y);

        for (int i = 0; i < gunDataList.Count; i++)
        {
            obj = ResourceManager.Instance.GetObjectFromPool("View/HomeScene/gun_item", true, 5, null, false);

            obj.GetComponent<Image>().sprite = Resources.Load<Sprite>("Texture/gun/" + gunDataList[i].iconName);
            obj.GetComponent<Image>().SetNativeSize();

            obj.transform.SetParent(content, false);
            obj.transform.localPosition = new Vector3(i * itemSpacing + itemEdgeSpacing, 0f, 0f);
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
        // StopScroll runs scrollingTime seconds after release.
        Invoke("StopScroll", scrollingTime);
    }

    public void OnDrag(PointerEventData eventData)
    {
    }

    void StopScroll()
    {
        scrollRect.StopMovement();
    }

    void SetContentStatus()
    {       
        for (int i = 0; i < itemList.Count; i++)
        {
            // The view centre in content space is -anchoredPosition.x + itemEdgeSpacing.
            float deltaX = Mathf.Abs(itemList[i].transform.localPosition.x - (-scrollPanelRt.anchoredPosition.x + itemEdgeSpacing));
            if (deltaX <= itemEdgeSpacing)
            {
                // deltaX 0 gives twice baseScale; with itemScaleScope 1 the extra scale falls in a
                // straight line to nothing at itemEdgeSpacing.
                itemList[i].transform.localScale = Vector3.one * baseScale * (1 + Mathf.Clamp(1 - deltaX / (itemScaleScope * itemEdgeSpacing), 0, 1));
            }
            else
            {
                itemList[i].transform.localScale = Vector3.one * baseScale;
            }
        }   
      
        // itemEdgeSpacing is half the container width, so the two terms cancel and the index is
        // round(-x / itemSpacing); x -250 with spacing 200 gives 1.
        currentIndex = Mathf.RoundToInt((-scrollPanelRt.anchoredPosition.x + containerWidth / 2 - itemEdgeSpacing) / itemSpacing);
        if (currentIndex >= 0 && currentIndex < itemList.Count)
        {
            // Each frame the panel moves Time.deltaTime*5 of the way toward x =
            // -(index*itemSpacing), so it eases in; an index past either end gets no pull.
            scrollPanelRt.anchoredPosition = Vector2.Lerp(scrollPanelRt.anchoredPosition, new Vector2(-(currentIndex * itemSpacing + itemEdgeSpacing - containerWidth / 2), scrollPanelRt.anchoredPosition.y), Time.deltaTime * 5);
        }

        if (currentIndex != lastIndex)
        {
            indexChangeDelegate();           
        }

        lastIndex = currentIndex;

        float length = -scrollPanelRt.anchoredPosition.x;

        // The left arrow shows once the panel is past half an item; the right arrow hides within
        // half an item of the far end, panelWidth - containerWidth.
        if (length >= itemSpacing / 2)
        {
            leftArrowRt.gameObject.SetActive(true);
        }
        else
        {
            leftArrowRt.gameObject.SetActive(false);
        }

        if (length >= panelWidth - containerWidth - itemSpacing / 2)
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
        // Only stores the index; Init moves the panel to it.
        currentIndex = index;
    }
}
