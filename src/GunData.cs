/*
 * Holds one gun's template stats and its saved ownership. Setting Own writes to the equipment
 * table, keyed by id and the Gun type, while SetOwn only changes the field.
 */
using UnityEngine;
using System;
using System.Data;
using ZendaRa;
using Mono.Data.Sqlite;

[Serializable]
public class GunData : ZendaRaObject
{
    public string id;
    public string gunName;
    public string iconName;
    public int attackValue;
    public float fireRate;
    public int capasity;
    public float drawGunTime;
    public int goldCost;
    public int adsCount;
    public string iapProductId;

    [SerializeField]
    bool own;
    public bool Own
    {
        get { return own; }
        set
        {
            own = value;
            // The type filter keeps gun and helmet rows that share an id apart; a result of 0
            // inserts a new row instead.
            int r = dbAccess.UpdateInto("equipment", new string[] { "own" }, new int[] { value ? 1 : 0 }, " id=" + id + " and type=" + (int)EquipmentType.Gun);
            if (r == 0)
            {
                InsertToDatabase();
            }
        }
    }
    void InsertToDatabase()
    {
        using (IDataReader reader = dbAccess.InsertIntoSpecific("equipment", new string[] { "id", "type", "own" },
        new string[] { id, (int)EquipmentType.Gun + "", own ? "1" : "0" }))
        {
        }
    }


    public DbAccess dbAccess;
    public void SetOwn(bool own)
    {
        this.own = own;
    }
}
