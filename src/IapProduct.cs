/*
 * Describes one purchasable product. Its price, type, product id and price tag are hidden from the
 * Inspector, and the price tag starts as "?".
 */
using System;
using UnityEngine;

[Serializable]
public class IapProduct
{
    public string id;
    public string iapKey;
    public string txtKey;
    public int coinCost;

    [HideInInspector]
    public int price;
    [HideInInspector]
    public IapProductType iapProductType;
    [HideInInspector]
    public string productId;
    [HideInInspector]
    public string priceTag = "?";
}
