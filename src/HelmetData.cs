/*
 * Holds one helmet's template data, placement offset and rotation, and its saved ownership. Own
 * saves to the equipment table under the Helmet type, while SetOwn changes only the field.
 */
using UnityEngine;using System;
using System.Data;
using ZendaRa;
using Mono.Data.Sqlite;

[Serializable]
public class HelmetData : ZendaRaObject
{
    public string id;
    public string name;
    public string description;
    public string iconName;
    public int size;
    public int shootCount;
    public Vector2 helmetOffset;
    public float helmetRotate;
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
            int r = dbAccess.UpdateInto("equipment", new string[] { "own" }, new int[] { value ? 1 : 0 }, " id=" + id + " and type=" + (int)EquipmentType.Helmet);
            if (r == 0)
            {
                InsertToDatabase();
            }
        }
    }
    void InsertToDatabase()
    {
        // Inserts id, the Helmet type number and own as strings, so the row matches the update
        // filter next time.
        using (IDataReader reader = dbAccess.InsertIntoSpecific("equipment", new string[] { "id", "type", "own" },
        new string[] { id, (int)EquipmentType.Helmet + "", own ? "1" : "0" }))
        {
        }
    }

    public int bloodAdd;
    public DbAccess dbAccess;
    /// <summary>
    /// Used while loading, before dbAccess is assigned.
    /// </summary>
    public void SetOwn(bool own)
    {
        this.own = own;
    }
}
