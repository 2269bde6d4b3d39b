/*
 * Holds one character's template data plus its saved experience and ownership. The CurrentExp and
 * Own setters write each change to the character table, and insert a full row when the update
 * returns 0. The level helpers walk the per-level experience costs from the linked ExpData.
 * SetChangeableData and SetOwn change the fields without touching the database, for use while
 * loading.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Data;
using ZendaRa;
using Mono.Data.Sqlite;

[Serializable]
public class CharacterData : ZendaRaObject
{
    public string id;
    public string name;
    public string iconName;
    public string resourceName;
    public int blood;
    public int levelUpBlood;
    public string expId;
    public int goldCost;
    public int adsCount;
    public string iapProductId;
    public int exp;
    int currentExp;
    public int CurrentExp
    {
        get { return currentExp; }
        set
        {
            currentExp = value;
            int r = dbAccess.UpdateInto("character", new string[] { "exp" }, new int[] { currentExp }, " id=" + id);
            if (r == 0)
            {
                InsertToDatabase();
            }
        }
    }

    [SerializeField]
    bool own;
    public bool Own
    {
        get { return own; }
        set
        {
            own = value;
            int r = dbAccess.UpdateInto("character", new string[] { "own" }, new int[] { value ? 1 : 0 }, " id=" + id);
            if (r == 0)
            {
                InsertToDatabase();
            }
        }
    }

    /// <summary>
    /// Subtracts each level's cost in turn. With costs [100, 200, 300], 250 exp returns level 1,
    /// and 600 or more returns 3, the list count.
    /// </summary>
    public int ExpToLevel()
    {
        List<int> list = GameData.Instance.expDataDictionary[expId].expRewardList;
        int ex = CurrentExp;
        for (int i = 0; i < list.Count; i++)
        {
            if (ex - list[i] >= 0)
            {
                ex -= list[i];
                continue;
            }
            else
            {
                return i;
            }
        }
        return list.Count;
    }

    /// <summary>
    /// Does the same walk on a given amount, but when every cost is consumed it returns the last
    /// index, so 600 gives 2.
    /// </summary>
    public int ExpToLevel(int exp)
    {
        List<int> list = GameData.Instance.expDataDictionary[expId].expRewardList;
        for (int i = 0; i < list.Count; i++)
        {
            if (exp - list[i] >= 0)
            {
                exp -= list[i];
                continue;
            }
            else
            {
                return i;
            }
        }
        return list.Count - 1;
    }

    /// <summary>
    /// Returns the fraction of the current level reached: 250 with [100, 200, 300] gives 150 / 200
    /// = 0.75. When full is set it returns 0.9999, and exp past every cost returns 0.
    /// </summary>
    public float GetPercentByExp(int exp, bool full)
    {
        if (full)
            return 0.9999f;
        List<int> list = GameData.Instance.expDataDictionary[expId].expRewardList;
        for (int i = 0; i < list.Count; i++)
        {
            if (exp - list[i] >= 0)
            {
                exp -= list[i];
                continue;
            }
            else
            {
                return exp * 1f / list[i];
            }
        }
        return 0;
    }

    /// <summary>
    /// Returns the exp into the current level, so 250 gives 150. Once the last cost is covered it
    /// returns that cost, so 600 gives 300.
    /// </summary>
    public int GetRemainExp(int exp)
    {
        List<int> list = GameData.Instance.expDataDictionary[expId].expRewardList;
        for (int i = 0; i < list.Count; i++)
        {
            if (exp - list[i] >= 0)
            {
                if (i == list.Count - 1)
                {
                    return list[i];
                }
                exp -= list[i];
                continue;
            }
            else
            {
                return exp;
            }
        }
        return 0;
    }

    /// <summary>
    /// Goes through the setter, so the reset is saved to the database.
    /// </summary>
    public void ClearExp()
    {
        CurrentExp = 0;
    }

    public int GetTotalExp()
    {
        int total = 0;
        List<int> list = GameData.Instance.expDataDictionary[expId].expRewardList;
        for (int i = 0; i < list.Count; i++)
        {
            total += list[i];
        }
        return total;
    }

    void InsertToDatabase()
    {
        string ownText = own ? "1" : "0";
        // Writes id, exp and own together, and disposes the returned reader at once.
        using (IDataReader reader = dbAccess.InsertIntoSpecific("character", new string[] { "id", "exp", "own" }, new string[] { id + "", CurrentExp + "", ownText }))
        {
        }
    }

    public DbAccess dbAccess;
    public void SetChangeableData(int exp, bool own)
    {
        this.currentExp = exp;
        this.own = own;
    }
    public void SetOwn(bool own)
    {
        this.own = own;
    }
}
