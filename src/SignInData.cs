/*
 * One sign-in reward: its icon name and gold amount.
 */
using System;
using UnityEngine;

[Serializable]
public class SignInData
{
    public string iconName;
    public int goldCount;
}
