/*
 * Links a shop entry to its coin cost and product id.
 */
using System;

[Serializable]
public class ShopData
{
    public string id;
    public int coinCost;
    public string iapProductId;
}
