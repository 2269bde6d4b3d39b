/*
 * Sets up a button that plays a rewarded ad; when the ad finishes, one watched ad is added to the
 * profile and successEvent is called. The label uses the given key if an ad channel is available,
 * otherwise the fixed key.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

namespace ZendaRa
{
    public class ButtonWatchAds : MonoBehaviour
    {

        private const string adsUnAvailableKey = "70";

        private string adsAvailableKey = string.Empty;
        public Button button;
        public Text buttonText;

        public void Init(string ltlocalizationKey, Action successEvent)
        {
            adsAvailableKey = ltlocalizationKey;
            var rvc = PluginManager.Instance.AvailableRewardVideoChannel();
            // The channel is looked up once and captured for the click, so both label and channel
            // stay as they were at this Init.
            buttonText.text = rvc == RewardVideoChannel.NONE ? LTLocalization.GetText(adsUnAvailableKey) : LTLocalization.GetText(adsAvailableKey);

            Button button = GetComponent<Button>();
            if (button == null)
            {
                Debug.LogError("Ads Button 为空");
                return;
            }
            button.onClick.RemoveAllListeners();
            button.onClick.AddListener(() =>
            {
                AudioManager.Instance.PlayTone(ToneType.ButtonClick);
                PluginManager.Instance.ShowRewardAds(() =>
                {
                    GameData.Instance.profileData.AdsCount++;
                    if (successEvent != null) successEvent();
                }, rvc);
            });
        }
    }

}
