/*
 * Base class of the character, gun, helmet and lives data, adding only an object type.
 */
using System;
using UnityEngine;

[Serializable]
public class ZendaRaObject
{
    [Header("游戏内物品数据")]
    public ZendaRaObjectType objectType;
}
