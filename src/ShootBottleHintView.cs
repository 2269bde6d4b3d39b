/*
 * Shows a hint panel whose one wired control is a continue button that plays the click tone and
 * pops this context. Unlike QuickGameHintView, it never calls TimeManager, and OnExit destroys the
 * view's GameObject.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using ZendaRa;

public class ShootBottleHintContext:BaseContext
{
	public ShootBottleHintContext() : base(Singleton<UIManager>.Instance.GetUIType("ShootBottleHintView"))
	{

	}
}

public class ShootBottleHintView : BaseView
{
	private Button continueButton;

	public override void InitOnce (){
		base.InitOnce ();
		continueButton = transform.Find ("continue").GetComponent<Button> ();

		continueButton.onClick.AddListener (() => {
			AudioManager.Instance.PlayTone (ToneType.ButtonClick);
			Singleton<ContextManager>.Instance.Pop ();
		});
	}

	public override void OnEnter (BaseContext context)
	{
		base.OnEnter (context);
		this.gameObject.SetActive (true);
	}

	public override void OnExit (BaseContext context)
	{
		base.OnExit (context);
		GameObject.Destroy (this.gameObject);
	}

	public override void OnPause (BaseContext context)
	{
		base.OnPause (context);
	}

	public override void OnResume (BaseContext context)
	{
		base.OnResume (context);
	}
}
