/*
 * Drives the fight screen's HUD: health bars, ammo counts, the intro panel for the current game
 * mode, a 3-2-1 countdown, pause and the win or lose screens. InitOnce caches every child by
 * hierarchy path and hooks the pause button. While enabled, the view listens for the
 * fight-created, success and fail events, and for the scene-load-end event. DrawUI fills the panel
 * for the current mode and wires per-hit and per-shot callbacks on both controllers. Once a scene
 * load has finished, a click hides the intro panel, and the countdown then posts FightStart.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using ZendaRa;

public class FightView : BaseView
{
    /// <summary>
    /// Set in OnEnable and cleared in OnDisable, so it is null whenever no fight view is enabled.
    /// </summary>
    public static FightView Instance;

    private Button buttonPause;
    private Transform pauseObject;
    private Transform coinObject;
    /// <summary>
    /// Set by DrawUI and cleared on the first click in Update, so each DrawUI allows one countdown.
    /// </summary>
    private bool canCountDown;

    private Transform startPopupObj;
    private Text playerCapasityText;
    private Text enemyCapasityText;
    private GameObject enemyCapasityObj;
    private Image playerImage;
    private Image enemyImage;
    private Text stageNumText;

    /// <summary>
    /// Show the health lost on the latest hit beside each health bar; the hide coroutines blank
    /// them 0.8 s later.
    /// </summary>
    private Text playerDamageText, enemyDamageText;

    public GoldPanel goldPanel;

    #region 血条
    /// <summary>
    /// Set only by LoadSceneEnd; until then Update ignores every click.
    /// </summary>
    private bool isClick;
    private Transform healthBarObject;
    private Image playerHealthBar;
    private Image enemyHealthBar;
    private Text playerHealthText;
    private Text enemyHealthText;
    #endregion

    private Transform fastInfoPanel;
    private Transform endlessInfoPanel;

    private Text fastWeaponNameText;
    private Image fastWeaponImage;
    private Image fastEnemyIcon;
    private Text fastAttack;
    private Text fastHP;

    private Text endlessWeaponNameText;
    private Image endlessWeaponImage;
    private Image endlessEnemyIcon;
    private Text endlessAttack;
    private Text endlessHP;

    private Transform countDownObject;
    private Text countDown;
    /// <summary>
    /// Counts 3 down to 0 through CountDown and is reset to 3 by HideCountDown.
    /// </summary>
    private int countDownNumber;

    private Transform beHittedObject;
    private Transform beHittedHead;
    private Transform beHittedChest;

    private Transform shootBottlePanel;
    private Text bottlePrice;
    private Transform shootKnifePanel;
    private Text knifePrice;
    private Transform shootBirdPanel;
    private Text birdPrice;

    /// <summary>
    /// Each path must match the prefab hierarchy: a missing child makes Find return null, and the
    /// chained GetComponent then throws NullReferenceException.
    /// </summary>
    void FightViewInitOnce()
    {
        buttonPause = transform.Find("ButtonPause").GetComponent<Button>();
        pauseObject = transform.Find("ButtonPause");
        coinObject = transform.Find("Coin");

        playerImage = transform.Find("HealthBar/Player/HeadBG/Head (1)").GetComponent<Image>();
        enemyImage = transform.Find("HealthBar/Enemy/HeadBG/Head (1)").GetComponent<Image>();


        healthBarObject = transform.Find("HealthBar");
        playerHealthBar = transform.Find("HealthBar/Player/BloodBG/Blood").GetComponent<Image>();
        enemyHealthBar = transform.Find("HealthBar/Enemy/BloodBG/Blood").GetComponent<Image>();
        playerHealthText = transform.Find("HealthBar/Player/Text").GetComponent<Text>();
        enemyHealthText = transform.Find("HealthBar/Enemy/Text").GetComponent<Text>();

        startPopupObj = transform.Find("StartPopUp");
        fastInfoPanel = transform.Find("StartPopUp/FastLevel");
        endlessInfoPanel = transform.Find("StartPopUp/EndlessLevel");
		shootBottlePanel=transform.Find("StartPopUp/ShootBottle");
		shootKnifePanel=transform.Find("StartPopUp/ShootKnife");
		shootBirdPanel=transform.Find("StartPopUp/ShootBird");

        beHittedObject = transform.Find("BeHitted");
        beHittedHead = transform.Find("BeHitted/HitHead");
        beHittedChest = transform.Find("BeHitted/HitChest");

        countDownObject = transform.Find("CoolDown");
        countDown = transform.Find("CoolDown").GetComponent<Text>();

        fastWeaponNameText = transform.Find("StartPopUp/FastLevel/Weapon").GetComponent<Text>();
        fastWeaponImage = transform.Find("StartPopUp/FastLevel/Weapon/Text").GetComponent<Image>();
        fastEnemyIcon = transform.Find("StartPopUp/FastLevel/Headdown/head").GetComponent<Image>();
        fastAttack = transform.Find("StartPopUp/FastLevel/Attack/Text").GetComponent<Text>();
        fastHP = transform.Find("StartPopUp/FastLevel/HP/Text").GetComponent<Text>();

        endlessWeaponNameText = transform.Find("StartPopUp/EndlessLevel/Weapon").GetComponent<Text>();
        endlessWeaponImage = transform.Find("StartPopUp/EndlessLevel/Weapon/Text").GetComponent<Image>();
        endlessEnemyIcon = transform.Find("StartPopUp/EndlessLevel/Headdown/head").GetComponent<Image>();
        endlessAttack = transform.Find("StartPopUp/EndlessLevel/Attack/Text").GetComponent<Text>();
        endlessHP = transform.Find("StartPopUp/EndlessLevel/HP/Text").GetComponent<Text>();

		bottlePrice = transform.Find ("StartPopUp/ShootBottle/bg/Image/Text (1)").GetComponent<Text> ();
		knifePrice = transform.Find ("StartPopUp/ShootKnife/bg/Image/Text (1)").GetComponent<Text> ();
		birdPrice = transform.Find ("StartPopUp/ShootBird/bg/Image/Text (1)").GetComponent<Text> ();

        playerCapasityText = transform.Find("playerbullet/Text").GetComponent<Text>();
        enemyCapasityText = transform.Find("enemybullet/Text").GetComponent<Text>();
        enemyCapasityObj = transform.Find("enemybullet").gameObject;
        stageNumText = transform.Find("StartPopUp/EndlessLevel/Text").GetComponent<Text>();
        playerDamageText = transform.Find("HealthBar/Player/damage").GetComponent<Text>();
        enemyDamageText = transform.Find("HealthBar/Enemy/damage").GetComponent<Text>();

        // The coin panel is set up here, once, together with the other cached children.
        goldPanel = transform.Find("Coin").GetComponent<GoldPanel>();
        goldPanel.Init();
        // Shrinks the HUD on narrower screens: aspect 1.5 gives 0.9, 1.3 gives 0.7. Exactly 1.35
        // or anything above 1.6 leaves the scale as authored.
        if (Utility.DeviceAspect <= 1.6f && Utility.DeviceAspect > 1.35f)
        {
            pauseObject.localScale = Vector3.one * 0.9f;
            coinObject.localScale = Vector3.one * 0.9f;
            healthBarObject.localScale = Vector3.one * 0.9f;
            startPopupObj.localScale = Vector3.one * 0.9f;
        }
        else if (Utility.DeviceAspect < 1.35f)
        {
            pauseObject.localScale = Vector3.one * 0.7f;
            coinObject.localScale = Vector3.one * 0.7f;
            healthBarObject.localScale = Vector3.one * 0.7f;
            startPopupObj.localScale = Vector3.one * 0.7f;
        }
        // OnEnter writes 1 to this key on each endless entry; when it reads 1 here, endless round
        // progress restarts at 0.
        GameMode gameMode = GameData.Instance.gameMode;
        if(gameMode == GameMode.EndlessGame)
        {
            if(PlayerPrefs.HasKey("isExitNormal") && PlayerPrefs.GetInt("isExitNormal") == 1)
            {
                GameData.Instance.profileData.Round = 0;
            }
        }
    }

    void Register()
    {
        buttonPause.onClick.AddListener(OnClickButtonPause);
    }

    /// <summary>
    /// The caching must run first, because Register adds a listener to the cached pause button.
    /// </summary>
    public override void InitOnce()
    {
        FightViewInitOnce();
        Register();
    }

    /// <summary>
    /// Marks an endless run in PlayerPrefs so the next InitOnce in endless mode resets the round.
    /// </summary>
    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);
        GameMode gameMode = GameData.Instance.gameMode;
        if(gameMode == GameMode.EndlessGame)
        {
            PlayerPrefs.SetInt("isExitNormal", 1);
        }
    }

    /// <summary>
    /// Exit, pause and resume add nothing to the base behaviour.
    /// </summary>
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

    /// <summary>
    /// Each listener added here is removed in OnDisable, so repeated enable and disable cycles
    /// never stack handlers.
    /// </summary>
    void OnEnable()
    {
        Instance = this;
        Singleton<XJEventManager>.Instance.AddListener(XJEventType.FightGameCreate, DrawUI);
        Singleton<XJEventManager>.Instance.AddListener(XJEventType.FightSuccess, OnGameEndVictory);
        Singleton<XJEventManager>.Instance.AddListener(XJEventType.FightFail, OnGameEndFail);

        SMTransition.Instance.LoadSceneEndEvent += LoadSceneEnd;

        AudioManager.Instance.PlayRandomMusic(MusicType.bg0, 5);
    }

    void OnDisable()
    {
        Instance = null;
        Singleton<XJEventManager>.Instance.RemoveListener(XJEventType.FightGameCreate, DrawUI);
        Singleton<XJEventManager>.Instance.RemoveListener(XJEventType.FightSuccess, OnGameEndVictory);
        Singleton<XJEventManager>.Instance.RemoveListener(XJEventType.FightFail, OnGameEndFail);

        SMTransition.Instance.LoadSceneEndEvent -= LoadSceneEnd;

        AudioManager.Instance.StopMusic();
    }

    /// <summary>
    /// Opens Update's click handling once the scene transition reports that it has finished
    /// loading.
    /// </summary>
    void LoadSceneEnd()
    {
        isClick = true;
    }

    /// <summary>
    /// In each mode a click only counts after both a scene load and a DrawUI; it hides that mode's
    /// intro panel and starts the countdown. Modes not listed here ignore clicks.
    /// </summary>
    void Update()
    {
        if (isClick)
        {
            switch (GameData.Instance.gameMode)
            {
                case GameMode.QuickGame:
                    if (Input.GetMouseButtonDown(0) && canCountDown)
                    {
                        canCountDown = false;
                        fastInfoPanel.gameObject.SetActive(false);
                        StartGameCountDown();
                    }
                    break;
                case GameMode.EndlessGame:
                    if (Input.GetMouseButtonDown(0) && canCountDown)
                    {
                        canCountDown = false;
                        endlessInfoPanel.gameObject.SetActive(false);
                        StartGameCountDown();
                    }
                    break;
                case GameMode.BottleGame:
                    if (Input.GetMouseButtonDown(0) && canCountDown)
                    {
                        canCountDown = false;
                        shootBottlePanel.gameObject.SetActive(false);
                        StartGameCountDown();
                    }
			        break;
		        case GameMode.KnifeGame:
			        if (Input.GetMouseButtonDown (0) && canCountDown) {
				        canCountDown = false;
				        shootKnifePanel.gameObject.SetActive (false);
				        StartGameCountDown ();
			        }
			        break;
		        case GameMode.BirdGame:
			        if (Input.GetMouseButtonDown (0) && canCountDown) {
				        canCountDown = false;
				        shootBirdPanel.gameObject.SetActive (false);
				        StartGameCountDown ();
			        }
			        break;
            }
        }
    }

    /// <summary>
    /// Invoke finds the method by its string name, so renaming CountDown breaks the chain without a
    /// compile error.
    /// </summary>
    void StartGameCountDown()
    {
        countDownNumber = 3;
        countDownObject.gameObject.SetActive(true);
        countDown.text = countDownNumber + "";
        Invoke("CountDown", 1);
    }

    /// <summary>
    /// Trace: 3 is shown, then after 1 s it is 2, after 2 s 1, and after 3 s 0 is shown, with the
    /// fight starting 0.5 s later, 3.5 s in all.
    /// </summary>
    void CountDown()
    {
        countDownNumber--;
        if (countDownNumber <= 0)
        {
            countDown.text = countDownNumber + "";
            Invoke("HideCountDown", 0.5f);
        }
        else
        {
            countDown.text = countDownNumber + "";
            Invoke("CountDown", 1);
        }
    }

    /// <summary>
    /// Posting FightStart only after the 0 has been shown keeps the fight from starting during the
    /// countdown; the reset readies the counter for the next round.
    /// </summary>
    void HideCountDown()
    {
        countDownObject.gameObject.SetActive(false);
        Singleton<XJEventManager>.Instance.PostNotification(XJEventType.FightStart, this, EventArgs.Empty);
        countDownNumber = 3;
    }

    /// <summary>
    /// Time is paused before the pause screen is pushed.
    /// </summary>
    void OnClickButtonPause()
    {
        AudioManager.Instance.PlayTone(ToneType.ButtonClick);
        TimeManager.Instance.Pause(true);
        Singleton<ContextManager>.Instance.Push(new PauseContext());
    }

    /// <summary>
    /// Runs on FightGameCreate. It re-enables the pause and coin widgets and sets portraits from
    /// both controllers, then fills the current mode's panel. Dictionary lookups throw
    /// KeyNotFoundException if a CharactorId has no character data.
    /// </summary>
    void DrawUI(object sender, EventArgs args)
    {
        canCountDown = true;
        var gameMode = GameData.Instance.gameMode;
        pauseObject.gameObject.SetActive(true);
        coinObject.gameObject.SetActive(true);

        PlayerController playerController = GameData.Instance.dataUnion.playerController;
        PlayerController enemyController = GameData.Instance.dataUnion.enemyController;

        playerImage.sprite = Resources.Load<Sprite>("Texture/character/" + GameData.Instance.characterDataDictionary[playerController.CharactorId].iconName);
        playerImage.SetNativeSize();
        enemyImage.sprite = Resources.Load<Sprite>("Texture/character/" + GameData.Instance.characterDataDictionary[enemyController.CharactorId].iconName);
        enemyImage.SetNativeSize();

        int round = GameData.Instance.profileData.Round;
        // Round is zero-based, so round 0 shows as stage 1; the label is localization key 46.
        stageNumText.text = LTLocalization.GetText("46") + " " + (round + 1);

        // These locals are captured by the ShootEvent lambdas below and persist across hits. Each
        // DrawUI call creates a fresh set, and the new lambdas replace the old ones.
        float playerBloodCount = 0, enemyBloodCount = 0, tempPlayerBloodCount = 0, tempEnemyBloodCount = 0;
        switch (gameMode)
        {
            case GameMode.QuickGame:
                healthBarObject.gameObject.SetActive(true);
                fastInfoPanel.gameObject.SetActive(true);

                // With no gun data, the weapon name, icon and attack text keep whatever they last
                // showed.
                if (enemyController.GunData != null)
                {
                    fastWeaponNameText.text = enemyController.GunData.gunName;
                    fastWeaponImage.sprite = Resources.Load<Sprite>("Texture/gun/" + enemyController.GunData.iconName);
                    fastAttack.text = enemyController.GunData.attackValue + "";
                }
                fastWeaponImage.SetNativeSize();

                fastEnemyIcon.sprite = Resources.Load<Sprite>("Texture/character/" + GameData.Instance.characterDataDictionary[enemyController.CharactorId].iconName);
                fastEnemyIcon.SetNativeSize();
                fastHP.text = enemyController.MaxBloodCount + "";

                // Each bar fills to current health over maximum health.
                playerHealthBar.fillAmount = playerController.BloodCount / playerController.MaxBloodCount;
                enemyHealthBar.fillAmount = enemyController.BloodCount / enemyController.MaxBloodCount;

                playerCapasityText.text = playerController.frontArmController.BulletCount + "";
                enemyCapasityText.text = enemyController.frontArmController.BulletCount + "";

                playerHealthText.text = (int)playerController.BloodCount + "/" + (int)playerController.MaxBloodCount;
                enemyHealthText.text = (int)enemyController.BloodCount + "/" + (int)enemyController.MaxBloodCount;
                playerDamageText.text = "";
                enemyDamageText.text = "";
                // Runs after the player is hit. The first hit shows the total loss from full: max
                // 100, now 80, shows -20 and remembers 80. The next hit, down to 65, shows 80 - 65
                // = -15 and remembers 65.
                playerController.ShootEvent = (() =>
                {
                    playerHealthBar.fillAmount = playerController.BloodCount / playerController.MaxBloodCount;
                    // The bar is filled before this clamp, but the text is built after it, so it
                    // never shows negative health.
                    if (playerController.BloodCount < 0) playerController.BloodCount = 0;
                    playerHealthText.text = (int)playerController.BloodCount + "/" + (int)playerController.MaxBloodCount;

                    // A first call with no loss leaves this at 0, so the next call is treated as
                    // the first again.
                    if (playerBloodCount == 0)
                    {
                        playerBloodCount = playerController.MaxBloodCount - playerController.BloodCount;
                        tempPlayerBloodCount = playerController.BloodCount;
                        playerDamageText.text = "-" + (int)playerBloodCount;
                    }
                    else
                    {
                        // Once health reaches 0, later hits leave the damage text unchanged.
                        if (tempPlayerBloodCount > 0)
                        {
                            tempPlayerBloodCount = tempPlayerBloodCount - playerController.BloodCount;
                            playerDamageText.text = "-" + (int)tempPlayerBloodCount;
                            tempPlayerBloodCount = playerController.BloodCount;
                        }
                    }

                    // Every hit starts its own 0.8 s timer, and an older timer still blanks the
                    // text when it fires, even if a newer hit wrote it.
                    StartCoroutine(HidePlayerDamage());
                });
                enemyController.ShootEvent = (() =>
                {
                    enemyHealthBar.fillAmount = enemyController.BloodCount / enemyController.MaxBloodCount;
                    if (enemyController.BloodCount < 0) enemyController.BloodCount = 0;
                    enemyHealthText.text = (int)enemyController.BloodCount + "/" + (int)enemyController.MaxBloodCount;

                    if (enemyBloodCount == 0)
                    {
                        enemyBloodCount = enemyController.MaxBloodCount - enemyController.BloodCount;
                        tempEnemyBloodCount = enemyController.BloodCount;
                        enemyDamageText.text = "-" + (int)enemyBloodCount;
                    }
                    else
                    {
                        if (tempEnemyBloodCount > 0)
                        {
                            tempEnemyBloodCount = tempEnemyBloodCount - enemyController.BloodCount;
                            enemyDamageText.text = "-" + (int)tempEnemyBloodCount;
                            tempEnemyBloodCount = enemyController.BloodCount;
                        }
                    }

                    StartCoroutine(HideEnemyDamage());
                });

                // Fired on each shot; keeps the ammo labels in step with the guns' bullet counts.
                playerController.FireEvent = (() =>
                {
                    playerCapasityText.text = playerController.frontArmController.BulletCount + "";
                });

                enemyController.FireEvent = (() =>
                {
                    enemyCapasityText.text = enemyController.frontArmController.BulletCount + "";
                });
                break;

            // Same wiring as the quick mode, but fills the endless panel, which also carries the
            // stage number set above.
            case GameMode.EndlessGame:
                healthBarObject.gameObject.SetActive(true);
                endlessInfoPanel.gameObject.SetActive(true);

                if (enemyController.GunData != null)
                {
                    endlessWeaponNameText.text = enemyController.GunData.gunName;
                    endlessWeaponImage.sprite = Resources.Load<Sprite>("Texture/gun/" + enemyController.GunData.iconName);
                    endlessAttack.text = enemyController.GunData.attackValue + "";
                }
                endlessWeaponImage.SetNativeSize();

                endlessEnemyIcon.sprite = Resources.Load<Sprite>("Texture/character/" + GameData.Instance.characterDataDictionary[enemyController.CharactorId].iconName);
                endlessEnemyIcon.SetNativeSize();
                endlessHP.text = enemyController.MaxBloodCount + "";

                playerHealthBar.fillAmount = playerController.BloodCount / playerController.MaxBloodCount;
                enemyHealthBar.fillAmount = enemyController.BloodCount / enemyController.MaxBloodCount;

                playerCapasityText.text = playerController.frontArmController.BulletCount + "";
                enemyCapasityText.text = enemyController.frontArmController.BulletCount + "";

                playerHealthText.text = (int)playerController.BloodCount + "/" + (int)playerController.MaxBloodCount;
                enemyHealthText.text = (int)enemyController.BloodCount + "/" + (int)enemyController.MaxBloodCount;
                playerDamageText.text = "";
                enemyDamageText.text = "";
                // Same damage tracking as the quick-mode handler: total loss on the first hit,
                // then the drop since the previous hit.
                playerController.ShootEvent = (() =>
                {
                    playerHealthBar.fillAmount = playerController.BloodCount / playerController.MaxBloodCount;
                    if (playerController.BloodCount < 0) playerController.BloodCount = 0;
                    playerHealthText.text = (int)playerController.BloodCount + "/" + (int)playerController.MaxBloodCount;

                    if (playerBloodCount == 0)
                    {
                        playerBloodCount = playerController.MaxBloodCount - playerController.BloodCount;
                        tempPlayerBloodCount = playerController.BloodCount;
                        playerDamageText.text = "-" + (int)playerBloodCount;
                    }
                    else
                    {
                        if (tempPlayerBloodCount > 0)
                        {
                            tempPlayerBloodCount = tempPlayerBloodCount - playerController.BloodCount;
                            playerDamageText.text = "-" + (int)tempPlayerBloodCount;
                            tempPlayerBloodCount = playerController.BloodCount;
                        }
                    }

                    StartCoroutine(HidePlayerDamage());
                });
                enemyController.ShootEvent = (() =>
                {
                    enemyHealthBar.fillAmount = enemyController.BloodCount / enemyController.MaxBloodCount;
                    if (enemyController.BloodCount < 0) enemyController.BloodCount = 0;
                    enemyHealthText.text = (int)enemyController.BloodCount + "/" + (int)enemyController.MaxBloodCount;

                    if (enemyBloodCount == 0)
                    {
                        enemyBloodCount = enemyController.MaxBloodCount - enemyController.BloodCount;
                        tempEnemyBloodCount = enemyController.BloodCount;
                        enemyDamageText.text = "-" + (int)enemyBloodCount;
                    }
                    else
                    {
                        if (tempEnemyBloodCount > 0)
                        {
                            tempEnemyBloodCount = tempEnemyBloodCount - enemyController.BloodCount;
                            enemyDamageText.text = "-" + (int)tempEnemyBloodCount;
                            tempEnemyBloodCount = enemyController.BloodCount;
                        }
                    }

                    StartCoroutine(HideEnemyDamage());
                });

                playerController.FireEvent = (() =>
                {
                    playerCapasityText.text = playerController.frontArmController.BulletCount + "";
                });

                enemyController.FireEvent = (() =>
                {
                    enemyCapasityText.text = enemyController.frontArmController.BulletCount + "";
                });
                break;
			// The target modes have no opponent: the health bar and enemy ammo are hidden, and
			// only the player's FireEvent is assigned. The shown reward is the gold value at the
			// hit type's enum index in valueExpDataList.
			case GameMode.BirdGame:
				shootBirdPanel.gameObject.SetActive (true);
				healthBarObject.gameObject.SetActive(false);
				enemyCapasityObj.SetActive (false);
				birdPrice.text = GameData.Instance.valueExpDataList [(int)ValueExpType.HitBird].goldValue + "";
				playerCapasityText.text = playerController.frontArmController.BulletCount + "";
				playerController.FireEvent = (() =>
					{
						playerCapasityText.text = playerController.frontArmController.BulletCount + "";
					});
				break;
			case GameMode.BottleGame:
				shootBottlePanel.gameObject.SetActive (true);
				healthBarObject.gameObject.SetActive(false);
				enemyCapasityObj.SetActive (false);
				bottlePrice.text = GameData.Instance.valueExpDataList [(int)ValueExpType.HitBottle].goldValue + "";
				playerCapasityText.text = playerController.frontArmController.BulletCount + "";
				playerController.FireEvent = (() =>
					{
						playerCapasityText.text = playerController.frontArmController.BulletCount + "";
					});
				break;
			case GameMode.KnifeGame:
				shootKnifePanel.gameObject.SetActive (true);
				healthBarObject.gameObject.SetActive(false);
				enemyCapasityObj.SetActive (false);
				knifePrice.text = GameData.Instance.valueExpDataList [(int)ValueExpType.HitKnife].goldValue + "";
				playerCapasityText.text = playerController.frontArmController.BulletCount + "";
				playerController.FireEvent = (() =>
					{
						playerCapasityText.text = playerController.frontArmController.BulletCount + "";
					});
				break;
        }
    }

    /// <summary>
    /// Endless runs get their own win screen, and the other four modes share one; any other mode
    /// pushes nothing.
    /// </summary>
    void OnGameEndVictory(object sender, EventArgs args)
    {
        var gameMode = GameData.Instance.gameMode;
        switch (gameMode)
        {
            case GameMode.QuickGame:
            case GameMode.BirdGame:
            case GameMode.KnifeGame:
            case GameMode.BottleGame:
                Singleton<ContextManager>.Instance.Push(new WinContext1());
                break;
            case GameMode.EndlessGame:
                Singleton<ContextManager>.Instance.Push(new WinContext2());
                break;
        }
    }

    /// <summary>
    /// Quick fights, the three target modes and endless each map to a different lose screen.
    /// </summary>
    void OnGameEndFail(object sender, EventArgs args)
    {
        var gameMode = GameData.Instance.gameMode;
        switch (gameMode)
        {
            case GameMode.QuickGame:
                Singleton<ContextManager>.Instance.Push(new LoseContext1());
                break;
            case GameMode.BirdGame:
            case GameMode.KnifeGame:
            case GameMode.BottleGame:
                Singleton<ContextManager>.Instance.Push(new LoseContext2());
                break;
            case GameMode.EndlessGame:
                Singleton<ContextManager>.Instance.Push(new LoseContext3());
                break;
        }
    }

    /// <summary>
    /// Clears the popup to a single space, not an empty string.
    /// </summary>
    IEnumerator HidePlayerDamage()
    {
        yield return new WaitForSeconds(0.8f);
        playerDamageText.text = " ";
    }

    IEnumerator HideEnemyDamage()
    {
        yield return new WaitForSeconds(0.8f);
        enemyDamageText.text = " ";
    }
}
