/// <summary>
/// The side a fighter is on.
/// </summary>
public enum PlayerType
{
    Player,
    Enemy,
}

/// <summary>
/// The two character rigs.
/// </summary>
public enum SkeletonType
{
    Man = 0,
    Woman,
}

/// <summary>
/// Hit reaction chain: Begining leads to TrunkUpShoot, TrunkDownShoot or ThighShoot, then FreeStyle.
/// </summary>
public enum CharactorStatus
{
    Begining = 0,
    TrunkUpShoot,
    TrunkDownShoot,
    ThighShoot,
    FreeStyle,
}

/// <summary>
/// Index into GameData.fightTipsArray.
/// </summary>
public enum FightTipsType
{
    HeadShot,
    ChestShot,
}

/// <summary>
/// Reward kinds; GameData.valueExpDataList is kept in this order.
/// </summary>
public enum ValueExpType
{
    HitHead,
    HitBody,
    HitLeg,
    HitBird,
    HitBottle,
    HitKnife,
}

public enum GameMode
{
    QuickGame,
    EndlessGame,
    BirdGame,
    KnifeGame,
    BottleGame,
}

/// <summary>
/// Body part of a character rig, set on each BodyComponent.
/// </summary>
public enum BodyType
{
    hat,
    head,
    trunk,
    hip,
    gun_wrapper,
    front_bigarm,
    front_forearm,
    front_hand,
    front_gun,
    back_bigarm,
    back_forearm,
    back_hand,
    back_gun,
    front_thigh,
    front_shank,
    front_shose,
    back_thigh,
    back_shank,
    back_shose,
}

public enum WeapenType
{
    Bullet,
    Knife,
}

public enum ArmType
{
    Front,
    Back,
}

/// <summary>
/// What a store product unlocks once bought.
/// </summary>
public enum IapProductType
{
    Character,
    Gun,
    Helmet,
    Lives,
}

/// <summary>
/// The equipment tab shown in the home menu.
/// </summary>
public enum CurrentDisplayInterfaceType
{
    Character,
    Gun,
    Helmet,
}

/// <summary>
/// Kind of a ZendaRaObject item.
/// </summary>
public enum ZendaRaObjectType
{
    Character,
    Gun,
    Helmet,
    Lives,
}
