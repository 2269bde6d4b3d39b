/*
 * Purchase dialog for removing ads. InitOnce localizes the description and wires close to pop the
 * context, OnEnter binds the buy button to product 1000 from GameData's IAP table, and the view
 * listens for IAP events while it is enabled. A successful event for that product calls
 * PluginManager.SetDontShowAds. OnExit destroys the view.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using ZendaRa;

public class RemoveAdsView : BaseView
{

    private ButtonIap removeAdsIap;
    private Button closeButton;
    private Text describe;
    public override void InitOnce()
    {
        base.InitOnce();
        removeAdsIap = transform.Find("bg/buy").GetComponent<ButtonIap>();
        closeButton = transform.Find("bg/close").GetComponent<Button>();
        describe = transform.Find("bg/describe").GetComponent<Text>();
       

        describe.text = LTLocalization.GetText("74");

        closeButton.onClick.AddListener(CloseView);
    }

    private void CloseView()
    {
        Singleton<ContextManager>.Instance.Pop();
    }

    private void OnEnable()
    {
        // Subscribing in OnEnable and unsubscribing in OnDisable detaches the handler whenever the
        // view is disabled or destroyed.
        Singleton<XJEventManager>.Instance.AddListener(XJEventType.IAP_EVENT, SuccessEvent);
    }
    private void OnDisable()
    {
        Singleton<XJEventManager>.Instance.RemoveListener(XJEventType.IAP_EVENT, SuccessEvent);
    }

    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);
        // Indexing the dictionary throws KeyNotFoundException if product 1000 is absent.
        removeAdsIap.Init(GameData.Instance.iapProductDataDictionary["1000"]);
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

    private void SuccessEvent(object sender, EventArgs args)
    {
        // Direct cast: IAP_EVENT must be raised with IapEventArgs, or this throws
        // InvalidCastException.
        IapEventArgs iap = (IapEventArgs)args;
        if (iap.Success && iap.IapProduct.id == "1000")
        {
            PluginManager.Instance.SetDontShowAds();
        }
    }

}
