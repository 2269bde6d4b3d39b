/*
 * Rate-us dialog. InitOnce finds its buttons and texts, fills them with localized strings by key
 * and wires three clicks. Confirm calls Utility.RateUs and leaves the dialog open, cancel pops the
 * context, and the tick box flips ZendaRaFramework's AllowRateusPopup flag and shows or hides the
 * duihao checkmark to match. OnEnter activates the view and OnExit destroys it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using ZendaRa;

public class RateUsView :BaseView
{
    private Button yes;
    private Button no;
    private Button tickCheck;
    private Text yesText;
    private Text noText;
    private Text tips;
    private Text describe;

    public override void InitOnce()
    {

        yes = transform.Find("bg/confirm").GetComponent<Button>();
        no = transform.Find("bg/cancel").GetComponent<Button>();
        // The tick box is a plain Button; its checked look is the duihao child, which the click
        // handler switches.
        tickCheck = transform.Find("bg/checkTick").GetComponent<Button>();
        yesText = transform.Find("bg/confirm/Text").GetComponent<Text>();
        noText = transform.Find("bg/cancel/Text").GetComponent<Text>();
        describe = transform.Find("bg/Text").GetComponent<Text>();
        tips = transform.Find("bg/checkTick/Text").GetComponent<Text>();

        yesText.text = LTLocalization.GetText("48");
        noText.text = LTLocalization.GetText("49");
        describe.text = LTLocalization.GetText("26");
        tips.text = LTLocalization.GetText("68");
        yes.onClick.AddListener(delegate()
        {
            AudioManager.Instance.PlayTone(ToneType.ButtonClick);            
            Utility.RateUs();
        });
        no.onClick.AddListener(delegate ()
        {
            AudioManager.Instance.PlayTone(ToneType.ButtonClick);
            Singleton<ContextManager>.Instance.Pop();
        });
        tickCheck.onClick.AddListener(delegate ()
        {
            AudioManager.Instance.PlayTone(ToneType.ButtonClick);
            // The flag is read back after flipping it, so the checkmark follows the value just
            // stored: shown when popups are allowed, hidden when not.
            ZendaRaFramework.Instance.AllowRateusPopup = (!ZendaRaFramework.Instance.AllowRateusPopup);               
            if (ZendaRaFramework.Instance.AllowRateusPopup)
            {                
                transform.Find("bg/checkTick/duihao").gameObject.SetActive(true);
            }
            else
            {
                transform.Find("bg/checkTick/duihao").gameObject.SetActive(false);
            }
        });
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
}
