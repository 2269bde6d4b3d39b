/*
 * Shows the profile's watched-ad count in a text and lets the player earn more. The button plays a
 * click sound and requests a rewarded ad on the Unity channel. When the ad finishes, the count
 * goes up by one, a WatchAds_End notification is posted and the text is redrawn. While enabled,
 * the text also redraws on the profile's adsRefreshEvent.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;
using ZendaRa;

public class AdsDisplay : MonoBehaviour
{
    public Text coinText;
    public Button watchAdsBtn;

    void Start()
    {
        Refresh();
        watchAdsBtn.onClick.RemoveAllListeners();
        watchAdsBtn.onClick.AddListener(watchAds);
    }

    private void watchAds()
    {
        AudioManager.Instance.PlayTone(ToneType.ButtonClick);
        PluginManager.Instance.ShowRewardAds(adsFinished, RewardVideoChannel.UNITY);
    }

    private void adsFinished()
    {
        GameData.Instance.profileData.AdsCount++;
        Singleton<XJEventManager>.Instance.PostNotification(XJEventType.WatchAds_End, this, EventArgs.Empty);
        Refresh();
    }


    public void Refresh()
    {
        if (coinText != null) coinText.text = GameData.Instance.profileData.AdsCount.ToString();
    }

    void OnEnable()
    {
        Refresh();
        GameData.Instance.profileData.adsRefreshEvent += Refresh;
    }

    void OnDisable()
    {
        if (GameData.Instance != null) GameData.Instance.profileData.adsRefreshEvent -= Refresh;
    }
}
