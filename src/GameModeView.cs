/*
 * Defines the game-mode menu and the context that opens it. GameModeContext gets the view's UI
 * type from UIManager by the name "GameModeView", and the view's InitOnce, OnEnter and OnExit
 * overrides handle its lifecycle. InitOnce binds each widget by path, sets localized labels and
 * wires the buttons. Each of the five mode buttons stores a GameMode in GameData and then loads
 * the fight scene. The return button pops from ContextManager and the coin button pushes a
 * BuyCoinContext onto it.
 */
using UnityEngine;
using ZendaRa;
using UnityEngine.UI;

public class GameModeContext : BaseContext
{
    /// <summary>
    /// The string is the key UIManager uses to look up this view's UI type.
    /// </summary>
    public GameModeContext()
        : base(Singleton<UIManager>.Instance.GetUIType("GameModeView"))
    {

    }
}

public class GameModeView : BaseView
{
    private Button returnButton;

    private Button quickPlay;
    private Button ranking;
    private Button birdsHunt;
    private Button stageMode;
    private Button shakingBottle;
    private Button knifeShooting;

    //购买金币
    private Button buyCoin;
    //观看视频
    private Button watchVideo;

    private Text quickPlayText;
    private Text rankingText;
    private Text birdsHuntText;
    private Text stageModeText;
    private Text shakingBottleText;
    private Text knifeShootingText;

    /// <summary>
    /// Every child is found by a fixed path under bg, so renaming one breaks its GetComponent call.
    /// Labels are set from LTLocalization keys only here, in InitOnce.
    /// </summary>
    public override void InitOnce()
    {
        base.InitOnce();

        returnButton = transform.Find("bg/return").GetComponent<Button>();

        quickPlay = transform.Find("bg/quickPlay").GetComponent<Button>();
        ranking = transform.Find("bg/ranking").GetComponent<Button>();
        birdsHunt = transform.Find("bg/birdsHunt").GetComponent<Button>();
        stageMode = transform.Find("bg/stageMode").GetComponent<Button>();
        shakingBottle = transform.Find("bg/shakingBottle").GetComponent<Button>();
        knifeShooting = transform.Find("bg/knifeShooting").GetComponent<Button>();

        buyCoin = transform.Find("bg/buyCoin/Button").GetComponent<Button>();
        watchVideo = transform.Find("bg/watchVideo/Button").GetComponent<Button>();

        quickPlayText = transform.Find("bg/quickPlay/Text").GetComponent<Text>();
        rankingText = transform.Find("bg/ranking/Text").GetComponent<Text>();
        birdsHuntText = transform.Find("bg/birdsHunt/Text").GetComponent<Text>();
        stageModeText = transform.Find("bg/stageMode/Text").GetComponent<Text>();
        shakingBottleText = transform.Find("bg/shakingBottle/Text").GetComponent<Text>();
        knifeShootingText = transform.Find("bg/knifeShooting/Text").GetComponent<Text>();

        quickPlayText.text = LTLocalization.GetText("34");
        rankingText.text = LTLocalization.GetText("36");
        birdsHuntText.text = LTLocalization.GetText("37");
        stageModeText.text = LTLocalization.GetText("35");
        shakingBottleText.text = LTLocalization.GetText("39");
        knifeShootingText.text = LTLocalization.GetText("38");

        returnButton.onClick.AddListener(() =>
        {
            AudioManager.Instance.PlayTone(ToneType.ButtonClick);
            // Pops the top context off the ContextManager stack.
            Singleton<ContextManager>.Instance.Pop();
        });

        buyCoin.onClick.AddListener(() =>
        {
            AudioManager.Instance.PlayTone(ToneType.ButtonClick);
            // Pushes the coin shop instead of replacing this screen, so this view's context stays
            // beneath it on the stack.
            Singleton<ContextManager>.Instance.Push(new BuyCoinContext());
        });

        quickPlay.onClick.AddListener(() =>
        {
            AudioManager.Instance.PlayTone(ToneType.ButtonClick);
            // gameMode is written to the shared GameData before the scene load starts; the other
            // mode buttons keep this same order.
            GameData.Instance.gameMode = GameMode.QuickGame;
            SMSceneManager.Instance.LoadScreen(SceneType.FIGHTSCENE);
        });
        ranking.onClick.AddListener(() =>
        {
            AudioManager.Instance.PlayTone(ToneType.ButtonClick);
            // Unlike the mode buttons, this one leaves gameMode and the scene alone and only opens
            // the leaderboard.
            PluginManager.Instance.ShowLeaderBoard();
        });
        birdsHunt.onClick.AddListener(() =>
        {
            AudioManager.Instance.PlayTone(ToneType.ButtonClick);
            GameData.Instance.gameMode = GameMode.BirdGame;
            SMSceneManager.Instance.LoadScreen(SceneType.FIGHTSCENE);
        });
        stageMode.onClick.AddListener(() =>
        {
            AudioManager.Instance.PlayTone(ToneType.ButtonClick);
            GameData.Instance.gameMode = GameMode.EndlessGame;
            SMSceneManager.Instance.LoadScreen(SceneType.FIGHTSCENE);
        });
        shakingBottle.onClick.AddListener(() =>
        {
            AudioManager.Instance.PlayTone(ToneType.ButtonClick);
            GameData.Instance.gameMode = GameMode.BottleGame;
            SMSceneManager.Instance.LoadScreen(SceneType.FIGHTSCENE);
        });
        knifeShooting.onClick.AddListener(() =>
        {
            AudioManager.Instance.PlayTone(ToneType.ButtonClick);
            GameData.Instance.gameMode = GameMode.KnifeGame;
            SMSceneManager.Instance.LoadScreen(SceneType.FIGHTSCENE);
        });
    }

    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);

        // Makes the view visible each time its context is entered.
        gameObject.SetActive(true);
    }



    public override void OnExit(BaseContext context)
    {
        base.OnExit(context);
        // The GameObject is destroyed rather than hidden, so entering again needs a new instance.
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
