/*
 * Holds game-wide upper limits for gun, blood and helmet stats, and the quick-game blood range.
 */
using System;

[Serializable]
public class GlobalData
{
    public int attackMax;
    public float fireRateMax;
    public int gunCapacityMax;
    public float drawGunMax;
    public float bloodMax;
    public float bloodGrowMax;
    public int quickGameBloodRangeX;
    public int quickGameBloodRangeY;
    public float helmetBloodMax;
}
