/*
 * Gold and exp values for one ValueExpType, keyed by that type in GameData.
 */
using System;

[Serializable]
public class ValueExpData
{
    public ValueExpType valueExpType;
    public string id;
    public int goldValue;
    public int expValue;
}
