namespace ZendaRa
{
    public enum AdsPosition
    {
        GameMiddle,
    }

    public enum CameraMode
    {
        None,
        FollowTarget,
        Shake,
        Zoom,
        TwoPlayerDuel,
        ShootKnife,
    }

    public enum Direction
    {
        None,
    }

    /// <summary>
    /// The home tab (or the mode choice) opened when the home scene starts; the first value is the
    /// one used at program start.
    /// </summary>
    public enum EnterHomeSceneMode
    {
        HomeView_character,
        HomeView_gun,
        HomeView_helmet,
        ChooseModeView,
    }

    /// <summary>
    /// The value is stored in the database's equipment.type column.
    /// </summary>
    public enum EquipmentType
    {
        Gun = 1,
        Helmet = 2,
    }

    public enum FontType
    {
        Default,
    }

    public enum GameCashType
    {
        Gold,
        AdsPoint,
    }

    public enum LoadEventType
    {
        DATA_COMPLETE,
        FINISH,
        NETWORK_TIMEOUT,
    }

    /// <summary>
    /// Effects listed in ZendaRaData.particleObjectArray.
    /// </summary>
    public enum ParticleType
    {
        Pistol_Shoot,
        BodyShootBlood,
        HeadShootBloodDirectional,
        HeadShootBloodOmni,
        Bullet_SoftGround,
        BottleBroken,
        KnifeShoot,
        Level_up,
    }

    public enum RewardVideoChannel
    {
        NONE,
        UNITY,
    }

    public enum SceneType
    {
        HOMESCENE,
        FIGHTSCENE,
    }

    public enum SceneTransitionType
    {
        Loading,
    }

    public enum XJEventType
    {
        IAP_EVENT,
        WatchAds_End,
        BuyLives_End,
        DAILYGIFT_END,
        EQUIP_CHARACTER,
        EQUIP_GUN,
        EQUIP_HEAD,
        FightGameCreate,
        FightStart,
        FightSuccess,
        FightFail,
    }

    /// <summary>
    /// Music tracks; a name is the file sound/music/&lt;name&gt;.mp3. Max counts them.
    /// </summary>
    public enum MusicType
    {
        bg0,
        bg1,
        bg2,
        bg3,
        bg4,
        Max,
    }

    /// <summary>
    /// Sound effects; a name is the file sound/tone/&lt;name&gt;.mp3. Callers pick from numbered
    /// blocks: shots 7-19, hit yells 25-33, four voice lines per character 38-81 (named after the
    /// first character id using them), bullet whiz 82-91, knife hits 112-114. toneN names hold
    /// places no caller names. Max counts them.
    /// </summary>
    public enum ToneType
    {
        ButtonClick = 0, levelup, noammo, bodyfall, birdsing, headhit1, headhit2,
        shoot1 = 7, shoot2, shoot3, shoot4, shoot5, shoot6, shoot7, shoot8, shoot9, shoot10, shoot11, shoot12, shoot13,
        headhit3 = 20, ricochet1, ricochet2, ricochet3, tone24,
        hurt1 = 25, hurt2, hurt3, hurt4, hurt5, hurt6, hurt7, hurt8, hurt9,
        bottle_broken_1 = 34, bottle_broken_2, bottle_broken_3, bottle_broken_4,
        voice102_1 = 38, voice102_2, voice102_3, voice102_4,
        voice107_1 = 42, voice107_2, voice107_3, voice107_4,
        voice103_1 = 46, voice103_2, voice103_3, voice103_4,
        voice101_1 = 50, voice101_2, voice101_3, voice101_4,
        voice105_1 = 54, voice105_2, voice105_3, voice105_4,
        voice110_1 = 58, voice110_2, voice110_3, voice110_4,
        voice108_1 = 62, voice108_2, voice108_3, voice108_4,
        voice116_1 = 66, voice116_2, voice116_3, voice116_4,
        voice113_1 = 70, voice113_2, voice113_3, voice113_4,
        voice112_1 = 74, voice112_2, voice112_3, voice112_4,
        voice111_1 = 78, voice111_2, voice111_3, voice111_4,
        whiz1 = 82, whiz2, whiz3, whiz4, whiz5, whiz6, whiz7, whiz8, whiz9, whiz10,
        footstep1 = 92, footstep2, footstep3, footstep4, footstep5, footstep6,
        tone98 = 98, tone99, tone100, tone101, tone102, tone103, tone104, tone105, tone106, tone107,
        tone108, tone109, tone110, tone111,
        knifehit1 = 112, knifehit2, knifehit3,
        tone115 = 115, tone116, tone117, tone118, tone119, tone120,
        Max = 121,
    }
}
