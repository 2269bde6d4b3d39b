/*
 * Runs the same carousel as the live list, filled from GameData's characterDataList: each pooled
 * item gets a character icon, a name and a lock state through PlayerItemManager. Init measures the
 * container and loads items only on its first call, while the arrow listeners and the start
 * position are reset on every call. Update then scales items by their distance from the centre,
 * snaps the panel to the nearest index, reports index changes and toggles the arrows. RefreshLock
 * unlocks a single item after loading.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using ZendaRa;
using System;
using System.Linq;
using DG.Tweening;

public class PlayerScrollRectHelper : MonoBehaviour, IBeginDragHandler, IEndDragHandler, IDragHandler
{
    private RectTransform scrollPanelRt;
    private RectTransform leftArrowRt;
    private RectTransform rightArrowRt;

    [HideInInspector]
    public Action indexChangeDelegate;

    /// <summary>
    /// Divides containerWidth to give itemSpacing, so it must be nonzero; 900 width and 3 per
    /// screen give 300.
    /// </summary>
    public int itemCountInContainer;//一屏显示多少个对象，视野元素：values：(3,5)越大越好
    /// <summary>
    /// Delay in seconds before StopScroll ends the drag inertia.
    /// </summary>
    public float scrollingTime;//values：1-2
    public float itemScaleScope;//values:(1,2)
    public float baseScale;
    public float baseRotateZ;

    private ScrollRect scrollRect;
    private List<GameObject> itemList;
    private float containerWidth;//窗口遮罩宽度
    private float itemEdgeSpacing;
    private float itemSpacing; //items之间间距

    private int currentIndex;
    private int lastIndex;
    private float panelWidth;
    private Vector2 startPosition;
    private GameObject obj;
    /// <summary>
    /// 当前检测到的对象
    /// </summary>
    public int CurrentIndex { get { return currentIndex; } }
    /// <summary>
    /// Guards LoadObjects so repeated Init calls reuse the loaded items; the spacings are
    /// recomputed each time, but item positions and panelWidth keep the values from the first call.
    /// </summary>
    private bool initOnce;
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
        itemSpacing = containerWidth / itemCountInContainer;
        if (!initOnce)
        {
            LoadObjects();
            initOnce = true;
        }
            

        // Removing listeners first keeps repeated Init calls from stacking click handlers.
        rightArrowRt.gameObject.GetComponent<Button>().onClick.RemoveAllListeners();
        leftArrowRt.gameObject.GetComponent<Button>().onClick.RemoveAllListeners();

        // Moves 0.8 spacings per click: from item 1 at x -300 the panel goes to -540, rounds to
        // index 2 and eases to -600.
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

        // Puts item currentIndex at the centre, so SetStartPosition must come before Init to open
        // on that item; index 3 gives x -900.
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
        List<CharacterData> characterDataList = GameData.Instance.characterDataList;
        RectTransform contentRt = scrollRect.content;//scrollRect的Content就是Panel,主要获得它。
        // Room for every gap plus half a container at each end: 6 characters give 5*300+900 =
        // 2400.
        panelWidth = (characterDataList.Count - 1) * itemSpacing + 2 * itemEdgeSpacing;
        contentRt.sizeDelta = new Vector2(panelWidth, contentRt.sizeDelta.y);

        for (int i = 0; i < characterDataList.Count; i++)
        {
            // The PlayerItemManager is read from the item right away, so the pooled prefab must
            // carry one.
            obj = ResourceManager.Instance.GetObjectFromPool("View/HomeScene/player_item", true,5, typeof(PlayerItemManager), false);
            PlayerItemManager item = obj.GetComponent<PlayerItemManager>();
            // The sprite is loaded by the character's iconName under Texture/character;
            // Resources.Load returns null when no such sprite exists.
            obj.transform.Find("bgdown/profile").GetComponent<Image>().sprite = Resources.Load<Sprite>("Texture/character/" +  characterDataList[i].iconName);
            obj.transform.Find("bgdown/profile").GetComponent<Image>().SetNativeSize();
            obj.transform.Find("name").GetComponent<Text>().text = characterDataList[i].name;
            obj.transform.SetParent(contentRt, false);

            //默认Content中心点移动到container中心点时，第一个item位于container中心Content左边itemEdgeSpacing位置。
            obj.transform.localPosition = new Vector3(i * itemSpacing + itemEdgeSpacing, 20, 0);
            // Item i sits at x i*itemSpacing + itemEdgeSpacing and 20 up; start scale and tilt
            // come from the inspector values, and SetContentStatus rewrites the scale each frame.
            obj.transform.localScale = Vector3.one * baseScale;
            obj.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, baseRotateZ));

            // Own decides the lock mark: owned characters are shown unlocked.
            item.Init(characterDataList[i].Own);
            itemList.Add(obj);
        }
    }


    public void OnBeginDrag(PointerEventData eventData)
    {
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        // Invoke finds StopScroll by name, so renaming it drops the delayed stop without any
        // error.
        Invoke("StopScroll", scrollingTime);
    }

    public void OnDrag(PointerEventData eventData)
    {
    }

    private void StopScroll()
    {
        scrollRect.StopMovement();
    }

    private void SetContentStatus()
    {
        // Distance from each item to the view centre, -anchoredX + itemEdgeSpacing in panel space;
        // at x -400 the centre is 850, so item 1 at 750 is 100 away.
        for (int i = 0; i < itemList.Count; i++)
        {
            //container中心位置到每一个Item的距离
            float distance = Mathf.Abs(itemList[i].transform.localPosition.x - (-scrollPanelRt.anchoredPosition.x + itemEdgeSpacing));
            // Within half a container the scale is baseScale times 1 plus clamp(1 -
            // d/(itemScaleScope*itemEdgeSpacing)); scope 1.5 and d 100 give about 1.85, d 0 gives
            // 2; farther items stay at baseScale.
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

        //跳转函数
        if (currentIndex >= 0 && currentIndex < itemList.Count)
        {
            // The index above simplifies to round(-anchoredX/itemSpacing), so x -400 gives index
            // 1; the Lerp then closes deltaTime*5 of the gap to -300 each frame, and an index
            // beyond either end skips snapping.
            scrollPanelRt.anchoredPosition = Vector2.Lerp(scrollPanelRt.anchoredPosition,
            new Vector2(-(currentIndex * itemSpacing + itemEdgeSpacing - containerWidth / 2), scrollPanelRt.anchoredPosition.y), Time.deltaTime * 5);
        }

        // Fires only when a listener is set and the rounded index differs from the previous
        // frame's; lastIndex starts at 0, so opening on another index fires on the first frame.
        if (currentIndex != lastIndex && indexChangeDelegate != null)
        {
            indexChangeDelegate();
        }
        lastIndex = currentIndex;
        float curPositionX = -scrollPanelRt.anchoredPosition.x;
        // The left arrow shows once the panel is scrolled half a spacing, from item 1 onward.
        if (curPositionX >= itemSpacing / 2)
        {
            leftArrowRt.gameObject.SetActive(true);
        }
        else
        {
            leftArrowRt.gameObject.SetActive(false);
        }

        // panelWidth - containerWidth is the last item's offset, (count-1)*itemSpacing, so the
        // right arrow hides once the panel is past the midpoint before the last item.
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
        // Seeds the index only; Init applies it to the panel, and without Init the next Update
        // recomputes it from the current position.
        currentIndex = index;
    }

    public void RefreshLock(int index)
    {
        // index must lie within 0..Count-1 of the loaded items; Init(true) hides that item's lock
        // mark.
        itemList[index].GetComponent<PlayerItemManager>().Init(true);
    }
}
