/*
 * Implements the in-fight pause menu with music and sound toggles, a close button and an exit
 * button. InitOnce calls Init to look up the children, set localized labels and show the current
 * audio state, then Register to hook the click handlers, so handlers are attached after every
 * field is assigned. A toggle flips the AudioManager status and redraws its row; close pops the
 * context, and OnExit resumes time before destroying the view. Exit pushes the quit confirmation
 * in endless mode, or otherwise resumes time and loads the home scene in ChooseModeView mode.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;
using ZendaRa;

public class PauseContext:BaseContext
{
	public PauseContext () : base (Singleton<UIManager>.Instance.GetUIType ("PauseView"))
	{

	}
}

public class PauseView : BaseView
{
	private Button music;
	private Button sound;
	private Button exit;
	private Button close;

	private Text musicText;
	private Text soundText;
	private Text exitText;
	private Text title;
	public override void InitOnce ()
	{
		base.InitOnce ();
		Init ();
		Register ();
	}

	public override void OnEnter(BaseContext context){
		base.OnEnter(context);
	}

	public override void OnExit(BaseContext context){
		base.OnExit(context);

		// Because the unpause sits in OnExit, leaving through Pop from the close button resumes
		// time without OnClickClose doing it.
		TimeManager.Instance.UnPause(true);

		GameObject.Destroy(this.gameObject);
	}

	public override void OnPause(BaseContext context){
		base.OnPause(context);
	}

	public override void OnResume(BaseContext context){
		base.OnResume(context);		
	}

	void OnClickMusic(){
		AudioManager.Instance.PlayTone(ToneType.ButtonClick);

		// RefreshMusicStatus reads the property back from AudioManager, so the row shows whatever
		// value the property holds after the flip.
		AudioManager.Instance.MusicStatus = !AudioManager.Instance.MusicStatus;

		RefreshMusicStatus ();
	}

	void OnClickSound(){
		AudioManager.Instance.PlayTone(ToneType.ButtonClick);

		AudioManager.Instance.SoundStatus = !AudioManager.Instance.SoundStatus;
	
		RefreshSoundStatus ();
	}

	void OnClickClose(){
		AudioManager.Instance.PlayTone(ToneType.ButtonClick);

		Singleton<ContextManager>.Instance.Pop();
	}

	void OnClickExit(){
		AudioManager.Instance.PlayTone(ToneType.ButtonClick);

		// Endless mode asks for confirmation through QuitFightSceneContext, whose confirm button
		// also resets Round and sets isExitNormal; other modes go straight to the home scene.
		if(GameData.Instance.gameMode == GameMode.EndlessGame){
			Singleton<ContextManager>.Instance.Push (new QuitFightSceneContext());
		}
		else{
			TimeManager.Instance.UnPause(true);

			SMSceneManager.Instance.LoadScreen(SceneType.HOMESCENE);

			HomeSceneManager.enterHomeSceneMode = EnterHomeSceneMode.ChooseModeView;
		}
	}

	private void Init(){
		music = transform.Find ("bg/music").GetComponent<Button> ();
		sound = transform.Find ("bg/sound").GetComponent<Button> ();
		close = transform.Find ("bg/close").GetComponent<Button> ();
		exit = transform.Find ("bg/exit").GetComponent<Button> ();

		musicText = transform.Find ("bg/music/Text").GetComponent<Text> ();
		soundText = transform.Find ("bg/sound/Text").GetComponent<Text> ();
		exitText = transform.Find ("bg/exit/Text").GetComponent<Text> ();

		title = transform.Find("bg/title/Text").GetComponent<Text> ();

		exitText.text = LTLocalization.GetText ("59");
		title.text = LTLocalization.GetText ("42");

		// Called here so both rows match the stored audio state the first time the view is shown,
		// before any click.
		RefreshMusicStatus ();
		RefreshSoundStatus ();
	}

	private void Register(){
		music.onClick.AddListener (OnClickMusic);
		sound.onClick.AddListener (OnClickSound);
		exit.onClick.AddListener (OnClickExit);
		close.onClick.AddListener (OnClickClose);
	}

	private void RefreshSoundStatus(){
		if (AudioManager.Instance.SoundStatus) {
			// The label joins two localized strings with a colon, picking key "44" or "45" by
			// state, and the soundOn and soundOff children are switched so exactly one of them is
			// active.
			soundText.text = LTLocalization.GetText ("24") + ":" + LTLocalization.GetText ("44");
			transform.Find ("bg/sound/soundOn").gameObject.SetActive (true);
			transform.Find ("bg/sound/soundOff").gameObject.SetActive (false);
		} else {
			soundText.text = LTLocalization.GetText ("24") + ":" + LTLocalization.GetText ("45");

			transform.Find ("bg/sound/soundOn").gameObject.SetActive (false);
			transform.Find ("bg/sound/soundOff").gameObject.SetActive (true);
		}
	}

	/// <summary>
	/// Same pattern as RefreshSoundStatus, using key "23" and the musicOn and musicOff children.
	/// </summary>
	private void RefreshMusicStatus(){
		if (AudioManager.Instance.MusicStatus) {
			musicText.text = LTLocalization.GetText ("23") + ":" + LTLocalization.GetText ("44");

			transform.Find ("bg/music/musicOn").gameObject.SetActive (true);
			transform.Find ("bg/music/musicOff").gameObject.SetActive (false);
		} else {
			musicText.text = LTLocalization.GetText ("23") + ":" + LTLocalization.GetText ("45");

			transform.Find ("bg/music/musicOn").gameObject.SetActive (false);
			transform.Find ("bg/music/musicOff").gameObject.SetActive (true);
		}
	}
}
