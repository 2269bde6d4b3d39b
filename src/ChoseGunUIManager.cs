/*
 * Drives the gun-selection panel. As the scroll view's current index changes, it shows that gun's
 * four stats as fill bars and numbers. If the gun is owned it shows an equip button; otherwise it
 * shows up to three purchase buttons (coin, in-app, ads) spaced out side by side. Init is not
 * called in this class, and it must run before Start, because Start draws the panel at once and
 * hooks the equip button. OnEnable, which runs earlier, fetches the scroll helper and subscribes
 * to index changes and to the purchase and ad-finished events. OnDisable removes each of these
 * subscriptions.
 */
using System.Collections.Generic;
using UnityEngine;

using UnityEngine.UI;
using DG.Tweening;
using System;

using ZendaRa;

public class ChoseGunUIManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so it is null before this component wakes and after
    /// it is destroyed.
    /// </summary>
    public static ChoseGunUIManager Instance;

    //自己身上枪的数据
    //武器的slot 和类型bulletType

    private List<GunData> gunDataList;
    /// <summary>
    /// Read once in Init from the profile and used only by GetIndexByGunId to pick the starting
    /// scroll position, so equipping another gun later does not change it.
    /// </summary>
    private string gunId;
    private GlobalData globalData;

    //进度条
    private Image damageProgressBar;
    private Image weightProgressBar;
    private Image capabilityProgressBar;
    private Image fireRateProgressBar;

    //名称
    private Text gunNameText;
    

    //滑动组件
    private GunScrollRectHelper scrollRectHelper;

    //各种购买方式
    private ButtonIap buttonIab;
    private ButtonCoin buttonCoin;
    private ButtonAds buttonAds;
    private Button buttonChose;
    //要出去的枪
    [HideInInspector]
    public Action<int> choseGunDelegate;

    //按钮的位置
    private float pos1 = -144f;
    private float pos2 = 144f;
    private float pos3 = -200f;
    private float pos5 = 200f;
    /// <summary>
    /// pos0 and pos4 keep the default 0, so a lone button, or the middle of three, is centred at x
    /// = 0; two buttons go to -144 and 144, three to -200, 0 and 200.
    /// </summary>
    private float pos0, pos4;
    /// <summary>
    /// Rebuilt on every ShowGunPower call with the buttons to show, in coin, in-app, ads order; its
    /// count picks the layout.
    /// </summary>
    private List<Transform> buttonTransformList;

    //选择的状态
    private bool choseStatus;

    /// <summary>
    /// The gun now on display; the unlock callback acts on this field when it fires, so it unlocks
    /// whatever gun is shown at that moment.
    /// </summary>
    private GunData gunInfo;

    //数据Text
    private Text damageValue;
    private Text weightValue;
    private Text capabilityValue;
    private Text fireRateValue;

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
        // Needs Init to have filled the UI fields and OnEnable to have set scrollRectHelper, or
        // this first draw throws.
        ShowGunPower();
        buttonChose.onClick.AddListener(Choose);
    }

    //选择按钮
    private void Choose()
    {
        AudioManager.Instance.PlayTone(ToneType.ButtonClick);
        if (!choseStatus)
        {
            // Switches the button to the equipped look (text key "10", sprite 1) and disables it,
            // the same state ShowGunPower gives the current gun.
            buttonChose.transform.Find("Text").GetComponent<Text>().text = LTLocalization.GetText("10");
            buttonChose.image.sprite = GameData.Instance.uiSprite.adsSpriteArray[1];
            buttonChose.enabled = false;

            // Relies on a valid index: the equip button is only made visible by ShowGunPower after
            // it checked the index and found that gun owned.
            int index = scrollRectHelper.CurrentIndex;

            GameData.Instance.profileData.CurrentGunId = gunDataList[index].id;
            // Other listeners learn of the new CurrentGunId through EQUIP_GUN; the panel sends
            // itself with empty args.
            XJEventManager.Instance.PostNotification(XJEventType.EQUIP_GUN, this, EventArgs.Empty);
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
    private void GoldBuyGun()
    {
        // Called each time ShowGunPower shows the coin button, so the button is rebound to the
        // displayed gun with UnlockGun as its completion callback.
        buttonCoin.Init(gunInfo, new BuyCoinContext(), GameCashType.Gold, UnlockGun);
    }
    //解锁枪械
    private void UnlockGun()
    {
        // Marks the gun owned and redraws, so the equip button replaces the purchase buttons.
        gunInfo.Own = true;
        ShowGunPower();
    }
    #endregion

    public void Init()
    {
        // Children are found by hierarchy path; if a child is renamed or moved, Find returns null
        // and the GetComponent call throws.
        damageProgressBar = transform.Find("bg_down/power/damage/pg/image").GetComponent<Image>();
        weightProgressBar = transform.Find("bg_down/power/weight/pg/image").GetComponent<Image>();
        capabilityProgressBar = transform.Find("bg_down/power/capability/pg/image").GetComponent<Image>();
        fireRateProgressBar = transform.Find("bg_down/power/firerate/pg/image").GetComponent<Image>();

        gunNameText = transform.Find("bg_down/power/Text").GetComponent<Text>();

        buttonChose = transform.Find("bg_down/button_choose").GetComponent<Button>();
        buttonIab = transform.Find("bg_down/button_iab").GetComponent<ButtonIap>();
        buttonCoin = transform.Find("bg_down/button_coin").GetComponent<ButtonCoin>();
        buttonAds = transform.Find("bg_down/button_ads").GetComponent<ButtonAds>();

        damageValue = transform.Find("bg_down/power/damage/value").GetComponent<Text>();
        weightValue = transform.Find("bg_down/power/weight/value").GetComponent<Text>();
        capabilityValue = transform.Find("bg_down/power/capability/value").GetComponent<Text>();
        fireRateValue = transform.Find("bg_down/power/firerate/value").GetComponent<Text>();

        buttonTransformList = new List<Transform>();

        // The stat maxima and the gun list come from GameData; the current gun id is copied, so a
        // later profile change reaches gunId only when Init runs again.
        globalData = GameData.Instance.globalData;
        gunDataList = GameData.Instance.gunDataList;
        gunId = GameData.Instance.profileData.CurrentGunId;
    }

    void OnEnable()
    {
        // Looked up here because OnEnable runs before Start and the first draw needs it; each
        // enable adds ShowGunPower once and OnDisable removes it.
        scrollRectHelper = transform.Find("bg_down/scrollrect").GetComponent<GunScrollRectHelper>();
        scrollRectHelper.indexChangeDelegate += ShowGunPower;

        XJEventManager.Instance.AddListener(XJEventType.IAP_EVENT, OnPurchaseEnd);

        XJEventManager.Instance.AddListener(XJEventType.WatchAds_End, WatchAdsFinish);
    }

    void OnDisable()
    {
        scrollRectHelper.indexChangeDelegate -= ShowGunPower;

        XJEventManager.Instance.RemoveListener(XJEventType.IAP_EVENT, OnPurchaseEnd);

        XJEventManager.Instance.RemoveListener(XJEventType.WatchAds_End, WatchAdsFinish);
    }

    public void OnPurchaseEnd(object sender, EventArgs args)
    {
        // Assumes every IAP_EVENT carries IapEventArgs; any other args type would throw on this
        // cast.
        IapEventArgs eventArgs = (IapEventArgs)args;

        // Only a successful purchase of the product last bound by ShowGunPower counts.
        // ShowGunPower set that product's productId to the gun id, which is why productId can key
        // gunDataDictionary here.
        if (eventArgs.Success && eventArgs.IapProduct == currentIapProduct)
        {
            GameData.Instance.gunDataDictionary[eventArgs.IapProduct.productId].Own = true;
            ShowGunPower();
        }
    }
    public void WatchAdsFinish(object sender, System.EventArgs args)
    {
        // Only redraws the panel for the current scroll index.
        ShowGunPower();
    }

    #region Function
    //根据ScrollRect更改下面显示的枪械信息
    private void ShowGunPower()
    {
        int index = scrollRectHelper.CurrentIndex;
        // An index outside the list, such as -1 or Count, leaves the previous display as it was.
        if (index < 0 || index >= gunDataList.Count)
        {
            return;
        }
        gunInfo = gunDataList[index];

        if (gunInfo.id == GameData.Instance.profileData.CurrentGunId)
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
        damageProgressBar.fillAmount = gunInfo.attackValue * 1.0f / globalData.attackMax;
        damageValue.text = gunInfo.attackValue + "";

        weightProgressBar.fillAmount = gunInfo.capasity * 1.0f / globalData.gunCapacityMax;
        weightValue.text = gunInfo.capasity + "";

        capabilityProgressBar.fillAmount = gunInfo.drawGunTime / globalData.drawGunMax;
        capabilityValue.text = gunInfo.drawGunTime + "";

        fireRateProgressBar.fillAmount = gunInfo.fireRate / globalData.fireRateMax;
        fireRateValue.text = gunInfo.fireRate + "";

        //名称
        gunNameText.text = gunInfo.gunName;
        // All four buttons are hidden first and only those added below are shown again, so no
        // button from the previous gun stays visible.
        buttonTransformList.Clear();
        buttonIab.gameObject.SetActive(false);
        buttonCoin.gameObject.SetActive(false);
        buttonChose.gameObject.SetActive(false);
        buttonAds.gameObject.SetActive(false);

        // An owned gun shows only the equip button. Otherwise, each purchase route adds a button
        // if it has a positive cost or an in-app id other than "-1". A gun with no route shows no
        // button.
        if (gunInfo.Own)
        {
            buttonTransformList.Add(buttonChose.transform);
        }
        else
        {
            if (gunInfo.goldCost > 0)
            {
                buttonCoin.coinText.text = gunInfo.goldCost + "";
                buttonTransformList.Add(buttonCoin.transform);
                GoldBuyGun();
            }
            if (gunInfo.objectType == ZendaRaObjectType.Gun && gunInfo.iapProductId != "-1")
            {
                // Retags the shared product entry as a gun product carrying this gun's id, which
                // OnPurchaseEnd uses as the dictionary key, and makes it the product whose
                // purchases count.
                GameData.Instance.iapProductDataDictionary[gunInfo.iapProductId].iapProductType = IapProductType.Gun;
                GameData.Instance.iapProductDataDictionary[gunInfo.iapProductId].productId = gunInfo.id;
                buttonIab.Init(GameData.Instance.iapProductDataDictionary[gunInfo.iapProductId]);
                currentIapProduct = GameData.Instance.iapProductDataDictionary[gunInfo.iapProductId];
                buttonTransformList.Add(buttonIab.transform);
            }
            if (gunInfo.adsCount > 0)
            {
                buttonTransformList.Add(buttonAds.transform);
                buttonAds.Init(gunInfo, GameCashType.AdsPoint, UnlockGun);
            }
        }

        //按钮位置
        int buttonCount = buttonTransformList.Count;
        // One button goes to x 0, two to -144 and 144, three to -200, 0 and 200, keeping y and z;
        // with zero buttons all stay hidden.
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
            buttonTransformList[2].localPosition = new Vector3(pos5, buttonTransformList[2].localPosition.y, buttonTransformList[2].localPosition.z);
        }
    }
    /// <summary>
    /// Set by the last ShowGunPower call that had an in-app route; OnPurchaseEnd ignores purchases
    /// of any other product.
    /// </summary>
    private IapProduct currentIapProduct;
    public void GetIndexByGunId()
    {

        // Does not stop at a match, so each gun whose id equals gunId repositions and
        // re-initialises the scroll helper; with no match nothing happens. Needs Init and OnEnable
        // to have run.
        for (int i = 0; i < gunDataList.Count; i++)
        {
            if (gunDataList[i].id == gunId)
            {
                scrollRectHelper.SetStartPosition(i);
                scrollRectHelper.Init();
            }
        }
    }
    #endregion
}
