/*
 * Holds an array of ads sprites for the UI.
 */
using System;
using UnityEngine;

[Serializable]
public class UiSprite
{
    public Sprite[] adsSpriteArray;
}
