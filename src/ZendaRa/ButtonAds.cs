/*
 * Sets up a button that buys one item (a character, gun, helmet or life) with either gold or
 * watched-ad points kept in the profile. Init can write a "have/need" ad label and enable or grey
 * the button. It then replaces the click listeners with one that checks the balance against the
 * item's cost, deducts it and calls successEvent. The enabled state and sprite change only in
 * Init, so they reflect the counts at the last Init call.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

namespace ZendaRa
{
    public class ButtonAds : MonoBehaviour
    {
        private ZendaRaObject zendaRaObject;

        public Text adsText;

        /// <summary>
        /// objectType must match the runtime class of zendaRaObject, since each case casts to that
        /// class and a mismatch throws InvalidCastException.
        /// </summary>
        public void Init(ZendaRaObject zendaRaObject, GameCashType type, Action successEvent)
        {
            this.zendaRaObject = zendaRaObject;
            Button button = GetComponent<Button>();
            // Without a Button, nothing is set up: no label is written, and the old listeners
            // stay.
            if (button == null)
            {
                Debug.LogError("CoinButton 为空");
                return;
            }
            // Label and availability are touched only when an ads label is assigned and the price
            // is in ad points; gold mode leaves the enabled state and sprite as they were.
            if (adsText != null)
            {
                // Read once and reused for whichever case builds the label.
                int adsCount = GameData.Instance.profileData.AdsCount;
                if (type == GameCashType.AdsPoint)
                {

                    // Only these four types are handled; any other type leaves the label untouched
                    // and, on click, does nothing after the sound.
                    switch (zendaRaObject.objectType)
                    {
                        case ZendaRaObjectType.Character:
                            CharacterData characterData = (CharacterData)zendaRaObject;
                            // E.g. 3 ads watched against a cost of 5 shows 3/5 and greys the
                            // button; at 5 or more, it is enabled with sprite 0.
                            adsText.text = adsCount + "/" + characterData.adsCount;
                            // Owned items keep their current enabled state and sprite; only the
                            // label changes.
                            if (!characterData.Own)
                            {
                                if (GameData.Instance.profileData.AdsCount < characterData.adsCount)
                                {
                                    // A disabled Button component stops reacting to clicks, so the
                                    // listener below cannot fire until a later Init enables it.
                                    button.enabled = false;
                                    button.image.sprite = GameData.Instance.uiSprite.adsSpriteArray[1];
                                }
                                else
                                {
                                    button.enabled = true;
                                    button.image.sprite = GameData.Instance.uiSprite.adsSpriteArray[0];
                                }
                            }
                            break;
                        case ZendaRaObjectType.Gun:
                            GunData gunData = (GunData)zendaRaObject;
                            adsText.text = adsCount + "/" + gunData.adsCount;
                            if (!gunData.Own)
                            {
                                if (GameData.Instance.profileData.AdsCount < gunData.adsCount)
                                {
                                    button.enabled = false;
                                    button.image.sprite = GameData.Instance.uiSprite.adsSpriteArray[1];
                                }
                                else
                                {
                                    button.enabled = true;
                                    button.image.sprite = GameData.Instance.uiSprite.adsSpriteArray[0];
                                }
                            }
                            break;
                        case ZendaRaObjectType.Helmet:
                            HelmetData helmetData = (HelmetData)zendaRaObject;
                            adsText.text = adsCount + "/" + helmetData.adsCount;
                            if (!helmetData.Own)
                            {
                                if (GameData.Instance.profileData.AdsCount < helmetData.adsCount)
                                {
                                    button.enabled = false;
                                    button.image.sprite = GameData.Instance.uiSprite.adsSpriteArray[1];
                                }
                                else
                                {
                                    button.enabled = true;
                                    button.image.sprite = GameData.Instance.uiSprite.adsSpriteArray[0];
                                }
                            }
                            break;

                        // Unlike the other cases, lives are checked without looking at ownership.
                        case ZendaRaObjectType.Lives:
                            LiveData live = (LiveData)zendaRaObject;
                            adsText.text = adsCount + "/" + live.adsCount;
                            if (GameData.Instance.profileData.AdsCount < live.adsCount)
                            {
                                button.enabled = false;
                                button.image.sprite = GameData.Instance.uiSprite.adsSpriteArray[1];
                            }
                            else
                            {
                                button.enabled = true;
                                button.image.sprite = GameData.Instance.uiSprite.adsSpriteArray[0];
                            }
                            break;
                    }
                }
            }

            // Clearing first keeps repeated Init calls from stacking purchases; persistent
            // listeners set in the inspector are not removed by this. A type other than Gold or
            // AdsPoint leaves the button with no runtime listener.
            button.onClick.RemoveAllListeners();

            if (type == GameCashType.Gold)
            {
                // The lambda captures the zendaRaObject parameter, so each Init call binds its own
                // item.
                button.onClick.AddListener(() =>
                {
                    // The click sound plays on every press, even when the balance is too low.
                    AudioManager.Instance.PlayTone(ToneType.ButtonClick);
                    // objectType and the costs are read at click time from the captured object, so
                    // a cost change after Init applies to the next click.
                    switch (zendaRaObject.objectType)
                    {

                        case ZendaRaObjectType.Character:
                            CharacterData characterData = (CharacterData)zendaRaObject;
                            // A purchase happens only when the balance covers the cost. With 120
                            // gold and a cost of 100, 20 remains and successEvent runs; with 90
                            // gold, the click has no effect.
                            if (GameData.Instance.profileData.Gold >= characterData.goldCost)
                            {
                                // Gold is deducted before successEvent, so the callback already
                                // sees the new balance.
                                GameData.Instance.profileData.Gold -= characterData.goldCost;
                                if (successEvent != null)
                                {
                                    successEvent();
                                }
                            }
                            break;
                        // The gun, helmet and lives cases repeat this check with each item's own
                        // goldCost.
                        case ZendaRaObjectType.Gun:
                            GunData gunData = (GunData)zendaRaObject;
                            if (GameData.Instance.profileData.Gold >= gunData.goldCost)
                            {
                                GameData.Instance.profileData.Gold -= gunData.goldCost;
                                if (successEvent != null)
                                {
                                    successEvent();
                                }
                            }
                            break;
                        case ZendaRaObjectType.Helmet:
                            HelmetData helmetData = (HelmetData)zendaRaObject;
                            if (GameData.Instance.profileData.Gold >= helmetData.goldCost)
                            {
                                GameData.Instance.profileData.Gold -= helmetData.goldCost;
                                if (successEvent != null)
                                {
                                    successEvent();
                                }
                            }
                            break;

                        case ZendaRaObjectType.Lives:
                            LiveData live = (LiveData)zendaRaObject;
                            if (GameData.Instance.profileData.Gold >= live.goldCost)
                            {
                                GameData.Instance.profileData.Gold -= live.goldCost;
                                if (successEvent != null)
                                {
                                    successEvent();
                                }
                            }
                            break;
                    }
                });
            }
            else if (type == GameCashType.AdsPoint)
            {
                // Ad-point mode: the same flow, with AdsCount as the balance and adsCount as the
                // price.
                button.onClick.AddListener(() =>
                {

                    AudioManager.Instance.PlayTone(ToneType.ButtonClick);

                    switch (zendaRaObject.objectType)
                    {
                        case ZendaRaObjectType.Character:
                            CharacterData characterData = (CharacterData)zendaRaObject;
                            // Spending lowers the shared AdsCount: 7 minus a cost of 5 leaves 2,
                            // and the label is rewritten as 2/5.
                            if (GameData.Instance.profileData.AdsCount >= characterData.adsCount)
                            {
                                // The button is not greyed after spending here; it stays enabled
                                // until the next Init.
                                GameData.Instance.profileData.AdsCount -= characterData.adsCount;
                                adsText.text = GameData.Instance.profileData.AdsCount + "/" + characterData.adsCount;
                                if (successEvent != null)
                                {
                                    successEvent();
                                }
                            }
                            break;
                        // The gun, helmet and lives cases below repeat the character logic with
                        // their own adsCount.
                        case ZendaRaObjectType.Gun:
                            GunData gunData = (GunData)zendaRaObject;
                            if (GameData.Instance.profileData.AdsCount >= gunData.adsCount)
                            {
                                GameData.Instance.profileData.AdsCount -= gunData.adsCount;
                                adsText.text = GameData.Instance.profileData.AdsCount + "/" + gunData.adsCount;
                                if (successEvent != null)
                                {
                                    successEvent();
                                }
                            }
                            break;
                        case ZendaRaObjectType.Helmet:
                            HelmetData helmetData = (HelmetData)zendaRaObject;
                            if (GameData.Instance.profileData.AdsCount >= helmetData.adsCount)
                            {
                                GameData.Instance.profileData.AdsCount -= helmetData.adsCount;
                                adsText.text = GameData.Instance.profileData.AdsCount + "/" + helmetData.adsCount;
                                if (successEvent != null)
                                {
                                    successEvent();
                                }
                            }
                            break;
                        case ZendaRaObjectType.Lives:
                            LiveData live = (LiveData)zendaRaObject;
                            if (GameData.Instance.profileData.AdsCount >= live.adsCount)
                            {
                                // Lives use the same flow, so each life bought costs its full
                                // adsCount.
                                GameData.Instance.profileData.AdsCount -= live.adsCount;
                                adsText.text = GameData.Instance.profileData.AdsCount + "/" + live.adsCount;
                                if (successEvent != null)
                                {
                                    successEvent();
                                }
                            }
                            break;
                    }
                });
            }
        }
    }
}
