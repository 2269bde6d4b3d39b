/*
 * One lives pack: the count gained and its gold, ads or purchase cost.
 */
using System;

[Serializable]
public class LiveData : ZendaRaObject
{
    public string id;
    public int liveCount;
    public int goldCost;
    public int adsCount;
    public string iapProductId;
}
