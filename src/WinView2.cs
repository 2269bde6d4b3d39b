/*
 * Builds a victory screen that applies cached experience and coins, animates the experience bar
 * and offers an ad that triples the coins, as in the other win view. It also counts a finished
 * round, submits the round as a score, and offers a retreat button that reloads the fight scene in
 * endless mode. All setup in InitOnce writes to shared GameData, so every call reapplies the
 * rewards and the round increment.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Assertions.Must;
using ZendaRa;

public class WinContext2 : BaseContext
{
    public WinContext2() : base(Singleton<UIManager>.Instance.GetUIType("WinView2"))
    {
    }
}

public class WinView2 : BaseView
{
    private Button doubleRewards;
    private Button confirm;
    private Button retreat;
    private Image expImage, player;
    private ButtonWatchAds ads;
    private Action successEvent;
    private Action levelUpEvent;
    private int exp;
    private Transform levelUp;
    private GameObject backgroundLight;
    private ExpProgressBar bar;
    /// <summary>
    /// roundCount is raised only in InitOnce and starts at zero on a new instance.
    /// </summary>
    private int lv, roundCount;
    private Text addExp, lvText, addCoinCount, title, confirmText, retreatText;

    private void OnEnable()
    {
        successEvent += Success;
        levelUpEvent += LevelUp;
    }

    private void OnDisable()
    {
        successEvent -= Success;
        levelUpEvent -= LevelUp;
    }

    /// <summary>
    /// Plays the level-up effect and sound, then advances the zero-based level; lv 4 becomes 5 and
    /// the label reads "LV6".
    /// </summary>
    private void LevelUp()
    {
        ParticleManager.Instance.PlayEffect(ParticleType.Level_up, levelUp.position, null, 1);
        AudioManager.Instance.PlayTone(ToneType.levelup);
        lv += 1;
        lvText.text = "LV" + (lv + 1);
    }

    /// <summary>
    /// Coins were added once in InitOnce, so two more times the cache brings the total to three;
    /// CoinCache 20 gives Gold +20 then +40 and the label "+60". Disabling and graying the ad
    /// button stops a second claim from it.
    /// </summary>
    private void Success()
    {
        addCoinCount.text = "+" + 3 * GameData.Instance.dataUnion.CoinCache;

        GameData.Instance.profileData.Gold += GameData.Instance.dataUnion.CoinCache * 2;
        FightView.Instance.goldPanel.Play(GameData.Instance.dataUnion.CoinCache,
            GameData.Instance.dataUnion.CoinCache * 3);
        ads.button.enabled = false;
        ads.transform.GrayImage(true);
        ads.transform.GrayText(true);
    }

    public override void InitOnce()
    {
        base.InitOnce();
        // Stores 0 under the isExitNormal preference; Round then advances by one on each InitOnce.
        PlayerPrefs.SetInt("isExitNormal", 0);
        GameData.Instance.profileData.Round += 1;
        doubleRewards = transform.Find("bg/doubleRewards").GetComponent<Button>();
        ads = transform.Find("bg/doubleRewards").GetComponent<ButtonWatchAds>();
        confirm = transform.Find("bg/confirm").GetComponent<Button>();
        expImage = transform.Find("bg/bloodExpUp").GetComponent<Image>();
        addExp = transform.Find("bg/addExp").GetComponent<Text>();
        lvText = transform.Find("bg/lv").GetComponent<Text>();
        addCoinCount = transform.Find("bg/addCoin/addCoinCount").GetComponent<Text>();
        player = transform.Find("bg/playerIcon").GetComponent<Image>();
        levelUp = transform.Find("bg/Level_up");
        bar = transform.Find("bg/bloodExpUp").GetComponent<ExpProgressBar>();
        retreat = transform.Find("bg/retreat").GetComponent<Button>();

        backgroundLight = GameObject.Find("bg/Background_light");

        title = transform.Find("bg/Text").GetComponent<Text>();
        confirmText = transform.Find("bg/confirm/Text (4)").GetComponent<Text>();
        retreatText = transform.Find("bg/retreat/Text (5)").GetComponent<Text>();

        title.text = LTLocalization.GetText("51");
        confirmText.text = LTLocalization.GetText("48");
        retreatText.text = LTLocalization.GetText("55");

        var characterId = GameData.Instance.profileData.CurrentCharacterId;
        var characterData = GameData.Instance.characterDataDictionary[characterId];

        lv = characterData.ExpToLevel();
        lvText.text = "LV" + (lv + 1);

        Debug.Log(characterData.GetTotalExp());
        var expId = characterData.expId;
        var expData = GameData.Instance.expDataDictionary[expId];

        // Gains past GetTotalExp are clamped: ExpCache becomes the room left and is written back,
        // e.g. total 500, current 480, cache 60 gives cache 20. LevelUp runs once directly if any
        // gain remains, and the bar ends at 0.9999f with the crossed-level count as its first
        // argument.
        if (characterData.CurrentExp + GameData.Instance.dataUnion.ExpCache >= characterData.GetTotalExp())
        {
            GameData.Instance.dataUnion.ExpCache =
                characterData.GetTotalExp() - characterData.CurrentExp;

            if (GameData.Instance.dataUnion.ExpCache > 0)
            {
                LevelUp();
            }

            characterData.CurrentExp += GameData.Instance.dataUnion.ExpCache;
            exp = characterData.CurrentExp;
            Debug.Log(characterData.ExpToLevel(exp)+"   "+exp +"  "+characterData.ExpToLevel((exp - GameData.Instance.dataUnion.ExpCache)));
            bar.InitAndPlay(characterData.ExpToLevel(exp) - characterData.ExpToLevel((exp - GameData.Instance.dataUnion.ExpCache)),
                characterData.GetPercentByExp(exp - GameData.Instance.dataUnion.ExpCache,
                    GameData.Instance.dataUnion.ExpCache == 0 ? true : false),
                0.9999f, 4, levelUpEvent);
        }
        else
        {
            // Below the cap the bar animates from the old total's percent to the new total's.
            characterData.CurrentExp += GameData.Instance.dataUnion.ExpCache;
            exp = characterData.CurrentExp;
            bar.InitAndPlay(characterData.ExpToLevel(exp) - characterData.ExpToLevel((exp - GameData.Instance.dataUnion.ExpCache)),
                characterData.GetPercentByExp(exp - GameData.Instance.dataUnion.ExpCache, false),
                characterData.GetPercentByExp(exp, false),
                4, levelUpEvent);
        }

        addExp.text = "+" + GameData.Instance.dataUnion.ExpCache;
        player.sprite = Resources.Load<Sprite>("Texture/character/" + characterData.iconName);
        addCoinCount.text = "+" + GameData.Instance.dataUnion.CoinCache;
        GameData.Instance.profileData.Gold += GameData.Instance.dataUnion.CoinCache;

        // Submits through PluginManager only when Round exceeds the highest value seen by this
        // instance; on a fresh instance any positive Round qualifies, e.g. Round 7 sets roundCount
        // to 7 and submits 7.
        if (GameData.Instance.profileData.Round > roundCount)
        {
            roundCount = GameData.Instance.profileData.Round;
            PluginManager.Instance.SubmitScore(GameData.Instance.profileData.Round);
        }

        // The ad's success callback raises successEvent, which runs Success.
        ads.Init("53", () => { successEvent.Invoke(); });

        confirm.onClick.AddListener(() =>
        {
            AudioManager.Instance.PlayTone(ToneType.ButtonClick);
            backgroundLight.SetActive(false);
            SMSceneManager.Instance.LoadScreen(SceneType.HOMESCENE);
            HomeSceneManager.enterHomeSceneMode = EnterHomeSceneMode.ChooseModeView;
        });

        // Retreat hides the background light like confirm, reloads the fight scene and sets the
        // shared game mode to EndlessGame.
        retreat.onClick.AddListener(() =>
        {
            AudioManager.Instance.PlayTone(ToneType.ButtonClick);
            backgroundLight.SetActive(false);
            SMSceneManager.Instance.LoadScreen(SceneType.FIGHTSCENE);
            GameData.Instance.gameMode = GameMode.EndlessGame;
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
        // Destroying the view on exit also runs OnDisable, detaching Success and LevelUp from the
        // delegates.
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
