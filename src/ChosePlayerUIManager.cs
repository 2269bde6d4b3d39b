/*
 * Drives the character-selection panel: it reads the character at the scroll helper's index, shows
 * its health stats, and lays out either an equip button or the purchase buttons (coins, in-app
 * purchase, ads) that can unlock it. Init must run before Start, because Start and ShowPlayerInfo
 * use the widgets and lists it caches. OnEnable attaches the scroll helper and subscribes to
 * purchase and ad events, and OnDisable undoes both. Each redraw goes through ShowPlayerInfo,
 * whether it comes from a scroll index change, a matching successful purchase, the end of an ad or
 * an unlock callback.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using ZendaRa;

public class ChosePlayerUIManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so it is null while no panel exists.
    /// </summary>
    public static ChosePlayerUIManager Instance;

    private PlayerScrollRectHelper scrollRectHelper;

    private ButtonIap buttonIab;
    private ButtonAds buttonAds;
    private ButtonCoin buttonCoin;
    private Button buttonChose;

    private CharacterData playerInfo;  //获取的玩家类实例

    /// <summary>
    /// X positions for the visible buttons: pos0 for one button, pos1 and pos2 for two, pos3 to
    /// pos5 for three. pos0 and pos4 have no initializer, so they are 0f and centre the single or
    /// middle button.
    /// </summary>
    float pos0; //根据按钮数量赋值不同的坐标值
    private float pos1 = -144f;
    private float pos2 = 144f;
    private float pos3 = -200f;
    private float pos4;
    private float pos5 = 200f;

    private bool choseStatus = false;  //选择该角色的状态  已经选择 为true

    /// <summary>
    /// Rebuilt on every ShowPlayerInfo call; its order (coin, IAP, ads) decides which slot each
    /// button takes.
    /// </summary>
    List<Transform> buttonTransformList;  //用来放置按钮的transform
    /// <summary>
    /// The same list object as GameData.Instance.characterDataList, so scroll index i maps straight
    /// to entry i.
    /// </summary>
    List<CharacterData> characterDataList; // 角色数据列表  用来计算当前index
    /// <summary>
    /// 存储 角色数据
    /// </summary>
    private string characterId;

    /// <summary>
    /// 存储 当前商品数据
    /// </summary>
    private IapProduct currentIapProduct;

    /// <summary>
    /// 生命条
    /// </summary>
    private Image hpProgressBar;

    /// <summary>
    /// 生命增加条
    /// </summary>
    private Image hpexlProgressBar;

    /// <summary>
    /// 生命值
    /// </summary>
    private Text hpValue;

    /// <summary>
    /// 生命增加值
    /// </summary>
    private Text hpexlValue;

    /// <summary>
    /// 游戏全局数据
    /// </summary>
    private GlobalData globalData;

    void Awake()
    {
        Instance = this;
    }

    void OnDestroy()
    {
        Instance = null;
    }

    /// <summary>
    /// Looks up widgets by fixed hierarchy paths, so a renamed child breaks the matching
    /// GetComponent call. Must run before Start and before any index-change callback, because
    /// ShowPlayerInfo uses every field set here.
    /// </summary>
    public void Init()
    {
        hpProgressBar = transform.Find("bg_down/detal/hp/pg/image").GetComponent<Image>();
        hpexlProgressBar = transform.Find("bg_down/detal/hpexl/pg/image").GetComponent<Image>();
        hpValue = transform.Find("bg_down/detal/hp/value").GetComponent<Text>();
        hpexlValue = transform.Find("bg_down/detal/hpexl/value").GetComponent<Text>();

        buttonIab = transform.Find("bg_down/button_iab").GetComponent<ButtonIap>();
        buttonCoin = transform.Find("bg_down/button_coin").GetComponent<ButtonCoin>();
        buttonAds = transform.Find("bg_down/button_ads").GetComponent<ButtonAds>();
        buttonChose = transform.Find("bg_down/button_choose").GetComponent<Button>();
        
        buttonTransformList = new List<Transform>();
        characterDataList = GameData.Instance.characterDataList;

        globalData = GameData.Instance.globalData;
        // Read once here; GetIndexByCharacterId uses this value, not later changes to the profile.
        characterId = GameData.Instance.profileData.CurrentCharacterId;
    }
    void Start()
    {
        ShowPlayerInfo();
        buttonChose.onClick.AddListener(Choose);
    }
    //猎人选择函数
    void Choose()
    {
        // Equips the character at the scroll index: greys out and disables the choose button,
        // stores that character's id as the profile's current character, then broadcasts
        // EQUIP_CHARACTER.
        AudioManager.Instance.PlayTone(ToneType.ButtonClick);
        if (!choseStatus)
        {
            //修改状态  按钮变灰
            buttonChose.transform.Find("Text").GetComponent<Text>().text = LTLocalization.GetText("10");
            buttonChose.enabled = false;
            buttonChose.image.sprite = GameData.Instance.uiSprite.adsSpriteArray[1];

            int index = scrollRectHelper.CurrentIndex;

            //选择角色 修改他里面的存储的 重新读取的数据
            GameData.Instance.profileData.CurrentCharacterId = characterDataList[index].id;

            XJEventManager.Instance.PostNotification(XJEventType.EQUIP_CHARACTER, this, System.EventArgs.Empty);
        }
        else
        {
            buttonChose.transform.Find("Text").GetComponent<Text>().text = LTLocalization.GetText("9");
            buttonChose.enabled = true;
            buttonChose.image.sprite = GameData.Instance.uiSprite.adsSpriteArray[0];
        }

    }

    void OnEnable()
    {
        // The delegate makes every index change in the scroll helper redraw this panel.
        scrollRectHelper = transform.Find("bg_down/scrollrect").GetComponent<PlayerScrollRectHelper>();
        scrollRectHelper.indexChangeDelegate += ShowPlayerInfo;
        XJEventManager.Instance.AddListener(XJEventType.IAP_EVENT, OnPurchaseEnd);
        XJEventManager.Instance.AddListener(XJEventType.WatchAds_End, WatchAdsFinish);

    }

    void OnDisable()
    {

        scrollRectHelper.indexChangeDelegate -= ShowPlayerInfo;
        XJEventManager.Instance.RemoveListener(XJEventType.IAP_EVENT, OnPurchaseEnd);
        XJEventManager.Instance.RemoveListener(XJEventType.WatchAds_End, WatchAdsFinish);
    }

    /// <summary>
    /// Reacts only to a successful purchase of the same product object that ShowPlayerInfo last
    /// bound to the IAP button. ShowPlayerInfo set that product's productId to the character id, so
    /// the id keys characterDataDictionary directly.
    /// </summary>
    public void OnPurchaseEnd(object sender, System.EventArgs args)
    {
        IapEventArgs e = (IapEventArgs)args;
        if (e.Success)
        {
            if (e.IapProduct == currentIapProduct)
            {
                GameData.Instance.characterDataDictionary[e.IapProduct.productId].Own = true;

                scrollRectHelper.RefreshLock(scrollRectHelper.CurrentIndex);
                ShowPlayerInfo();
            }
        }
    }
    /// <summary>
    /// Redraws the panel for the current index after any ad finishes.
    /// </summary>
    public void WatchAdsFinish(object sender, System.EventArgs args) 
    {
        ShowPlayerInfo();
    }
    /// <summary>
    /// Unlock callback given to the coin and ads buttons; it marks whatever playerInfo holds when
    /// it runs as owned, then refreshes the lock overlay and the buttons.
    /// </summary>
    void UnlockPlayer()
    {
        playerInfo.Own = true;
        scrollRectHelper.RefreshLock(scrollRectHelper.CurrentIndex);
        ShowPlayerInfo();
    }

    void ShowPlayerInfo()
    {
        int index = scrollRectHelper.CurrentIndex;
        // An index outside the list leaves the panel unchanged, and playerInfo keeps the character
        // shown before.
        if (index < 0 || index >= characterDataList.Count)
        {
            return;
        }
        playerInfo = characterDataList[index];
        // Only the character already equipped in the profile gets the disabled, greyed choose
        // button.
        if (playerInfo.id == GameData.Instance.profileData.CurrentCharacterId)
        {
            buttonChose.transform.Find("Text").GetComponent<Text>().text = LTLocalization.GetText("10");
            buttonChose.enabled = false;
            buttonChose.image.sprite = GameData.Instance.uiSprite.adsSpriteArray[1];
        }
        else
        {
            buttonChose.transform.Find("Text").GetComponent<Text>().text = LTLocalization.GetText("9");
            buttonChose.enabled = true;
            buttonChose.image.sprite = GameData.Instance.uiSprite.adsSpriteArray[0];
        }
        //角色信息  名字  介绍 数据展示
        hpProgressBar.fillAmount = playerInfo.blood / globalData.bloodMax;
        hpValue.text = playerInfo.blood.ToString();

        // Both bars show a stat divided by its maximum from GlobalData, so every character is
        // drawn on the same scale.
        hpexlProgressBar.fillAmount = playerInfo.levelUpBlood / globalData.bloodGrowMax;
        hpexlValue.text = playerInfo.levelUpBlood.ToString();


        // All four buttons are hidden first, so buttons left over from the previous character
        // never stay visible; only buttons added below are shown again.
        buttonTransformList.Clear();
        //选择关闭 三个按钮对象 看看哪个页面应该被激活
        buttonIab.gameObject.SetActive(false);
        buttonAds.gameObject.SetActive(false);
        buttonCoin.gameObject.SetActive(false);
        buttonChose.gameObject.SetActive(false);

        // An owned character gets only the choose button; otherwise each purchase route the data
        // allows is added, in the order coin, IAP, ads.
        if (playerInfo.Own) // 是否已有 选择按钮
        {
            buttonTransformList.Add(buttonChose.transform);

        }
        else
        {
            //把第一个三个按钮都放入buttonList中

            if (playerInfo.goldCost > 0)
            {
                buttonCoin.coinText.text = playerInfo.goldCost + string.Empty;
                buttonTransformList.Add(buttonCoin.transform);
                //初始化
               buttonCoin.Init(playerInfo, new BuyCoinContext(), GameCashType.Gold, () => UnlockPlayer());
            }

            if (playerInfo.objectType == ZendaRaObjectType.Character && playerInfo.iapProductId != "-1")
            {

                // Changes the shared product entry so its type is Character and its productId is
                // the character id; OnPurchaseEnd depends on that id.
                GameData.Instance.iapProductDataDictionary[playerInfo.iapProductId].iapProductType = IapProductType.Character;
                GameData.Instance.iapProductDataDictionary[playerInfo.iapProductId].productId = playerInfo.id;

                //初始化
                buttonIab.Init(GameData.Instance.iapProductDataDictionary[playerInfo.iapProductId]);
                // Kept so OnPurchaseEnd can match this exact product.
                currentIapProduct = GameData.Instance.iapProductDataDictionary[playerInfo.iapProductId];
                buttonTransformList.Add(buttonIab.transform);
            }

            if (playerInfo.adsCount > 0)
            {
                buttonTransformList.Add(buttonAds.transform);
                //初始化
                buttonAds.Init(playerInfo, GameCashType.AdsPoint, () => UnlockPlayer());
            }
        }



        //重新设置 3个按钮的坐标

        int count = buttonTransformList.Count;
        // Example: two buttons go to x = -144 and 144, three go to -200, 0 and 200, and y and z
        // stay as they were. A count of 0 (not owned, and no coin, IAP or ads route) leaves every
        // button hidden.
        if (count == 1)
        {
            buttonTransformList[0].gameObject.SetActive(true);
            buttonTransformList[0].localPosition = new Vector3(pos0, buttonTransformList[0].localPosition.y, buttonTransformList[0].localPosition.z);
        }
        else if (count == 2)
        {
            buttonTransformList[0].gameObject.SetActive(true);
            buttonTransformList[1].gameObject.SetActive(true);
            buttonTransformList[0].localPosition = new Vector3(pos1, buttonTransformList[0].localPosition.y, buttonTransformList[0].localPosition.z);
            buttonTransformList[1].localPosition = new Vector3(pos2, buttonTransformList[1].localPosition.y, buttonTransformList[1].localPosition.z);
        }
        else if (count == 3)
        {
            buttonTransformList[0].gameObject.SetActive(true);
            buttonTransformList[1].gameObject.SetActive(true);
            buttonTransformList[2].gameObject.SetActive(true);
            buttonTransformList[0].localPosition = new Vector3(pos3, buttonTransformList[0].localPosition.y, buttonTransformList[0].localPosition.z);
            buttonTransformList[1].localPosition = new Vector3(pos4, buttonTransformList[1].localPosition.y, buttonTransformList[1].localPosition.z);
            buttonTransformList[2].localPosition = new Vector3(pos5, buttonTransformList[2].localPosition.y, buttonTransformList[2].localPosition.z);
        }
    }

    /// <summary>
    /// 读取角色数据之后获得 序列值 进入scrollect  scrollectr同时记录该序列
    /// </summary>
    public void GetIndexByCharacterId()
    {
        // Searches for the id read in Init; each match sets the helper's start index and then
        // initialises it, while no match leaves the helper uninitialised here.
        for (int i = 0; i < characterDataList.Count; i++)
        {
            if (characterDataList[i].id == characterId)
            {
                scrollRectHelper.SetStartPosition(i);
                scrollRectHelper.Init();
            }
        }
    }

}
