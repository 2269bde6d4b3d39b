/*
 * Shows a hint panel with the player's current character icon and gun icon, and resumes play when
 * continue is pressed. InitOnce reads the current character and gun ids from the profile, looks
 * each up in GameData's dictionaries and loads its sprite from Resources by iconName. The continue
 * handler pops this context and then calls TimeManager.TogglePause(false).
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using ZendaRa;

public class QuickGameHintContext:BaseContext
{
	public QuickGameHintContext() : base(Singleton<UIManager>.Instance.GetUIType("QuickGameHintView"))
	{

	}
}
	
public class QuickGameHintView : BaseView
{
	private Button continueButton;
	private Image player;
	private Image gunImage;
	private Text attackText;
	private Text defenseText;
	private Text liveText;

	public override void InitOnce (){
		base.InitOnce ();
		continueButton = transform.Find ("continue").GetComponent<Button> ();
		player = transform.Find ("bg/playerIcon").GetComponent<Image> ();
		gunImage = transform.Find ("bg/gun").GetComponent<Image> ();
		attackText = transform.Find ("bg/goods/attack").GetComponent<Text> ();
		defenseText = transform.Find ("bg/goods/defense").GetComponent<Text> ();
		liveText = transform.Find ("bg/goods/live").GetComponent<Text> ();

		// The profile id is used directly as the key, so it must be present in
		// characterDataDictionary; the gun id below has the same requirement for
		// gunDataDictionary.
		string characterId = GameData.Instance.profileData.CurrentCharacterId;
		CharacterData characterData = GameData.Instance.characterDataDictionary [characterId];
		// Resources.Load returns null when no Sprite exists at that path, which leaves the Image
		// without a sprite.
		player.sprite = Resources.Load<Sprite> (characterData.iconName);

		string gunId = GameData.Instance.profileData.CurrentGunId;
		GunData gunData = GameData.Instance.gunDataDictionary [gunId];
		gunImage.sprite = Resources.Load<Sprite> (gunData.iconName);

		// The context is popped first and time is resumed after it.
		continueButton.onClick.AddListener (() => {
			AudioManager.Instance.PlayTone (ToneType.ButtonClick);
			Singleton<ContextManager>.Instance.Pop ();
			TimeManager.Instance.TogglePause (false);
		}); 
	}

	public override void OnEnter (BaseContext context)
	{
		base.OnEnter(context);
		this.gameObject.SetActive (true);
	}

	public override void OnExit (BaseContext context)
	{
		base.OnExit(context);
		GameObject.Destroy (this.gameObject);
	}

	public override void OnPause (BaseContext context)
	{
		base.OnPause(context);
	}

	public override void OnResume (BaseContext context)
	{
		base.OnResume(context);
	}
}
