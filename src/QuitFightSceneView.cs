/*
 * Asks the player to confirm leaving the fight scene. Confirm resumes time, loads the home scene
 * in ChooseModeView mode, sets profileData.Round to 0 and writes 0 to the "isExitNormal"
 * preference; cancel pops this context to go back to the view beneath it, such as LoseView3 or
 * PauseView. The view is activated on entry and destroyed on exit.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;
using ZendaRa;

public class QuitFightSceneContext:BaseContext
{
	public QuitFightSceneContext () : base (Singleton<UIManager>.Instance.GetUIType ("QuitFightSceneView"))
	{

	}
}

public class QuitFightSceneView : BaseView
{
	private Button confirm;
	private Button cancel;
	private Text describe;
	private Text confirmText;
	private Text cancelText;

	public override void InitOnce ()
	{
		base.InitOnce ();
		confirm = transform.Find ("bg/confirm").GetComponent<Button>();
		cancel = transform.Find("bg/cancel").GetComponent<Button>();
		confirmText = transform.Find ("bg/confirm/Text (1)").GetComponent<Text>();
		// The cancel label sits under a child named "Text (2)", not "Text (1)" as on confirm.
		cancelText = transform.Find ("bg/cancel/Text (2)").GetComponent<Text>();
		describe = transform.Find ("bg/Text").GetComponent<Text>();

		confirmText.text = LTLocalization.GetText("48");
		cancelText.text = LTLocalization.GetText("49");
		describe.text = LTLocalization.GetText("47");

		confirm.onClick.AddListener(()=>{
			AudioManager.Instance.PlayTone(ToneType.ButtonClick);
			TimeManager.Instance.UnPause(true);
			SMSceneManager.Instance.LoadScreen(SceneType.HOMESCENE);
			HomeSceneManager.enterHomeSceneMode = EnterHomeSceneMode.ChooseModeView;
			// Round is reset only on this confirmed exit; cancelling leaves it untouched.
			GameData.Instance.profileData.Round = 0;
			PlayerPrefs.SetInt("isExitNormal",0);
		});

		cancel.onClick.AddListener(()=>{
			AudioManager.Instance.PlayTone(ToneType.ButtonClick);
			Singleton<ContextManager>.Instance.Pop();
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
