/*
 * Drives the lives-shop panel. For the pack at the scroll view's current index, it shows up to
 * three purchase buttons (coin, in-app, ads) and lays them out by count. Lives are consumable, so
 * the panel has no ownership or equip state. A coin or ad purchase adds the pack's liveCount to
 * the profile, posts BuyLives_End and redraws. OnEnable fetches the scroll helper and subscribes
 * to events. Start then runs Init, initialises the scroll helper and draws the first pack.
 */
using System.Collections.Generic;
using UnityEngine;

using UnityEngine.UI;
using DG.Tweening;
using System;

using ZendaRa;

public class ChoseLiveUIManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, cleared in OnDestroy.
    /// </summary>
    public static ChoseLiveUIManager Instance;

    private List<LiveData> liveDataList;

    //滑动组件
    private LiveScrollRectHelper scrollRectHelper;

    //各种购买方式
    private ButtonIap buttonIab;
    private ButtonCoin buttonCoin;
    private ButtonAds buttonAds;

    //按钮的位置
    
    private float pos1 = -144f;
    private float pos2 = 144f;
    private float pos3 = -200f;
    private float pos5 = 200f;
    /// <summary>
    /// pos0 and pos4 stay 0, centring one button or the middle of three; two buttons use -144 and
    /// 144.
    /// </summary>
    private float pos0, pos4;
    private List<Transform> buttonTransformList;
    /// <summary>
    /// The pack on display; BuyLives reads its liveCount when called, so the amount added is that
    /// of the pack shown at that moment.
    /// </summary>
    private LiveData liveInfo;

    #region Initialize
    void Awake()
    {
        Instance = this;
    }

    private void OnDestroy()
    {
        Instance = null;
    }

    private void Start()
    {
        // Init must come first because it creates buttonTransformList and loads liveDataList,
        // which ShowLiveInfo uses; scrollRectHelper already exists from OnEnable.
        Init();
        scrollRectHelper.Init();
        ShowLiveInfo();
    }

    //金币购买
    private void GoldBuyLives()
    {
        // Rebound on each redraw that shows the coin button, with BuyLives as the completion
        // callback.
        buttonCoin.Init(liveInfo, new BuyCoinContext(), GameCashType.Gold, BuyLives);
    }
    //增加生命
    private void BuyLives()
    {
        // E.g. Lives 3 and a liveCount of 5 give 8; the event lets other code react and the redraw
        // rebinds the buttons.
        GameData.Instance.profileData.Lives += liveInfo.liveCount;
        XJEventManager.Instance.PostNotification(XJEventType.BuyLives_End, this, EventArgs.Empty);
        ShowLiveInfo();
    }
    #endregion

    private void Init()
    {
        buttonIab = transform.Find("bg_down/button_iab").GetComponent<ButtonIap>();
        buttonCoin = transform.Find("bg_down/button_coin").GetComponent<ButtonCoin>();
        buttonAds = transform.Find("bg_down/button_ads").GetComponent<ButtonAds>();

        buttonTransformList = new List<Transform>();

        // Caches the buttons and the pack list once, called from Start.
        liveDataList = GameData.Instance.liveDataList;

    }

    void OnEnable()
    {
        // Fetched here because OnEnable runs before Start; each enable adds ShowLiveInfo once and
        // OnDisable removes it.
        scrollRectHelper = transform.Find("bg_down/scrollrect").GetComponent<LiveScrollRectHelper>();
        scrollRectHelper.indexChangeDelegate += ShowLiveInfo;

        XJEventManager.Instance.AddListener(XJEventType.IAP_EVENT, OnPurchaseEnd);
        XJEventManager.Instance.AddListener(XJEventType.WatchAds_End, WatchAdsFinish);
    }

    void OnDisable()
    {
        scrollRectHelper.indexChangeDelegate -= ShowLiveInfo;
        XJEventManager.Instance.RemoveListener(XJEventType.IAP_EVENT, OnPurchaseEnd);

        XJEventManager.Instance.RemoveListener(XJEventType.WatchAds_End, WatchAdsFinish);
    }

    public void OnPurchaseEnd(object sender, EventArgs args)
    {
        IapEventArgs eventArgs = (IapEventArgs)args;

        if (eventArgs.Success && eventArgs.IapProduct == currentIapProduct)
        {
            // productId was set to the pack id by ShowLiveInfo, so it keys liveDataDictionary;
            // this path adds lives and posts the event but does not redraw.
            GameData.Instance.profileData.Lives += GameData.Instance.liveDataDictionary[eventArgs.IapProduct.productId].liveCount;
            XJEventManager.Instance.PostNotification(XJEventType.BuyLives_End, this, EventArgs.Empty);
        }

    }
    public void WatchAdsFinish(object sender, System.EventArgs args)
    {
        // Only redraws for the current scroll index.
        ShowLiveInfo();
    }


    #region Function
    //根据ScrollRect更改下面显示的生命信息
    private void ShowLiveInfo()
    {
        int index = scrollRectHelper.CurrentIndex;
        // An out-of-range index keeps the previous display.
        if (index < 0 || index >= liveDataList.Count)
        {
            return;
        }
        liveInfo = liveDataList[index];

        

        // There is no equip button here; the three purchase buttons are hidden and re-shown by
        // what is added below.
        buttonTransformList.Clear();
        buttonIab.gameObject.SetActive(false);
        buttonCoin.gameObject.SetActive(false);
        buttonAds.gameObject.SetActive(false);

        // Coin, in-app (id not "-1") and ads routes each add a button when available; a pack with
        // none shows nothing.
        if (liveInfo.goldCost > 0)
        {
            buttonCoin.coinText.text = liveInfo.goldCost + "";
            buttonTransformList.Add(buttonCoin.transform);
            GoldBuyLives();
        }
        if (liveInfo.objectType == ZendaRaObjectType.Lives && liveInfo.iapProductId != "-1")
        {
            // Retags the shared product entry as a lives product with this pack's id, for the
            // lookup in OnPurchaseEnd, and makes it the product that counts.
            GameData.Instance.iapProductDataDictionary[liveInfo.iapProductId].iapProductType = IapProductType.Lives;
            GameData.Instance.iapProductDataDictionary[liveInfo.iapProductId].productId = liveInfo.id;
            buttonIab.Init(GameData.Instance.iapProductDataDictionary[liveInfo.iapProductId]);
            currentIapProduct = GameData.Instance.iapProductDataDictionary[liveInfo.iapProductId];
            buttonTransformList.Add(buttonIab.transform);
        }
        if (liveInfo.adsCount > 0)
        {
            buttonTransformList.Add(buttonAds.transform);
            buttonAds.Init(liveInfo, GameCashType.AdsPoint, BuyLives);
        }


        //按钮位置
        int buttonCount = buttonTransformList.Count;
        // One button goes to x 0, two to -144 and 144, three to -200, 0 and 200, keeping y.
        if(buttonCount == 1)
        {
            buttonTransformList[0].gameObject.SetActive(true);
            buttonTransformList[0].localPosition = new Vector3(pos0, buttonTransformList[0].localPosition.y, buttonTransformList[0].localPosition.z);
        }
        else if (buttonCount == 2)
        {
            buttonTransformList[0].gameObject.SetActive(true);
            buttonTransformList[1].gameObject.SetActive(true);
            buttonTransformList[0].localPosition = new Vector3(pos1, buttonTransformList[0].localPosition.y, buttonTransformList[0].localPosition.z);
            buttonTransformList[1].localPosition = new Vector3(pos2, buttonTransformList[1].localPosition.y, buttonTransformList[1].localPosition.z);
        }
        else if (buttonCount == 3)
        {
            buttonTransformList[0].gameObject.SetActive(true);
            buttonTransformList[1].gameObject.SetActive(true);
            buttonTransformList[2].gameObject.SetActive(true);
            buttonTransformList[0].localPosition = new Vector3(pos3, buttonTransformList[0].localPosition.y, buttonTransformList[0].localPosition.z);
            buttonTransformList[1].localPosition = new Vector3(pos4, buttonTransformList[1].localPosition.y, buttonTransformList[1].localPosition.z);
            buttonTransformList[2].localPosition = new Vector3(pos5, buttonTransformList[2].localPosition.y, buttonTransformList[0].localPosition.z);
        }
    }
    /// <summary>
    /// The product whose successful purchases OnPurchaseEnd turns into lives.
    /// </summary>
    private IapProduct currentIapProduct;
    #endregion
}
