using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ZendaRa;

/// <summary>
/// Daily sign-in: one claim a calendar day gives the gold of the next day in
/// GameData.siginDataList. After the last day the "dailygiftend" flag is stored and
/// DAILYGIFT_END posted, so the home menu hides its sign-in button for good.
/// </summary>
public class SignInView : BaseView
{
    /// <summary>
    /// PlayerPrefs keys: how many days were claimed, and the date (yyyyMMdd) of the last claim.
    /// </summary>
    private const string ClaimedDaysKey = "signinday";
    private const string LastClaimDateKey = "signindate";

    private Button claim;
    private Button close;
    private Text claimText;
    private List<GameObject> claimedMarks;

    public override void InitOnce()
    {
        base.InitOnce();
        claim = transform.Find("bg/claim").GetComponent<Button>();
        claimText = transform.Find("bg/claim/Text").GetComponent<Text>();
        close = transform.Find("bg/close").GetComponent<Button>();
        transform.Find("bg/title/Text").GetComponent<Text>().text = LTLocalization.GetText("75");

        // The day template is filled for day 1 and copied for the others.
        Transform template = transform.Find("bg/days/day");
        List<SignInData> days = GameData.Instance.siginDataList;
        claimedMarks = new List<GameObject>();
        for (int i = 0; i < days.Count; i++)
        {
            Transform day = template;
            if (i > 0)
            {
                day = Instantiate(template.gameObject).transform;
                day.SetParent(template.parent, false);
                day.localPosition = template.localPosition + new Vector3(i * 150, 0, 0);
            }
            day.name = "day" + (i + 1);
            day.Find("Text").GetComponent<Text>().text = LTLocalization.GetText("76") + " " + (i + 1);
            day.Find("gold").GetComponent<Text>().text = days[i].goldCount.ToString();
            day.Find("icon").GetComponent<Image>().sprite = Resources.Load<Sprite>("Texture/sign/" + days[i].iconName);
            claimedMarks.Add(day.Find("got").gameObject);
        }

        claim.onClick.AddListener(Claim);
        close.onClick.AddListener(() =>
        {
            AudioManager.Instance.PlayTone(ToneType.ButtonClick);
            Singleton<ContextManager>.Instance.Pop();
        });
    }

    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);
        Refresh();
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

    private static int Today
    {
        get { return int.Parse(DateTime.Now.ToString("yyyyMMdd")); }
    }

    private int ClaimedDays
    {
        get { return PlayerPrefs.HasKey(ClaimedDaysKey) ? PlayerPrefs.GetInt(ClaimedDaysKey) : 0; }
    }

    private bool CanClaim
    {
        get
        {
            bool claimedToday = PlayerPrefs.HasKey(LastClaimDateKey) && PlayerPrefs.GetInt(LastClaimDateKey) == Today;
            return !claimedToday && ClaimedDays < claimedMarks.Count;
        }
    }

    private void Claim()
    {
        AudioManager.Instance.PlayTone(ToneType.ButtonClick);
        if (!CanClaim)
        {
            return;
        }
        int day = ClaimedDays;
        GameData.Instance.profileData.Gold += GameData.Instance.siginDataList[day].goldCount;
        PlayerPrefs.SetInt(ClaimedDaysKey, day + 1);
        PlayerPrefs.SetInt(LastClaimDateKey, Today);
        if (day + 1 == claimedMarks.Count)
        {
            PlayerPrefs.SetInt("dailygiftend", 1);
            Singleton<XJEventManager>.Instance.PostNotification(XJEventType.DAILYGIFT_END, this, EventArgs.Empty);
        }
        Refresh();
    }

    /// <summary>
    /// Marks the claimed days; the claim button reads "claim" only while today's gold is due.
    /// </summary>
    private void Refresh()
    {
        for (int i = 0; i < claimedMarks.Count; i++)
        {
            claimedMarks[i].SetActive(i < ClaimedDays);
        }
        bool canClaim = CanClaim;
        claim.enabled = canClaim;
        claimText.text = LTLocalization.GetText(canClaim ? "77" : "78");
    }
}
