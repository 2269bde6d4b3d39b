/*
 * One stage's character id, gun id and blood value.
 */
using System;

[Serializable]
public class StageData
{
    public string id;
    public string characterId;
    public string gunId;
    public int blood;
}
