/*
 * Runs the home screen's main menu: it caches its widgets once, switches among four detail panels,
 * shows the equipped character's icons, lives, health and experience, and builds a scene preview
 * of the character holding the equipped gun. OnEnter picks the first panel from
 * HomeSceneManager.enterHomeSceneMode, may stack the game-mode or rate-us contexts on top, then
 * calls Init. While enabled, the view listens for equip, daily-gift and lives events and refreshes
 * only what each one changes. Most buttons push a new context onto the ContextManager.
 */
using UnityEngine;
using UnityEngine.UI;
using ZendaRa;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using System;

public class HomeSceneMainMenuView : BaseView
{
    /// <summary>
    /// Assigned in OnEnable and cleared in OnDestroy; it stays set while the view is merely
    /// disabled.
    /// </summary>
    public static HomeSceneMainMenuView Instance;

    private Button setupButton;
    private Button buyGoldButton;
    private Button characterButton;
    private Button gunButton;
    private Button helmetButton;
    private Button liveButton;
    private Button dailySignButton;
    private Button startButton;
    private Button removeAdsButton;

    private GameObject playerObj;
    private GameObject gunObj;
    private GameObject helmetObj;
    private GameObject liveObj;
    private Image gunImage;
    private Image headImage;
    private Image characterImage;

    private Transform bgObj;
    private GameObject characterObj;
    private GameObject weaponObj;
    private Transform parentTran;
    private Button shopBtn;
    private string gunId;
    private string headId;
    private string characterId;
    [HideInInspector]
    public string currentId;
    private Text liveCountText;

    private Text currentBloodText;
    private Text nextBloodText;
    private Text helmetBloodText;
    /// <summary>
    /// True only for the gun built together with a fresh character; GetGun uses it to pick that
    /// gun's sorting order.
    /// </summary>
    private bool isFirstCreateGun = true;
    private Text currentLevelText;
    private Text expText;
    private Image expImage;

    /// <summary>
    /// Which chooser panel is showing; Live leaves it untouched, so StartMode then acts on the
    /// panel shown before Live.
    /// </summary>
    private CurrentDisplayInterfaceType currentDisplayInterfaceType;

    void OnEnable()
    {
        // Listeners added here are removed with the same handlers in OnDisable, so re-enabling the
        // view does not register them twice; the music started here is stopped there as well.
        Instance = this;
        Singleton<XJEventManager>.Instance.AddListener(XJEventType.EQUIP_CHARACTER, OnUpgradeCharacterEnd);
        Singleton<XJEventManager>.Instance.AddListener(XJEventType.EQUIP_GUN, OnChangeGunEnd);
        Singleton<XJEventManager>.Instance.AddListener(XJEventType.EQUIP_HEAD, OnUpgradeHeadEnd);
        Singleton<XJEventManager>.Instance.AddListener(XJEventType.DAILYGIFT_END, OnDailyGiftEnd);
        Singleton<XJEventManager>.Instance.AddListener(XJEventType.BuyLives_End, RefreshLives);

        AudioManager.Instance.PlayRandomMusic(MusicType.bg0, 5);
    }

    void OnDisable()
    {
        Singleton<XJEventManager>.Instance.RemoveListener(XJEventType.EQUIP_CHARACTER, OnUpgradeCharacterEnd);
        Singleton<XJEventManager>.Instance.RemoveListener(XJEventType.EQUIP_GUN, OnChangeGunEnd);
        Singleton<XJEventManager>.Instance.RemoveListener(XJEventType.EQUIP_HEAD, OnUpgradeHeadEnd);
        Singleton<XJEventManager>.Instance.RemoveListener(XJEventType.DAILYGIFT_END, OnDailyGiftEnd);
        Singleton<XJEventManager>.Instance.RemoveListener(XJEventType.BuyLives_End, RefreshLives);
        AudioManager.Instance.StopMusic();
    }

    void OnDestroy()
    {
        Instance = null;
    }

    public override void InitOnce()
    {
        base.InitOnce();

        setupButton = transform.Find("setup_button").GetComponent<Button>();
        buyGoldButton = transform.Find("gold/buycoin").GetComponent<Button>();
        characterButton = transform.Find("bg/cosplaybutton/character").GetComponent<Button>();
        gunButton = transform.Find("bg/cosplaybutton/gun").GetComponent<Button>();
        helmetButton = transform.Find("bg/cosplaybutton/helmet").GetComponent<Button>();
        liveButton = transform.Find("bg/cosplaybutton/live").GetComponent<Button>();
        dailySignButton = transform.Find("bg/Dailysign").GetComponent<Button>();
        startButton = transform.Find("bg/strat").GetComponent<Button>();
        removeAdsButton = transform.Find("removeAds").GetComponent<Button>();

        playerObj = transform.Find("bg/detal_player").gameObject;
        gunObj = transform.Find("bg/detal_gun").gameObject;
        helmetObj = transform.Find("bg/detal_helmet").gameObject;
        liveObj = transform.Find("bg/detal_live").gameObject;
        gunImage = transform.Find("bg/cosplaybutton/gun/Image").GetComponent<Image>();
        headImage = transform.Find("bg/cosplaybutton/helmet/Image").GetComponent<Image>();
        characterImage = transform.Find("bg/cosplaybutton/character/Image").GetComponent<Image>();
        bgObj = transform.Find("bg");
        shopBtn = transform.Find("bg/shop").GetComponent<Button>();

        liveCountText = transform.Find("bg/cosplaybutton/live/Text").GetComponent<Text>();
        currentBloodText = transform.Find("bg/detal/currentHp/value").GetComponent<Text>();
        nextBloodText = transform.Find("bg/detal/nextHp/value").GetComponent<Text>();
        helmetBloodText = transform.Find("bg/detal/helmetHp/value").GetComponent<Text>();
        currentLevelText = transform.Find("bg/detal/lv/lv").GetComponent<Text>();
        expText = transform.Find("bg/detal/lv/value").GetComponent<Text>();
        expImage = transform.Find("bg/detal/lv/bardown/barup").GetComponent<Image>();

        // A stored 1 keeps the sign-in button hidden across sessions; OnDailyGiftEnd hides it
        // within the current one.
        if (PlayerPrefs.HasKey("dailygiftend") && PlayerPrefs.GetInt("dailygiftend") == 1)
        {
            dailySignButton.gameObject.SetActive(false);
        }

        // Button listeners are attached only here, not in OnEnter, so entering the view again does
        // not add duplicate handlers.
        AddButtonListeners();
    }


    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);

        // A mode not listed in the switch selects no panel and leaves currentDisplayInterfaceType
        // as it was.
        PluginManager.Instance.RequestInterstitial(AdsPosition.GameMiddle);
        switch (HomeSceneManager.enterHomeSceneMode)
        {
            case EnterHomeSceneMode.ChooseModeView:
                // Returning from mode selection: the character panel is prepared underneath and
                // the game-mode context is pushed straight back on top.
                FirstCharacter();
                Singleton<ContextManager>.Instance.Push(new GameModeContext());
                break;

            case EnterHomeSceneMode.HomeView_character:
                FirstCharacter();
                break;

            case EnterHomeSceneMode.HomeView_gun:
                Gun();
                break;

            case EnterHomeSceneMode.HomeView_helmet:
                Helmet();
                break;

        }         
        if(ZendaRaFramework.Instance.AllowRateusPopup)
        {
            // Pushed after any game-mode context from the switch above.
            Singleton<ContextManager>.Instance.Push(new RateUsContext());
        }
        // Runs last on every entry, so details and the preview are rebuilt after any contexts have
        // been pushed.
        Init();
    }

    public override void OnExit(BaseContext context)
    {
        base.OnExit(context);
    }

    public override void OnPause(BaseContext context)
    {
        base.OnPause(context);
    }


    public override void OnResume(BaseContext context)
    {
        base.OnResume(context);
    }

    void Init()
    {      
        // RefreshDetail comes first because it stores gunId and headId as well, which GetCharacter
        // and GetGun read.
        RefreshDetail();
        GenerateCharacter();
    }

    void GenerateCharacter()
    {
        // Destroys the previous preview before building a new one so only one character exists;
        // GetCharacter also rebuilds the gun.
        if (characterObj == null)
        {
            GetCharacter();
        }
        else
        {
            Destroy(characterObj);
            GetCharacter();
        }
    }

    void GetCharacter()
    {
        // characterId must be set by RefreshDetail first, and must be a key in the character
        // dictionary.
        GameObject obj = Resources.Load("Prefab/player/" + GameData.Instance.characterDataDictionary[characterId].resourceName) as GameObject;
        characterObj = Instantiate(obj);
        characterObj.GetComponent<PlayerController>().ChangeCharacter(headId);
        Utility.SetLayerId(characterObj.transform, LayerMask.NameToLayer("body_player"));
        characterObj.transform.localScale = Vector3.one * 0.01f;
        if (Utility.DeviceAspect <= 1.6f)
        {
            characterObj.transform.localPosition = new Vector3(-4.7f, -1.7f, 0);
        }
        else
        {
            characterObj.transform.localPosition = new Vector3(-5.7f, -1.7f, 0);
        }
        // The gun hangs from this hand bone; if a character prefab lacks this path, Find returns
        // null and reading .transform throws.
        parentTran = characterObj.transform.Find("skeleton/hip/body/arm_front/bigarm/forearm/hand/gun").transform;
        isFirstCreateGun = true;
        GenerateGun();
    }

    void GenerateGun()
    {
        if (weaponObj == null)
        {
            GetGun();
        }
        else
        {
            Destroy(weaponObj);
            GetGun();
        }
    }

    void GetGun()
    {
        // The gun prefab is named by the gun's iconName under Prefab/gun/.
        GameObject obj = Resources.Load("Prefab/gun/" + GameData.Instance.gunDataDictionary[gunId].iconName) as GameObject;       
        weaponObj = Instantiate(obj);
        // SetParent keeps the world position, so local position and scale are reset right after to
        // sit exactly on the hand bone.
        weaponObj.transform.SetParent(parentTran);
        weaponObj.transform.localPosition = Vector3.zero;
        weaponObj.transform.localScale = Vector3.one;

        // The Man skeleton holds the gun level; other values tilt it 25 degrees.
        if (characterObj.GetComponent<PlayerController>().SkType == SkeletonType.Man)
        {
            weaponObj.transform.localRotation = Quaternion.Euler(Vector3.zero);
        }
        else
        {
            weaponObj.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 25f));
        }

        Utility.SetLayerId(weaponObj.transform, LayerMask.NameToLayer("body_player"));
        // The first gun on a new character draws at sorting order -4; any later swap on the same
        // character draws at -8.
        if(isFirstCreateGun)
        {
            weaponObj.transform.Find("gun").GetComponent<SpriteRenderer>().sortingOrder = -4;
            isFirstCreateGun = false;
        }
        else
        {
            weaponObj.transform.Find("gun").GetComponent<SpriteRenderer>().sortingOrder = -8;
        }
    }

    void Update()
    {
        // Each press pushes a new quit context.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            AudioManager.Instance.PlayTone(ToneType.ButtonClick);
            Singleton<ContextManager>.Instance.Push(new QuitGameContext());
        }
    }

    void AddButtonListeners()
    {
        setupButton.onClick.AddListener(Setup);
        buyGoldButton.onClick.AddListener(BuyCoin);
        characterButton.onClick.AddListener(Character);
        gunButton.onClick.AddListener(Gun);
        helmetButton.onClick.AddListener(Helmet);
        liveButton.onClick.AddListener(Live);
        dailySignButton.onClick.AddListener(DailySign);
        startButton.onClick.AddListener(StartMode);
        shopBtn.onClick.AddListener(BuyCoin);
        removeAdsButton.onClick.AddListener(RemoveAds);
    }

    void BuyCoin()
    {
        AudioManager.Instance.PlayTone(ToneType.ButtonClick);
        Singleton<ContextManager>.Instance.Push(new BuyCoinContext());
    }

    void RemoveAds()
    {
        AudioManager.Instance.PlayTone(ToneType.ButtonClick);
        Singleton<ContextManager>.Instance.Push(new RemoveAdsContext());
    }

    void Setup()
    {
        AudioManager.Instance.PlayTone(ToneType.ButtonClick);
        Singleton<ContextManager>.Instance.Push(new SettingContext());
    }

    void DailySign()
    {
        AudioManager.Instance.PlayTone(ToneType.ButtonClick);
        Singleton<ContextManager>.Instance.Push(new SignInContext());
    }

    void StartMode()
    {
        AudioManager.Instance.PlayTone(ToneType.ButtonClick);
        Singleton<ContextManager>.Instance.Push(new GameModeContext());
        // After pushing the game-mode context, re-initialises the chooser of whichever panel was
        // last selected and points it at the equipped item.
        switch (currentDisplayInterfaceType)
        {
            case CurrentDisplayInterfaceType.Character:
                ChosePlayerUIManager.Instance.Init();
                ChosePlayerUIManager.Instance.GetIndexByCharacterId();
                break;
            case CurrentDisplayInterfaceType.Gun:
                ChoseGunUIManager.Instance.Init();
                ChoseGunUIManager.Instance.GetIndexByGunId();
                break;
            case CurrentDisplayInterfaceType.Helmet:
                ChoseHelmetUIManager.Instance.Init();
                ChoseHelmetUIManager.Instance.GetIndexByHelmetId();
                break;
        }
    }

    //第一次进入主界面，选中人物界面
    void FirstCharacter()
    {
        // Same steps as Character but without the click tone, since no button was pressed.
        playerObj.SetActive(true);
        gunObj.SetActive(false);
        helmetObj.SetActive(false);
        liveObj.SetActive(false);
        ChosePlayerUIManager.Instance.Init();
        ChosePlayerUIManager.Instance.GetIndexByCharacterId();
        currentDisplayInterfaceType = CurrentDisplayInterfaceType.Character;
    }
    
        //人物界面
    void Character()
    {
        AudioManager.Instance.PlayTone(ToneType.ButtonClick);

        playerObj.SetActive(true);
        gunObj.SetActive(false);
        helmetObj.SetActive(false);
        liveObj.SetActive(false);
        ChosePlayerUIManager.Instance.Init();
        ChosePlayerUIManager.Instance.GetIndexByCharacterId();
        currentDisplayInterfaceType = CurrentDisplayInterfaceType.Character;
    }
    
    //枪械界面
    void Gun()
    {
        AudioManager.Instance.PlayTone(ToneType.ButtonClick);
        playerObj.SetActive(false);
        gunObj.SetActive(true);
        helmetObj.SetActive(false);
        liveObj.SetActive(false);
        ChoseGunUIManager.Instance.Init();
        ChoseGunUIManager.Instance.GetIndexByGunId();
        currentDisplayInterfaceType = CurrentDisplayInterfaceType.Gun;
    }

    //头盔界面
    void Helmet()
    {
        AudioManager.Instance.PlayTone(ToneType.ButtonClick);
        playerObj.SetActive(false);
        gunObj.SetActive(false);
        helmetObj.SetActive(true);
        liveObj.SetActive(false);
        ChoseHelmetUIManager.Instance.Init();
        ChoseHelmetUIManager.Instance.GetIndexByHelmetId();
        currentDisplayInterfaceType = CurrentDisplayInterfaceType.Helmet;
    }

    //生命界面
    void Live()
    {
        AudioManager.Instance.PlayTone(ToneType.ButtonClick);
        // Only toggles panels: no chooser is initialised and currentDisplayInterfaceType is not
        // updated.
        playerObj.SetActive(false);
        gunObj.SetActive(false);
        helmetObj.SetActive(false);
        liveObj.SetActive(true);
    }
    #region  RefreshLives
    private void RefreshLives(object sender,EventArgs args)
    {
        // Handler for BuyLives_End; rewrites the counter from the profile's lives.
        liveCountText.text = GameData.Instance.profileData.Lives + "";
    }
    #endregion

    void RefreshDetail()
    {
        // Every lookup below indexes a dictionary directly, so an equipped id missing from its
        // dictionary throws KeyNotFoundException.
        gunId = GameData.Instance.profileData.CurrentGunId;
        headId = GameData.Instance.profileData.CurrentHelmetId;
        characterId = GameData.Instance.profileData.CurrentCharacterId;

        Dictionary<string, CharacterData> characterDic = GameData.Instance.characterDataDictionary;
        Dictionary<string, HelmetData> helmetDic = GameData.Instance.helmetDataDictionary;

        headImage.sprite = Resources.Load<Sprite>("Texture/helmet/" + helmetDic[headId].iconName);
        gunImage.sprite = Resources.Load<Sprite>("Texture/gun/" + GameData.Instance.gunDataDictionary[gunId].iconName);
        characterImage.sprite = Resources.Load<Sprite>("Texture/character/" + characterDic[characterId].iconName);

        liveCountText.text = GameData.Instance.profileData.Lives+"";

        // Zero-based: level 0 shows LV.1 and level 9 shows LV.10.
        int characterLevel = characterDic[characterId].ExpToLevel();

        //人物血量。
        switch (characterLevel)
        {
            // Health is blood + level * levelUpBlood: blood 100, levelUpBlood 20 and level 3 show
            // 160 now and 180 next; level 0 shows 100 and 120. Only exactly 9 shows "--" as the
            // next value.
            case 0:
                currentBloodText.text = characterDic[characterId].blood.ToString();
                nextBloodText.text = (characterDic[characterId].blood + characterDic[characterId].levelUpBlood).ToString();
                helmetBloodText.text = helmetDic[headId].bloodAdd.ToString();
                break;
            case 9:
                currentBloodText.text = (characterDic[characterId].blood + characterLevel * characterDic[characterId].levelUpBlood).ToString();
                nextBloodText.text = "--";
                helmetBloodText.text = helmetDic[headId].bloodAdd.ToString();
                break;


            default:
                currentBloodText.text = (characterDic[characterId].blood + characterLevel * characterDic[characterId].levelUpBlood).ToString();
                nextBloodText.text = (characterDic[characterId].blood + (characterLevel + 1) * characterDic[characterId].levelUpBlood).ToString();
                helmetBloodText.text = helmetDic[headId].bloodAdd.ToString();
                break;
        }

        currentLevelText.text = "LV." +(characterLevel + 1);
         
        //人物经验
        if(characterLevel>8)
        {
            // expRewardList is indexed by level, capped at 8, so level 9 reads the same entry as
            // level 8.
            characterLevel = 8;
        }
        int exp = characterDic[characterId].CurrentExp;
        int remainExp = characterDic[characterId].GetRemainExp(exp);
        int levelExp = GameData.Instance.expDataDictionary[characterDic[characterId].expId].expRewardList[characterLevel] ;

        // GetRemainExp's result over the level's requirement, e.g. 150 / 300 fills the bar to 0.5.
        expText.text =  remainExp + "/" + levelExp;
        expImage.fillAmount = (float)remainExp / levelExp;

        // At level 9 or above the counter text is replaced with a localized string and the bar is
        // forced full.
        if (characterDic[characterId].ExpToLevel() >= 9)
        {
            expText.text = LTLocalization.GetText("73");
            expImage.fillAmount = 1;
        }
    }

    public void OnChangeGunEnd(object sender, EventArgs args)
    {
        // A gun change rebuilds only the weapon; isFirstCreateGun is already false, so the new gun
        // gets sorting order -8.
        RefreshDetail();
        GenerateGun();
    }

    public void OnUpgradeHeadEnd(object sender, EventArgs args)
    {
        // A helmet change swaps the decoration on the existing preview instead of rebuilding it,
        // using the headId just refreshed.
        RefreshDetail();
        characterObj.GetComponent<PlayerController>().ChangeDecorate(headId);
    }

    public void OnUpgradeCharacterEnd(object sender, EventArgs args)
    {
        // A character change rebuilds the whole preview, gun included.
        RefreshDetail();
        GenerateCharacter();
    }

    public void OnDailyGiftEnd(object sender, EventArgs args)
    {
        // Hides the sign-in button once the daily gift is finished.
        dailySignButton.gameObject.SetActive(false);
    }
}
