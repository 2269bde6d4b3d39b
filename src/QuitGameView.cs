/*
 * Confirmation dialog for quitting. InitOnce finds the buttons and texts under bg, fills them with
 * localized strings looked up by key and wires the two clicks. Confirm plays the click tone and
 * kills the current process at once; cancel plays the tone and pops the context stack. OnEnter
 * activates the view, and OnExit destroys its GameObject.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Diagnostics;
using UnityEngine.Events;
using ZendaRa;

public class QuitGameView: BaseView
{
    
    private Button quitYes;
    private Button quitNo;
    private Text describe;
    private Text quitYesText;
    private Text quitNoText;

    public override void InitOnce()
    {
        base.InitOnce();
        quitYes = transform.Find("bg/confirm").GetComponent<Button>();
        quitNo = transform.Find("bg/cancel").GetComponent<Button>();
        describe = transform.Find("bg/Text").GetComponent<Text>();
        quitYesText = transform.Find("bg/confirm/Text").GetComponent<Text>();
        quitNoText = transform.Find("bg/cancel/Text").GetComponent<Text>();
       
        describe.text = LTLocalization.GetText("67");
        quitYesText.text = LTLocalization.GetText("48");
        quitNoText.text = LTLocalization.GetText("49");
        quitYes.onClick.AddListener(delegate()
        {
            AudioManager.Instance.PlayTone(ToneType.ButtonClick);
            // Kill forces the process to end immediately, so no later code or frame runs after
            // this call.
            Process.GetCurrentProcess().Kill();
        });
        quitNo.onClick.AddListener(delegate ()
        {
            AudioManager.Instance.PlayTone(ToneType.ButtonClick);
            Singleton<ContextManager>.Instance.Pop();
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
        // The view is destroyed on exit rather than hidden.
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
