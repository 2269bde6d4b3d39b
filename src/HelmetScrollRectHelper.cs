/*
 * Drives a horizontal, snapping carousel of helmet items inside a ScrollRect. Init works out
 * spacing from the container width, builds one pooled item per helmet in GameData on its first
 * call, and wires the two arrow buttons to nudge the panel. Every frame, Update scales items by
 * their distance from the view's middle, derives the nearest index and eases the panel toward it.
 * It also raises indexChangeDelegate when that index changes and shows or hides the arrows. Init
 * must run before the first Update, because the per-frame pass reads itemList and the cached
 * rects.
 */
using UnityEngine;
using UnityEngine.UI;
using ZendaRa;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using System;


public class HelmetScrollRectHelper : MonoBehaviour , IBeginDragHandler, IEndDragHandler, IDragHandler
    {
        private RectTransform scrollPanelRt;
        private RectTransform leftArrowRt;
        private RectTransform rightArrowRt;
        [HideInInspector]
        public Action indexChangeDelegate = null;

        /// <summary>
        /// Item slots across the container; itemSpacing is containerWidth divided by this, e.g. 900
        /// / 3 = 300.
        /// </summary>
        public int itemCountInContainer = 3;
        public float scrollingTime = 0.3f;
        public float itemScaleScope = 0.8f;
        public float baseScale = 0.8f;
        public float baseRotateZ = 0;

        private ScrollRect scrollRect;
        private List<GameObject> itemList;
        private float containerWidth;
        private float itemEdgeSpacing;
        private float itemSpacing;
        private int currentIndex;
        private int lastIndex;

        [HideInInspector]
        private bool scrollDisable = false;
        private float panelWidth;
        private GameObject obj;

        private bool initOnce = false;

        public int CurrentIndex
        {
            get { return currentIndex; }
        }

        public bool ScrollDisable
        {
            get { return scrollDisable; }
            // Toggling the ScrollRect only turns dragging on or off; the arrow buttons and the
            // per-frame easing still move the panel.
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
        /// Safe to repeat in the sense that spacing is recomputed each call, items are built only
        /// on the first call, and arrow listeners are cleared before being re-added. It ends by
        /// placing the panel at currentIndex, so SetStartPosition has to come before it.
        /// </summary>
        public void Init()
        {
            scrollPanelRt = transform.Find("mask/Panel").GetComponent<RectTransform>();
            leftArrowRt = transform.Find("left_arrow").GetComponent<RectTransform>();
            rightArrowRt = transform.Find("right_arrow").GetComponent<RectTransform>();

            scrollRect = GetComponent<ScrollRect>();
            containerWidth = scrollRect.GetComponent<RectTransform>().sizeDelta.x;
            itemEdgeSpacing = containerWidth / 2;
            itemSpacing = containerWidth / itemCountInContainer;

            if (!initOnce)
            {
                LoadObjects();
                initOnce = true;
            }

            rightArrowRt.gameObject.GetComponent<Button>().onClick.RemoveAllListeners();
            leftArrowRt.gameObject.GetComponent<Button>().onClick.RemoveAllListeners();

            rightArrowRt.gameObject.GetComponent<Button>().onClick.AddListener(
                () =>
                {
                    AudioManager.Instance.PlayTone(ToneType.ButtonClick);
                    // One click moves 0.8 of a spacing (240 of 300); from index 0 the next frame
                    // rounds 0.8 to index 1 and eases the panel the rest of the way.
                    scrollPanelRt.anchoredPosition = new Vector2(scrollPanelRt.anchoredPosition.x - itemSpacing * 0.8f,
                        scrollPanelRt.anchoredPosition.y);
                });

            leftArrowRt.gameObject.GetComponent<Button>().onClick.AddListener(
                () =>
                {
                    AudioManager.Instance.PlayTone(ToneType.ButtonClick);
                    scrollPanelRt.anchoredPosition = new Vector2(scrollPanelRt.anchoredPosition.x + itemSpacing * 0.8f,
                        scrollPanelRt.anchoredPosition.y);
                });
            scrollPanelRt.anchoredPosition = new Vector2(-currentIndex * itemSpacing, scrollPanelRt.anchoredPosition.y);
        }


        void Update()
        {
            SetContentStatus();
        }

        void LoadObjects()
        {
            itemList = new List<GameObject>();
            RectTransform panel = scrollRect.content;
            List<HelmetData> dataList = GameData.Instance.helmetDataList;

            // Leaves itemEdgeSpacing at both ends: 5 helmets, spacing 300 and edge 450 give (5 -
            // 1) * 300 + 900 = 2100.
            panelWidth = (dataList.Count - 1) * itemSpacing + itemEdgeSpacing * 2;
            panel.sizeDelta = new Vector2(panelWidth, panel.sizeDelta.y);
            for (int i = 0; i < dataList.Count; i++)
            {
                obj = ResourceManager.Instance.GetObjectFromPool("View/HomeScene/helmet_item", true, 5,
                    typeof(HelmetItemManager));
                HelmetItemManager manager = obj.GetComponent<HelmetItemManager>();
                obj.transform.Find("bgdown/profile").GetComponent<Image>().sprite =
                    Resources.Load<Sprite>("Texture/helmet/" + dataList[i].iconName);
                obj.transform.Find("bgdown/profile").GetComponent<Image>().SetNativeSize();
                obj.transform.Find("name").GetComponent<Text>().text = dataList[i].name;
                obj.transform.SetParent(panel, false);
                // Items sit at 450, 750, 1050 and so on for the numbers above, so item 0 is under
                // the view's middle when the panel is at 0.
                obj.transform.localPosition = new Vector3(i * itemSpacing + itemEdgeSpacing, 20, 0);
                obj.transform.localScale = Vector3.one * baseScale;
                obj.transform.localRotation =Quaternion.Euler(new Vector3(0,0,baseRotateZ));
                manager.Init(dataList[i].Own);
                itemList.Add(obj);
            }
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            // Lets the ScrollRect's inertia run for scrollingTime seconds; StopScroll then halts
            // it so the easing in SetContentStatus decides where the panel settles.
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
                // Distance from the item to the view's middle in panel space. With baseScale 0.8,
                // itemScaleScope 0.8 and edge 450, x = 0 gives 1.6, x = 180 gives 0.8 * 1.5 = 1.2,
                // and x of 360 or more gives 0.8.
                float x = Mathf.Abs(itemList[i].transform.localPosition.x -
                                    (-scrollPanelRt.anchoredPosition.x + itemEdgeSpacing));
                if (x <= itemEdgeSpacing)
                {
                    itemList[i].transform.localScale = Vector3.one*baseScale*
                                                       (1 + Mathf.Clamp((1 - x/(itemScaleScope*itemEdgeSpacing)), 0, 1));
                }
                else
                {
                    itemList[i].transform.localScale = Vector3.one*baseScale;
                }
            }

            // Since itemEdgeSpacing equals containerWidth / 2, this is round(-anchoredPosition.x /
            // itemSpacing): x = -420 with spacing 300 gives index 1. The Lerp then closes
            // deltaTime * 5 of the gap to -300 each frame, and is skipped for indices outside the
            // list.
            currentIndex = Mathf.RoundToInt((-scrollPanelRt.anchoredPosition.x + containerWidth / 2 - itemEdgeSpacing) / itemSpacing);

            if (currentIndex >= 0 && currentIndex < itemList.Count)
            {
                scrollPanelRt.anchoredPosition = Vector2.Lerp(scrollPanelRt.anchoredPosition,
                    new Vector2(-(currentIndex*itemSpacing + itemEdgeSpacing - containerWidth/2),
                        scrollPanelRt.anchoredPosition.y), Time.deltaTime*5);
            }

            if (currentIndex!=lastIndex)
            {
                indexChangeDelegate();
            }
            lastIndex = currentIndex;

            float deltaDis = -scrollPanelRt.anchoredPosition.x;
            // Left arrow shows once the panel has moved half a spacing (150); the right one hides
            // from 2100 - 900 - 150 = 1050 onward.
            if (deltaDis>=itemSpacing/2)
            {
                leftArrowRt.gameObject.SetActive(true);
            }
            else
            {
                leftArrowRt.gameObject.SetActive(false);
            }

            if (deltaDis >= (panelWidth - containerWidth - itemSpacing/2))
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
        /// <summary>
        /// Only stores the index: the next Init moves the panel there, while any Update before that
        /// overwrites it from the panel position.
        /// </summary>
        public void SetStartPosition(int index)
        {
            currentIndex = index;
        }

       public void RefreshLock(int index)
        {
            itemList[index].GetComponent<HelmetItemManager>().Init(true);
        }
    }
