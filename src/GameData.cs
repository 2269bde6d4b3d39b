/*
 * Loads all game configuration and saved progress. Init publishes the instance, lets the profile
 * read its row, and indexes each configured list into a dictionary. It then overlays saved
 * character experience and ownership, and saved gun and helmet ownership, onto those templates.
 * Only after loading does it hand DatabaseAccess to each character, gun and helmet, so later
 * setter calls can write back.
 */
using System.Collections.Generic;
using ZendaRa;
using UnityEngine;
using System.Linq;
using LitJson;
using Mono.Data.Sqlite;

public class GameData : WriteableScriptableObject
{
    /// <summary>
    /// Set in Init; other classes, such as CharacterData and CameraManager, read game data through
    /// it.
    /// </summary>
    public static GameData Instance;
    [HideInInspector]
    public GameMode gameMode;

    public ProfileData profileData;
    public List<CharacterData> characterDataList;
    public Dictionary<string, CharacterData> characterDataDictionary;
    public List<GunData> gunDataList;
    public Dictionary<string, GunData> gunDataDictionary;
    public List<HelmetData> helmetDataList;
    public Dictionary<string, HelmetData> helmetDataDictionary;
    public List<SignInData> siginDataList;
    public List<StageData> stageDataList;
    public List<ExpData> expDataList;
    public Dictionary<string, ExpData> expDataDictionary;
    public IapProduct[] iapProductArray;
    public Dictionary<string, IapProduct> iapProductDataDictionary;
    public List<ValueExpData> valueExpDataList;
    public Dictionary<ValueExpType, ValueExpData> valueExpDataDictionary;
    public List<LiveData> liveDataList;
    public Dictionary<string, LiveData> liveDataDictionary;

    public GlobalData globalData;
    public DataUnion dataUnion;
    public UiSprite uiSprite;
    public FightTipsObject[] fightTipsArray;

    [HideInInspector]
    public int MaxAccuracyLevel = 20;

    public List<ShopData> shopDataList;
    public Dictionary<string, ShopData> shopDataDictionary;

    public override void Init()
    {
        base.Init();

        Instance = this;
        // Runs before the tables are read; the profile keeps DatabaseAccess for its own setters.
        profileData.Init(DatabaseAccess);

        // ToDictionary throws on a duplicate or null key, so every key in these lists must be set
        // and unique. Shop entries are keyed by iapProductId rather than id.
        characterDataDictionary = characterDataList.ToDictionary(dd => dd.id, dd => dd);
        gunDataDictionary = gunDataList.ToDictionary(dd => dd.id, dd => dd);
        helmetDataDictionary = helmetDataList.ToDictionary(dd => dd.id, dd => dd);
        expDataDictionary = expDataList.ToDictionary(dd => dd.id, dd => dd);
        valueExpDataDictionary = valueExpDataList.ToDictionary(dd => dd.valueExpType, dd => dd);

        liveDataDictionary = liveDataList.ToDictionary(dd => dd.id, dd => dd);
        iapProductDataDictionary = iapProductArray.ToDictionary(dd => dd.id, dd => dd);
        shopDataDictionary = shopDataList.ToDictionary(dd => dd.iapProductId, dd => dd);

        using (SqliteDataReader reader = DatabaseAccess.ReadFullTable("character", ""))
        {
            while (reader.Read())
            {
                // Ids are stored as integers and turned into strings to match the dictionary keys,
                // so 3 becomes "3".
                string id = reader.GetInt32(reader.GetOrdinal("id")) + "";
                int exp = reader.GetInt32(reader.GetOrdinal("exp"));
                int own = reader.GetInt32(reader.GetOrdinal("own"));
                if (!characterDataDictionary.ContainsKey(id))
                {
                    Debug.LogError("角色模板表配置错误");
                    continue;
                }
                // A saved id without a template is logged and skipped.
                characterDataDictionary[id].SetChangeableData(exp, own == 0 ? false : true);
            }
        }

        // Assigned only after loading, because the setters save through dbAccess, while loading
        // uses SetChangeableData, which does not.
        for (int i = 0; i < characterDataList.Count; i++)
        {
            characterDataList[i].dbAccess = DatabaseAccess;
        }

        using (SqliteDataReader reader = DatabaseAccess.ReadFullTable("equipment", ""))
        {
            while (reader.Read())
            {
                string id = reader.GetInt32(reader.GetOrdinal("id")) + "";
                // The type column picks which dictionary receives the ownership; rows of any other
                // type are skipped without a log.
                EquipmentType type = (EquipmentType)reader.GetInt32(reader.GetOrdinal("type"));
                bool own = reader.GetInt32(reader.GetOrdinal("own")) == 0 ? false : true;
                if (type == EquipmentType.Gun)
                {
                    if (!gunDataDictionary.ContainsKey(id))
                    {
                        Debug.LogError("配置错误");
                        continue;
                    }
                    gunDataDictionary[id].SetOwn(own);
                }
                else if (type == EquipmentType.Helmet)
                {
                    if (!helmetDataDictionary.ContainsKey(id))
                    {
                        Debug.LogError("配置错误");
                        continue;
                    }
                    helmetDataDictionary[id].SetOwn(own);
                }
            }
        }
        // Guns and helmets get the database handle only after their ownership is loaded, as
        // characters do.
        for (int i = 0; i < gunDataList.Count; i++)
        {
            gunDataList[i].dbAccess = DatabaseAccess;
        }
        for (int i = 0; i < helmetDataList.Count; i++)
        {
            helmetDataList[i].dbAccess = DatabaseAccess;
        }
    }
}
