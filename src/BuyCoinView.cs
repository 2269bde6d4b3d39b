/*
 * Shows a coin shop of five fixed slots and credits gold when a purchase succeeds. InitOnce fills
 * slot k's price label and ButtonIap from shopDataList[k] and the product looked up by that
 * entry's iapProductId. The success handler matches a purchased product against the same five
 * lookups to pick the coin amount. The IAP listener exists only while the object is enabled, and
 * both a successful purchase and the close button leave by popping the context stack.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Assertions.Must;
using ZendaRa;

/// <summary>
/// Context that opens this view; the UI type is resolved by the name "BuyCoinView" through
/// UIManager when the context is constructed.
/// </summary>
public class BuyCoinContext : BaseContext
{
    public BuyCoinContext() : base(Singleton<UIManager>.Instance.GetUIType("BuyCoinView"))
    {
    }
}

public class BuyCoinView : BaseView
{
    IapProduct po;
    private IapProduct[] iapProductArray;
    private List<ShopData> shopData;
    private Text goldCount1, goldCount2, goldCount3, goldCount4, goldCount5;
    private ButtonIap buttonIap, buttonIap1, buttonIap2, buttonIap3, buttonIap4;
    private Button close;
    private Text title;

    private void OnEnable()
    {
        // Subscribing here pairs with the removal in OnDisable, which Unity also runs when OnExit
        // destroys the active object, so a destroyed view stops receiving purchase events.
        Singleton<XJEventManager>.Instance.AddListener(XJEventType.IAP_EVENT, success);
    }

    private void OnDisable()
    {
        Singleton<XJEventManager>.Instance.RemoveListener(XJEventType.IAP_EVENT, success);
    }

    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);
        gameObject.SetActive(true);
    }

    public override void OnExit(BaseContext context)
    {
        base.OnExit(context);
        Destroy(gameObject);
    }

    public override void OnPause(BaseContext context)
    {
        base.OnPause(context);
    }

    public override void OnResume(BaseContext context)
    {
        base.OnResume(context);
    }

    public override void InitOnce()
    {
        base.InitOnce();
        iapProductArray = GameData.Instance.iapProductArray;
        shopData = GameData.Instance.shopDataList;
        // Slot objects use Unity's duplicate naming, "Image", "Image (1)" up to "Image (4)", and
        // slot k reads shopDataList[k], so the list needs at least five entries or indexing
        // throws.
        goldCount1 = transform.Find("bg/Image/Text").GetComponent<Text>();
        goldCount2 = transform.Find("bg/Image (1)/Text").GetComponent<Text>();
        goldCount3 = transform.Find("bg/Image (2)/Text").GetComponent<Text>();
        goldCount4 = transform.Find("bg/Image (3)/Text").GetComponent<Text>();
        goldCount5 = transform.Find("bg/Image (4)/Text").GetComponent<Text>();
        goldCount1.text = GameData.Instance.shopDataList[0].coinCost.ToString();
        goldCount2.text = GameData.Instance.shopDataList[1].coinCost.ToString();
        goldCount3.text = GameData.Instance.shopDataList[2].coinCost.ToString();
        goldCount4.text = GameData.Instance.shopDataList[3].coinCost.ToString();
        goldCount5.text = GameData.Instance.shopDataList[4].coinCost.ToString();

        buttonIap = transform.Find("bg/Image/Button").GetComponent<ButtonIap>();
        buttonIap1 = transform.Find("bg/Image (1)/Button").GetComponent<ButtonIap>();
        buttonIap2 = transform.Find("bg/Image (2)/Button").GetComponent<ButtonIap>();
        buttonIap3 = transform.Find("bg/Image (3)/Button").GetComponent<ButtonIap>();
        buttonIap4 = transform.Find("bg/Image (4)/Button").GetComponent<ButtonIap>();

        // Each button gets the product found by its shop entry's iapProductId; an id missing from
        // the dictionary makes the indexer throw KeyNotFoundException.
        buttonIap.Init(GameData.Instance.iapProductDataDictionary[shopData[0].iapProductId]);
        buttonIap1.Init(GameData.Instance.iapProductDataDictionary[shopData[1].iapProductId]);
        buttonIap2.Init(GameData.Instance.iapProductDataDictionary[shopData[2].iapProductId]);
        buttonIap3.Init(GameData.Instance.iapProductDataDictionary[shopData[3].iapProductId]);
        buttonIap4.Init(GameData.Instance.iapProductDataDictionary[shopData[4].iapProductId]);
        close = transform.Find("bg/close").GetComponent<Button>();
        title = transform.Find("bg/title/Text").GetComponent<Text>();

        title.text = LTLocalization.GetText("7");


        // Closing plays the click tone and pops the context, the same exit taken after a
        // successful purchase.
        close.onClick.AddListener(() =>
        {
            AudioManager.Instance.PlayTone(ToneType.ButtonClick);
            Singleton<ContextManager>.Instance.Pop();
        });
    }


    /// <summary>
    /// Handler for IAP_EVENT; args is hard-cast, so an EventArgs of any other type throws
    /// InvalidCastException.
    /// </summary>
    void success(object sender, EventArgs args)
    {
        var iapE = (IapEventArgs) args;

        // A failed purchase changes nothing and leaves the shop open.
        if (iapE.Success)
        {
            // Slots are checked in order and the first whose product id matches adds its coinCost;
            // e.g. a match on slot 2 with coinCost 500 adds 500 to Gold. If no slot matches, no
            // gold is added but the view is still popped.
            if (iapE.IapProduct.id == GameData.Instance.iapProductDataDictionary[shopData[0].iapProductId].id)
            {
                GameData.Instance.profileData.Gold += shopData[0].coinCost;
            }
            else if (iapE.IapProduct.id == GameData.Instance.iapProductDataDictionary[shopData[1].iapProductId].id)
            {
                GameData.Instance.profileData.Gold += shopData[1].coinCost;
            }
            else if (iapE.IapProduct.id == GameData.Instance.iapProductDataDictionary[shopData[2].iapProductId].id)
            {
                GameData.Instance.profileData.Gold += shopData[2].coinCost;
            }
            else if (iapE.IapProduct.id == GameData.Instance.iapProductDataDictionary[shopData[3].iapProductId].id)
            {
                GameData.Instance.profileData.Gold += shopData[3].coinCost;
            }
            else if (iapE.IapProduct.id == GameData.Instance.iapProductDataDictionary[shopData[4].iapProductId].id)
            {
                GameData.Instance.profileData.Gold += shopData[4].coinCost;
            }
            
            Singleton<ContextManager>.Instance.Pop();
        }
    }
}
