/*
 * Holds the player's saved profile: lives, gold, ads count, round, and the selected character, gun
 * and helmet. Init must run first, since it stores the database handle and loads the row with this
 * id. Each property setter then updates its one column, and when the update returns 0 it inserts a
 * full row from all current fields. Gold and AdsCount also call their refresh Action before
 * saving.
 */
using System;
using System.Data;
using UnityEngine;
using System.Text;
using ZendaRa;
using Mono.Data.Sqlite;

[Serializable]
public class ProfileData
{
    /// <summary>
    /// Selects this profile's row in every query.
    /// </summary>
    public string id;

    [SerializeField]
    int lives;
    /// <summary>
    /// 生命值
    /// </summary>
    public int Lives
    {
        get { return lives; }
        set
        {
            lives = value;
            int r = dbAccess.UpdateInto("profile", new string[] { "lives" }, new int[] { lives }, " id=" + id);
            if (r == 0)
            {
                InsertToDatabase();
            }
        }
    }

    [SerializeField]
    int gold;
    /// <summary>
    /// 金币
    /// </summary>
    public int Gold
    {
        get { return gold; }
        set
        {
            gold = value;
            // Listeners run before the database write, so they see the new value before it is
            // stored.
            if (goldRefreshEvent != null)
            {
                goldRefreshEvent();
            }
            int r = dbAccess.UpdateInto("profile", new string[] { "gold" }, new int[] { gold }, " id=" + id);
            if (r == 0)
            {
                InsertToDatabase();
            }
        }
    }

    [SerializeField]
    int adsCount;
    /// <summary>
    /// 视频次数
    /// </summary>
    public int AdsCount
    {
        get { return adsCount; }
        set
        {
            adsCount = value;
            if (adsRefreshEvent != null)
            {
                adsRefreshEvent();
            }
            int r = dbAccess.UpdateInto("profile", new string[] { "ads_count" }, new int[] { adsCount }, " id=" + id);
            if (r == 0)
            {
                InsertToDatabase();
            }
        }
    }

    [SerializeField]
    int round;
    /// <summary>
    /// 当前关卡
    /// </summary>
    public int Round
    {
        get { return round; }
        set
        {
            // Round raises no event, unlike Gold and AdsCount.
            round = value;

            int r = dbAccess.UpdateInto("profile", new string[] { "round" }, new int[] { round }, " id=" + id);
            if (r == 0)
            {
                InsertToDatabase();
            }
        }
    }

    [SerializeField]
    string currentCharacterId;
    public string CurrentCharacterId
    {
        get { return currentCharacterId; }
        set
        {
            currentCharacterId = value;
            // The ids are saved as strings, unlike the integer columns above.
            int r = dbAccess.UpdateInto("profile", new string[] { "character_id" }, new string[] { currentCharacterId }, " id=" + id);
            if (r == 0)
            {
                InsertToDatabase();
            }
        }
    }

    [SerializeField]
    string currentGunId;
    public string CurrentGunId
    {
        get { return currentGunId; }
        set
        {
            currentGunId = value;
            int r = dbAccess.UpdateInto("profile", new string[] { "gun_id" }, new string[] { currentGunId }, " id=" + id);
            if (r == 0)
            {
                InsertToDatabase();
            }
        }
    }

    [SerializeField]
    string currentHelmetId;
    public string CurrentHelmetId
    {
        get { return currentHelmetId; }
        set
        {
            currentHelmetId = value;
            int r = dbAccess.UpdateInto("profile", new string[] { "helmet_id" }, new string[] { currentHelmetId }, " id=" + id);
            if (r == 0)
            {
                InsertToDatabase();
            }
        }
    }

    /// <summary>
    /// Writes every column from the current fields, so a fallback insert from one setter also saves
    /// all the other values as they stand.
    /// </summary>
    void InsertToDatabase()
    {
        using (IDataReader reader = dbAccess.InsertIntoSpecific("profile", new string[] { "id", "lives", "gold", "ads_count", "round", "character_id", "gun_id", "helmet_id" }, 
        new string[] { id, lives + "", gold + "", adsCount + "", round + "", currentCharacterId, currentGunId, currentHelmetId }))
        {
        }
    }

    ZendaRa.DbAccess dbAccess;
    /// <summary>
    /// Must run before any setter, because until then dbAccess is null.
    /// </summary>
    public void Init(DbAccess dba)
    {
        dbAccess = dba;
        // Values go straight into the backing fields, bypassing the setters, so loading writes
        // nothing back. With no matching row the fields keep their serialized values; with several
        // rows, the last row read wins.
        using (SqliteDataReader reader = dbAccess.ReadFullTable("profile", " where id=" + id))
        {
            while (reader.Read())//读取每行的方法  
            {
                lives = reader.GetInt32(reader.GetOrdinal("lives"));
                gold = reader.GetInt32(reader.GetOrdinal("gold"));
                adsCount = reader.GetInt32(reader.GetOrdinal("ads_count"));
                round = reader.GetInt32(reader.GetOrdinal("round"));
                currentCharacterId = reader.GetString(reader.GetOrdinal("character_id"));
                currentGunId = reader.GetString(reader.GetOrdinal("gun_id"));
                currentHelmetId = reader.GetString(reader.GetOrdinal("helmet_id"));
            }
        }
    }

    
    /// <summary>
    /// Single Actions, not events; each is null when nobody listens, which the setters check.
    /// </summary>
    public Action goldRefreshEvent;
    public Action adsRefreshEvent;
}
