/*
 * Drives the helmet-selection panel. For the helmet at the scroll view's current index, it shows
 * the occluded area and the health bonus as bars and numbers. It shows either an equip button (if
 * owned) or up to three purchase buttons laid out by count. Init must run before Start, which
 * draws at once and hooks the equip button. OnEnable, which runs earlier, fetches the scroll
 * helper and subscribes to index, purchase and ad-finished events, and OnDisable removes them.
 * After an unlock, the scroll helper's lock marker for the current index is refreshed before the
 * redraw.
 */
using System.Collections.Generic;
using UnityEngine;

using UnityEngine.UI;
using DG.Tweening;
using System;

using ZendaRa;

public class ChoseHelmetUIManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy; null outside that span.
    /// </summary>
    public static ChoseHelmetUIManager Instance; 
    //总头盔列表
    private List<HelmetData> helmetDataList;
    /// <summary>
    /// Copied once in Init and used only by GetIndexByHelmetId, so later equips do not change it.
    /// </summary>
    private string helmetId;
    //进度条
    private Image occludedAreaProgressBar;
    private Image bloodProgressBar;

    //名称
    private Text describeText;

    //滑动组件
    private HelmetScrollRectHelper scrollRectHelper;

    //各种购买方式
    private ButtonIap buttonIab;
    private ButtonCoin buttonCoin;
    private ButtonAds buttonAds;
    private Button buttonChose;
    //要出去的头盔
    [HideInInspector]
    public Action<int> choseHelmetDelegate;

    //按钮的位置
    private float pos1 = -144f;
    private float pos2 = 144f;
    private float pos3 = -200f;
    private float pos5 = 200f;
    /// <summary>
    /// pos0 and pos4 stay 0, centring a lone button or the middle one of three between -200 and
    /// 200; two buttons use -144 and 144.
    /// </summary>
    private float pos0, pos4;
    private List<Transform> buttonTransformList;

    //选择的状态
    private bool choseStatus;

    /// <summary>
    /// The helmet on display; UnlockHelmet marks this field owned, whichever helmet it is when the
    /// callback fires.
    /// </summary>
    private HelmetData helmetInfo;

    //数据Text
    private Text occludedAreaValue;
    private Text bloodValue;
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
        // Needs Init's cached components and OnEnable's scrollRectHelper, or this first draw
        // throws.
        ShowHelmetInfo();

        buttonChose.onClick.AddListener(Choose);
    }

    //选择按钮
    private void Choose()
    {
        AudioManager.Instance.PlayTone(ToneType.ButtonClick);
        if (!choseStatus)
        {
            // Switches to the equipped look (text key "10", sprite 1) and disables the button,
            // matching what ShowHelmetInfo gives the current helmet.
            buttonChose.transform.Find("Text").GetComponent<Text>().text = LTLocalization.GetText("10");
            buttonChose.image.sprite = GameData.Instance.uiSprite.adsSpriteArray[1];
            buttonChose.enabled = false;

            // The equip button is only shown after ShowHelmetInfo validated this index and found
            // the helmet owned.
            int index = scrollRectHelper.CurrentIndex;
            GameData.Instance.profileData.CurrentHelmetId = helmetDataList[index].id;
            // Listeners learn of the new CurrentHelmetId through EQUIP_HEAD.
            XJEventManager.Instance.PostNotification(XJEventType.EQUIP_HEAD, this, EventArgs.Empty);
        }
        else
        {
            buttonChose.transform.Find("Text").GetComponent<Text>().text = LTLocalization.GetText("9");
            buttonChose.image.sprite = GameData.Instance.uiSprite.adsSpriteArray[0];
            buttonChose.enabled = true;
        }
    }
    #endregion

    #region 购买
    //金币购买
    private void GoldBuyHelmet()
    {
        // Rebound on each redraw that shows the coin button, so a coin purchase unlocks the
        // displayed helmet.
        buttonCoin.Init(helmetInfo, new BuyCoinContext(), GameCashType.Gold, UnlockHelmet);
    }
    //解锁头盔
    private void UnlockHelmet()
    {
        helmetInfo.Own = true;
        // Refreshes the lock marker at the current scroll index, then redraws so the equip button
        // replaces the purchase buttons.
        scrollRectHelper.RefreshLock(scrollRectHelper.CurrentIndex);
        ShowHelmetInfo();
    }
    #endregion

    public void Init()
    {
        // Children are found by path; a renamed or moved child makes Find return null and
        // GetComponent throw.
        occludedAreaProgressBar = transform.Find("bg_down/describe/OccludedArea/pg/image").GetComponent<Image>();

        describeText = transform.Find("bg_down/describe/Text").GetComponent<Text>();

        buttonChose = transform.Find("bg_down/button_choose").GetComponent<Button>();
        buttonIab = transform.Find("bg_down/button_iab").GetComponent<ButtonIap>();
        buttonCoin = transform.Find("bg_down/button_coin").GetComponent<ButtonCoin>();
        buttonAds = transform.Find("bg_down/button_ads").GetComponent<ButtonAds>();

        occludedAreaValue = transform.Find("bg_down/describe/OccludedArea/value").GetComponent<Text>();
        bloodProgressBar = transform.Find("bg_down/describe/blood/pg/image").GetComponent<Image>();
        bloodValue = transform.Find("bg_down/describe/blood/value").GetComponent<Text>();

        buttonTransformList = new List<Transform>();

        // The helmet list is read from GameData, and the current helmet id is copied at this
        // moment.
        helmetDataList = GameData.Instance.helmetDataList;
        helmetId = GameData.Instance.profileData.CurrentHelmetId;
    }

    void OnEnable()
    {
        // Fetched here because OnEnable runs before Start; each enable adds ShowHelmetInfo once
        // and OnDisable takes it off again.
        scrollRectHelper = transform.Find("bg_down/scrollrect").GetComponent<HelmetScrollRectHelper>();
        scrollRectHelper.indexChangeDelegate += ShowHelmetInfo;
        XJEventManager.Instance.AddListener(XJEventType.IAP_EVENT, OnPurchaseEnd);

        XJEventManager.Instance.AddListener(XJEventType.WatchAds_End, WatchAdsFinish);
    }

    void OnDisable()
    {
        scrollRectHelper.indexChangeDelegate -= ShowHelmetInfo;
        XJEventManager.Instance.RemoveListener(XJEventType.IAP_EVENT, OnPurchaseEnd);

        XJEventManager.Instance.RemoveListener(XJEventType.WatchAds_End, WatchAdsFinish);
    }

    public void OnPurchaseEnd(object sender, EventArgs args)
    {
        // Assumes IAP_EVENT always carries IapEventArgs; another args type would throw here.
        IapEventArgs eventArgs = (IapEventArgs)args;

        // Counts only a successful purchase of the product bound by the last redraw. Its productId
        // was set to the helmet id, so it keys helmetDataDictionary.
        if (eventArgs.Success && eventArgs.IapProduct == currentIapProduct)
        {
            GameData.Instance.helmetDataDictionary[eventArgs.IapProduct.productId].Own = true;
            scrollRectHelper.RefreshLock(scrollRectHelper.CurrentIndex);
            ShowHelmetInfo();
        }

    }

    public void WatchAdsFinish(object sender, System.EventArgs args)
    {
        // Only redraws for the current scroll index.
        ShowHelmetInfo();
    }

    #region Function
    //根据ScrollRect更改下面显示的头盔信息
    private void ShowHelmetInfo()
    {
        int index = scrollRectHelper.CurrentIndex;
        // An out-of-range index, such as -1 or Count, keeps the previous display.
        if (index < 0 || index >= helmetDataList.Count)
        {
            return;
        }
        helmetInfo = helmetDataList[index];

        if (helmetInfo.id == GameData.Instance.profileData.CurrentHelmetId)
        {
            buttonChose.transform.Find("Text").GetComponent<Text>().text = LTLocalization.GetText("10");
            buttonChose.enabled = false;
            buttonChose.image.sprite = GameData.Instance.uiSprite.adsSpriteArray[1];
        }
        else
        {
            buttonChose.transform.Find("Text").GetComponent<Text>().text = LTLocalization.GetText("9");
            buttonChose.enabled = true;
            buttonChose.image.sprite = GameData.Instance.uiSprite.adsSpriteArray[0];
        }

        //进度条
        occludedAreaProgressBar.fillAmount = helmetInfo.size / 100f;
        occludedAreaValue.text = helmetInfo.size + "%";

        // The health bonus is measured against the global helmet maximum, e.g. bloodAdd 50 over a
        // maximum of 200 fills a quarter of the bar.
        bloodProgressBar.fillAmount = helmetInfo.bloodAdd / GameData.Instance.globalData.helmetBloodMax;
        bloodValue.text = helmetInfo.bloodAdd + "";

        // Every helmet shows the same localized text, key "19".
        describeText.text = LTLocalization.GetText("19");

        // Hides all four buttons so that only the ones chosen below reappear.
        buttonTransformList.Clear();
        buttonIab.gameObject.SetActive(false);
        buttonCoin.gameObject.SetActive(false);
        buttonChose.gameObject.SetActive(false);
        buttonAds.gameObject.SetActive(false);

        // Owned shows only the equip button. Otherwise, coin, in-app (id not "-1") and ads buttons
        // are added when available, and none if no route exists.
        if (helmetInfo.Own)
        {
            buttonTransformList.Add(buttonChose.transform);
        }
        else
        {
            if (helmetInfo.goldCost > 0)
            {
                buttonCoin.coinText.text = helmetInfo.goldCost + "";
                buttonTransformList.Add(buttonCoin.transform);
                GoldBuyHelmet();
            }
            if (helmetInfo.objectType == ZendaRaObjectType.Helmet && helmetInfo.iapProductId != "-1")
            {
                // Retags the shared product entry as a helmet product with this helmet's id, so
                // OnPurchaseEnd can look the helmet up, and remembers it as the product that
                // counts.
                GameData.Instance.iapProductDataDictionary[helmetInfo.iapProductId].iapProductType = IapProductType.Helmet;
                GameData.Instance.iapProductDataDictionary[helmetInfo.iapProductId].productId = helmetInfo.id;
                buttonIab.Init(GameData.Instance.iapProductDataDictionary[helmetInfo.iapProductId]);
                currentIapProduct = GameData.Instance.iapProductDataDictionary[helmetInfo.iapProductId];
                buttonTransformList.Add(buttonIab.transform);
            }
            if (helmetInfo.adsCount > 0)
            {
                buttonTransformList.Add(buttonAds.transform);
                buttonAds.Init(helmetInfo, GameCashType.AdsPoint, UnlockHelmet);
            }
        }

        //按钮位置
        int buttonCount = buttonTransformList.Count;
        // One button goes to x 0, two to -144 and 144, three to -200, 0 and 200; zero leaves all
        // hidden.
        if (buttonCount == 1)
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
    /// The product whose purchase events OnPurchaseEnd accepts.
    /// </summary>
    private IapProduct currentIapProduct;

    public void GetIndexByHelmetId()
    {
        // Every matching helmet id repositions and re-initialises the scroll helper; no match
        // leaves it as it was. Needs Init and OnEnable first.
        for (int i = 0; i < helmetDataList.Count; i++) 
        {
            if(helmetDataList[i].id == helmetId)
            {
                scrollRectHelper.SetStartPosition(i);
                scrollRectHelper.Init();
            }
        }
    }
    #endregion
}
