/*
 * Declares a context that resolves the "LoseView2" UI type through UIManager, and a defeat panel
 * with two buttons that both return to the home scene. The replace-gun button selects
 * EnterHomeSceneMode.HomeView_gun and quit selects ChooseModeView, both set after LoadScreen is
 * called. As with LoseView1, the view activates its GameObject on entry and destroys it on exit.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using ZendaRa;

public class LoseContext2:BaseContext
{
	/// <summary>
	/// The view is chosen by the name string passed to UIManager.GetUIType.
	/// </summary>
	public LoseContext2 () : base (Singleton<UIManager>.Instance.GetUIType ("LoseView2"))
	{

	}
}

public class LoseView2 : BaseView
{
	private Button replaceGun;
	private Button quit;
	private Text title;
	private Text replaceGunText;
	private Text quitText;

	public override void InitOnce ()
	{
		base.InitOnce ();
		replaceGun = transform.Find ("bg/replaceGun").GetComponent<Button>();
		quit = transform.Find("bg/quit").GetComponent<Button>();
		// Label children in this prefab are named "Text (1)", unlike the "Text" children LoseView1
		// looks up.
		replaceGunText = transform.Find ("bg/replaceGun/Text (1)").GetComponent<Text>();
		quitText = transform.Find ("bg/quit/Text (1)").GetComponent<Text>();
		title = transform.Find ("bg/Text").GetComponent<Text>();

		quitText.text = LTLocalization.GetText("59");
		replaceGunText.text = LTLocalization.GetText("64");
		title.text = LTLocalization.GetText("56");

		replaceGun.onClick.AddListener(()=>{
			AudioManager.Instance.PlayTone(ToneType.ButtonClick);
			SMSceneManager.Instance.LoadScreen(SceneType.HOMESCENE);
			HomeSceneManager.enterHomeSceneMode = EnterHomeSceneMode.HomeView_gun;
		});

		quit.onClick.AddListener(()=>{
			AudioManager.Instance.PlayTone(ToneType.ButtonClick);
			SMSceneManager.Instance.LoadScreen(SceneType.HOMESCENE);
			HomeSceneManager.enterHomeSceneMode = EnterHomeSceneMode.ChooseModeView;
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
