/*
 * Shows a short fight tip with an icon, a localized message and a coin bonus, then hides itself.
 * Create reuses the instance stored on FightSceneManager or builds one from a prefab under the
 * UIRoot object. OnEnable caches the child components once and starts the Show countdown, and
 * later Create calls extend the time left on screen.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class FightTipsManager : MonoBehaviour
{
    private Image icon;
    private Text textTip;
    private Text coinText;

    private bool initialized = false;
    private float tipsShowTime = 0;
    /// <summary>
    /// Each Show step waits a whole second but subtracts 1, so 0.6 alone gives one step: 0.6
    /// becomes -0.4 after one second and the tip hides.
    /// </summary>
    private static float SHOW_TIME = 0.6f;

    /// <summary>
    /// Needs the cached components, so it must follow OnEnable; the tip type's integer value
    /// indexes GameData's tip array.
    /// </summary>
    public void Init(FightTipsType type, int coinCount)
    {
        FightTipsObject obj = GameData.Instance.fightTipsArray[(int)type];
        icon.sprite = obj.icon;
        textTip.text = ZendaRa.LTLocalization.GetText(obj.textTips);
        coinText.text = "+" + coinCount;
    }

    void OnEnable()
    {
        if (!initialized)
        {
            icon = transform.Find("icon").GetComponent<Image>();
            textTip = transform.Find("Text").GetComponent<Text>();
            coinText = transform.Find("pb/Text").GetComponent<Text>();

            initialized = true;
        }
        // Every enable resets the time and starts a new Show coroutine.
        tipsShowTime = SHOW_TIME;
        StartCoroutine(Show());
    }

    IEnumerator Show()
    {
        while (tipsShowTime > 0)
        {
            yield return new WaitForSeconds(1);
            tipsShowTime--;
        }
        gameObject.SetActive(false);
    }

    public static void Create(FightTipsType type, int coinCount)
    {
        FightTipsManager instance = FightSceneManager.Instance.fightTipsManager;
        if (instance != null)
        {
            // Extending an active tip adds 0.6 here and 0.6 below: 0.6 becomes 1.8, which hides
            // after two steps.
            if (instance.gameObject.activeSelf)
            {
                instance.tipsShowTime += SHOW_TIME;
            }
            else
            {
                // SetActive(true) runs OnEnable, which resets the time to 0.6; the line below then
                // makes it 1.2, two seconds on screen.
                instance.tipsShowTime = SHOW_TIME;
                instance.gameObject.SetActive(true);
            }
            instance.tipsShowTime += SHOW_TIME;
            instance.Init(type, coinCount);
        }
        else
        {
            GameObject tipsObj = Resources.Load("View/FightScene/fightTipDisplay") as GameObject;
            // If the prefab is saved active, Instantiate runs OnEnable, so the components are
            // cached before Init is called.
            GameObject obj = Instantiate(tipsObj);
            Transform parent = GameObject.FindGameObjectWithTag("UIRoot").transform;
            RectTransform trans = obj.GetComponent<RectTransform>();
            trans.SetParent(parent, false);
            trans.anchoredPosition = new Vector3(0, 200, 0);
            trans.localScale = Vector3.one;
            FightTipsManager fightTipsManager = obj.GetComponent<FightTipsManager>();
            FightSceneManager.Instance.fightTipsManager = fightTipsManager;
            fightTipsManager.Init(type, coinCount);
        }
    }
}
