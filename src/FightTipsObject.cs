/*
 * Pairs a fight tip type with its icon and text.
 */
using System;
using UnityEngine;

[Serializable]
public class FightTipsObject
{
    public FightTipsType type;
    public Sprite icon;
    public string textTips;
}
