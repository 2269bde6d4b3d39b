/*
 * Builds a defeat panel with three buttons, each of which plays the click tone, asks
 * SMSceneManager to load the home scene and stores an EnterHomeSceneMode value in the static
 * HomeSceneManager.enterHomeSceneMode. InitOnce resolves child objects by fixed hierarchy paths
 * and fills their labels from LTLocalization. The view activates its GameObject on OnEnter and
 * destroys it on OnExit, so each showing needs a fresh instance.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using ZendaRa;

public class LoseView1 : BaseView
{
	private Button quit;
	private Button buyEquipment;
	private Button buyHero;
	private Text quitText;
	private Text buyEquipmentText;
	private Text buyHeroText;
	private Text title;

	public override void InitOnce ()
	{
		base.InitOnce ();
		// Paths are relative to this view's transform; if a child is renamed, Find returns null
		// and GetComponent throws, so the prefab hierarchy and these strings must change together.
		quit = transform.Find ("bg/quit").GetComponent<Button>();
		buyEquipment = transform.Find("bg/buyEquipment").GetComponent<Button>();
		buyHero = transform.Find("bg/buyHero").GetComponent<Button>();
		quitText = transform.Find ("bg/quit/Text").GetComponent<Text>();
		buyEquipmentText = transform.Find("bg/buyEquipment/Text").GetComponent<Text>();
		buyHeroText = transform.Find("bg/buyHero/Text").GetComponent<Text>();
		title = transform.Find ("bg/Text").GetComponent<Text>();

		quitText.text = LTLocalization.GetText("59");
		buyEquipmentText.text = LTLocalization.GetText("57");
		buyHeroText.text = LTLocalization.GetText("58");
		title.text = LTLocalization.GetText("56");

		// Quit stores ChooseModeView before requesting the load, while the two buy handlers store
		// their mode after the LoadScreen call.
		quit.onClick.AddListener(()=>{
			AudioManager.Instance.PlayTone(ToneType.ButtonClick);
			HomeSceneManager.enterHomeSceneMode = EnterHomeSceneMode.ChooseModeView;
			SMSceneManager.Instance.LoadScreen(SceneType.HOMESCENE);
		});

		buyEquipment.onClick.AddListener(()=>{
			AudioManager.Instance.PlayTone(ToneType.ButtonClick);
			SMSceneManager.Instance.LoadScreen(SceneType.HOMESCENE);
			HomeSceneManager.enterHomeSceneMode = EnterHomeSceneMode.HomeView_helmet;
		});

		buyHero.onClick.AddListener(()=>{
			AudioManager.Instance.PlayTone(ToneType.ButtonClick);
			SMSceneManager.Instance.LoadScreen(SceneType.HOMESCENE);
			HomeSceneManager.enterHomeSceneMode = EnterHomeSceneMode.HomeView_character;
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
		// Destroying rather than hiding means the lookups and listeners made in InitOnce go away
		// with the object.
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
