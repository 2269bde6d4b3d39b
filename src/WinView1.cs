/*
 * Builds the victory screen: setup applies the run's cached experience and coins to the current
 * character and the profile, animates the experience bar, and offers an ad that triples the coin
 * reward. successEvent and levelUpEvent point at Success and LevelUp while the object is enabled;
 * the ad callback fires the first and the bar is handed the second. Confirm loads the home scene.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Assertions.Must;
using ZendaRa;

public class WinView1 : BaseView
{
    private Button doubleRewards;
    private Button confirm;
    private Image expImage, player;
    private ButtonWatchAds ads;
    private Action successEvent;
    private Action levelUpEvent;
    private int exp;
    private Transform levelUp;
    private GameObject backgroundLight;
    private ExpProgressBar bar;
    /// <summary>
    /// Zero-based level index; labels always show lv + 1.
    /// </summary>
    private int lv;
    private Text addExp, lvText, addCoinCount, title, confirmText;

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
    /// Plays the level-up effect at the Level_up marker, then bumps the level and refreshes the
    /// label; e.g. lv 2 becomes 3 and the text reads "LV4".
    /// </summary>
    private void LevelUp()
    {
        ParticleManager.Instance.PlayEffect(ParticleType.Level_up, levelUp.position, null, 1);
        AudioManager.Instance.PlayTone(ToneType.levelup);
        lv += 1;
        lvText.text = "LV" + (lv + 1);
    }

    /// <summary>
    /// CoinCache was already added once in InitOnce, so adding it twice more makes three times in
    /// total; with CoinCache 10, Gold gains 10 then 20 and the label shows "+30". The ad button is
    /// then disabled and grayed so the bonus cannot be claimed from it again.
    /// </summary>
    private void Success()
    {
        addCoinCount.text = "+" + GameData.Instance.dataUnion.CoinCache * 3;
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
        title = transform.Find("bg/Text").GetComponent<Text>();
        confirmText = transform.Find("bg/confirm/Text (4)").GetComponent<Text>();

        // GameObject.Find searches the whole scene rather than this view's children; confirm hides
        // this object before the home scene loads.
        backgroundLight = GameObject.Find("bg/Background_light");

        title.text = LTLocalization.GetText("51");
        confirmText.text = LTLocalization.GetText("48");

        var characterId = GameData.Instance.profileData.CurrentCharacterId;
        var characterData = GameData.Instance.characterDataDictionary[characterId];

        lv = characterData.ExpToLevel();
        lvText.text = "LV" + (lv + 1);

        Debug.Log(characterData.GetTotalExp());
        var expId = characterData.expId;
        var expData = GameData.Instance.expDataDictionary[expId];

        // Experience is capped at GetTotalExp. Past the cap, ExpCache is cut to the remaining room
        // and written back to shared data, so the "+N" label shows the clamped gain; e.g. total
        // 1000, current 950, cache 80 gives cache 50 and CurrentExp 1000. LevelUp is called once
        // directly when any gain remains, and the bar ends at 0.9999f.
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
            // The first argument is the number of levels crossed between the old and new totals;
            // when the clamped cache is zero the start percent is computed with the flag set to
            // true.
            bar.InitAndPlay(characterData.ExpToLevel(exp) - characterData.ExpToLevel((exp - GameData.Instance.dataUnion.ExpCache)),
                characterData.GetPercentByExp(exp - GameData.Instance.dataUnion.ExpCache,
                    GameData.Instance.dataUnion.ExpCache == 0 ? true : false),
                0.9999f, 4, levelUpEvent);
        }
        else
        {
            characterData.CurrentExp += GameData.Instance.dataUnion.ExpCache;
            exp = characterData.CurrentExp;
            // Below the cap the bar animates from the percent at the old total to the percent at
            // the new one.
            bar.InitAndPlay(characterData.ExpToLevel(exp) - characterData.ExpToLevel((exp - GameData.Instance.dataUnion.ExpCache)),
                characterData.GetPercentByExp(exp - GameData.Instance.dataUnion.ExpCache, false),
                characterData.GetPercentByExp(exp, false),
                4, levelUpEvent);
        }

        addExp.text = "+" + GameData.Instance.dataUnion.ExpCache;
        player.sprite = Resources.Load<Sprite>("Texture/character/" + characterData.iconName);
        addCoinCount.text = "+" + GameData.Instance.dataUnion.CoinCache;
        GameData.Instance.profileData.Gold += GameData.Instance.dataUnion.CoinCache;
        // The ad button's success callback raises successEvent, which runs Success.
        ads.Init("53", () => { successEvent.Invoke(); });


        confirm.onClick.AddListener(() =>
        {
            AudioManager.Instance.PlayTone(ToneType.ButtonClick);
            backgroundLight.SetActive(false);
            SMSceneManager.Instance.LoadScreen(SceneType.HOMESCENE);
            // The home scene's entry mode is a static field set alongside the load request.
            HomeSceneManager.enterHomeSceneMode = EnterHomeSceneMode.ChooseModeView;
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
