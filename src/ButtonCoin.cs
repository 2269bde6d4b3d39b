using System;
using UnityEngine;
using UnityEngine.UI;
using ZendaRa;

/// <summary>
/// A Button that buys an item with gold; coinText shows the price.
/// </summary>
public class ButtonCoin : MonoBehaviour
{
    public Text coinText;

    /// <summary>
    /// On click: with enough gold the item's goldCost is paid and successEvent runs; otherwise
    /// shortContext (the coin shop) is pushed. Callers pay in GameCashType.Gold.
    /// </summary>
    public void Init(ZendaRaObject item, BaseContext shortContext, GameCashType cashType, Action successEvent)
    {
        Button button = GetComponent<Button>();
        button.onClick.RemoveAllListeners();
        button.onClick.AddListener(() =>
        {
            AudioManager.Instance.PlayTone(ToneType.ButtonClick);
            int cost = GoldCost(item);
            if (GameData.Instance.profileData.Gold >= cost)
            {
                GameData.Instance.profileData.Gold -= cost;
                successEvent();
            }
            else
            {
                Singleton<ContextManager>.Instance.Push(shortContext);
            }
        });
    }

    private static int GoldCost(ZendaRaObject item)
    {
        switch (item.objectType)
        {
            case ZendaRaObjectType.Character:
                return ((CharacterData)item).goldCost;
            case ZendaRaObjectType.Gun:
                return ((GunData)item).goldCost;
            case ZendaRaObjectType.Helmet:
                return ((HelmetData)item).goldCost;
            default:
                return ((LiveData)item).goldCost;
        }
    }
}
