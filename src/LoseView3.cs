/*
 * Shows a defeat panel that offers a revive: when the profile has no lives left it shows an in-app
 * purchase button for the first entry of GameData.liveDataList, otherwise a button that spends one
 * life and reloads the fight scene in endless mode. The view listens for IAP_EVENT between
 * OnEnable and OnDisable; a successful purchase of product id "1000" adds one life and calls
 * RefreshView to switch from the purchase button to the use button. Quit resumes time and pushes
 * QuitFightSceneContext over this view instead of leaving directly.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections.Generic;
using ZendaRa;

public class LoseContext3:BaseContext
{
	public LoseContext3 () : base (Singleton<UIManager>.Instance.GetUIType ("LoseView3"))
	{

	}
}

public class LoseView3 : BaseView
{
	private Button quit;
	private Button useRelive;
	private Image gray;
	/// <summary>
	/// Cached from GameData in InitOnce; RefreshView reads its first element to pick the product
	/// shown on the purchase button.
	/// </summary>
	private List<LiveData> liveDataList;
	private Text title;
	private ButtonIap buttonIap;
	private Text buyReliveText;
	private Text quitText;
	private Text useReliveText;

	/// <summary>
	/// Subscription is tied to the GameObject's active period, and Unity also calls OnDisable when
	/// the object is destroyed, so the handler is removed on exit.
	/// </summary>
	void OnEnable(){
		Singleton<XJEventManager>.Instance.AddListener (XJEventType.IAP_EVENT, success);
	}

	void OnDisable(){
		Singleton<XJEventManager>.Instance.RemoveListener (XJEventType.IAP_EVENT, success);
	}

	/// <summary>
	/// The args are cast to IapEventArgs without a check, so every IAP_EVENT raise must pass that
	/// type.
	/// </summary>
	private void success (object sender, System.EventArgs args)
	{
		IapEventArgs eventArgs = (IapEventArgs)args;
	
		// Failed purchases and other product ids leave Lives and the view unchanged.
		if (eventArgs.Success && eventArgs.IapProduct.id == "1000") {
			GameData.Instance.profileData.Lives += 1;
			RefreshView ();
		}
	}

	/// <summary>
	/// Example: with Lives at 0 the purchase button is shown and initialised from
	/// iapProductDataDictionary; with Lives at 2 the use button is shown, and clicking it leaves
	/// Lives at 1.
	/// </summary>
	private void RefreshView(){
		if (GameData.Instance.profileData.Lives <= 0) {
			buyReliveText.text = LTLocalization.GetText ("60");
			buttonIap.gameObject.SetActive (true);
			useRelive.gameObject.SetActive (false);
			buttonIap.Init (GameData.Instance.iapProductDataDictionary[liveDataList[0].iapProductId]);
		} else {
			buttonIap.gameObject.SetActive (false);
			useRelive.gameObject.SetActive (true);
			useReliveText.text = LTLocalization.GetText ("20");
			// The life is deducted after LoadScreen is requested, and the "isExitNormal"
			// preference is then set to 0.
			useRelive.onClick.AddListener (()=>{
				TimeManager.Instance.UnPause(true);
				AudioManager.Instance.PlayTone(ToneType.ButtonClick);
				GameData.Instance.gameMode = GameMode.EndlessGame;
				SMSceneManager.Instance.LoadScreen(SceneType.FIGHTSCENE);
				GameData.Instance.profileData.Lives -= 1;
				PlayerPrefs.SetInt("isExitNormal",0);
			});
		}
	}

	public override void InitOnce ()
	{
		base.InitOnce ();
		useRelive = transform.Find ("bg/useRelive").GetComponent<Button>();
		buttonIap = transform.Find("bg/buyRelive").GetComponent<ButtonIap>();
		quit = transform.Find("bg/quit").GetComponent<Button>();
		liveDataList = GameData.Instance.liveDataList;
		title = transform.Find ("bg/Text").GetComponent<Text>();
		buyReliveText = transform.Find ("bg/buyRelive/Text (1)").GetComponent<Text>();
		quitText = transform.Find ("bg/quit/Text (1)").GetComponent<Text>();
		useReliveText = transform.Find ("bg/useRelive/Text (1)").GetComponent<Text>();

		title.text = LTLocalization.GetText("56");
		quitText.text = LTLocalization.GetText("59");

		// Must run after all field lookups and liveDataList are set, since RefreshView reads
		// them.
		RefreshView ();

		// Quit does not leave the scene itself; the pushed confirmation view handles leaving or
		// going back.
		quit.onClick.AddListener(()=>{
			TimeManager.Instance.UnPause(true);
			AudioManager.Instance.PlayTone(ToneType.ButtonClick);
			Singleton<ContextManager>.Instance.Push(new QuitFightSceneContext());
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
