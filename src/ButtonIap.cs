using UnityEngine;
using UnityEngine.UI;
using ZendaRa;

/// <summary>
/// A Button that buys a store product through PluginManager; the answer comes as IAP_EVENT.
/// </summary>
public class ButtonIap : MonoBehaviour
{
    private IapProduct product;

    /// <summary>
    /// Binds the button to product, replacing the product of an earlier Init.
    /// </summary>
    public void Init(IapProduct product)
    {
        this.product = product;
        Button button = GetComponent<Button>();
        button.onClick.RemoveAllListeners();
        button.onClick.AddListener(() =>
        {
            AudioManager.Instance.PlayTone(ToneType.ButtonClick);
            PluginManager.Instance.Purchase(this.product);
        });
    }
}
