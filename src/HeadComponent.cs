/*
 * Manages bullet wounds on a head through a single wound level stored in woundList[0]. Shooted
 * subtracts damage, measures the hit angle around the head and plays a hit sound. It then advances
 * the level through a transition table in which the deeper levels are reached only once the owner
 * is dead, and AddWound renders the result. Each level maps to a State method that swaps the head
 * sprite and shows, hides and positions two child blood overlays created in Start. With effects, a
 * hit also spawns a blood particle, and levels up to 3 make the character yell.
 */
using UnityEngine;
using ZendaRa;

public class HeadComponent : BodyComponent   //头部
{
    /// <summary>
    /// The values match Wound.woundLevel, which Shooted sets directly as integers and AddWound
    /// casts back.
    /// </summary>
    private enum HeadWoundType
    {
        None = 0,
        Type1 = 1,
        Type2 = 2,
        Type3 = 3,
        Type4 = 4,
        Type5 = 5,
        Type6 = 6,
        Type7 = 7
    }

    /// <summary>
    /// Head sprites swapped in by the deeper states: head1 for level 3, head2 for 4, head5 for 5,
    /// head4 for 6 and head3 for 7.
    /// </summary>
    public Sprite head1;
    

    public Sprite head2;
     
    public Sprite head3;
     
    public Sprite head4;
     
    public Sprite head5;

    /// <summary>
    /// Overlay sprites loaded from GameData in Start. blood1 to blood3 belong to levels 1 to 3,
    /// blood4 to levels 4 and 5, blood6 to level 6 and blood5 to level 7. Level 5 also reuses
    /// blood3.
    /// </summary>
    private Sprite blood1;
    private Sprite blood2;
    private Sprite blood3;
    private Sprite blood4;
    private Sprite blood5;
    private Sprite blood6;

    /// <summary>
    /// Two overlay renderers. sprBlood1 holds the blood of levels 1, 2, 4, 5 and 6, and sprBlood2
    /// holds that of levels 3, 5 and 7, so some levels show both at once.
    /// </summary>
    private SpriteRenderer sprBlood1;
    private SpriteRenderer sprBlood2;

    

    /// <summary>
    /// Bounds in degrees for the hit angle measured in Shooted. Players are tested on 200 to 300
    /// and enemies on 60 to 160, which mirror each other: 360 minus 300 is 60.
    /// </summary>
    private float angle1 = 60;
    private float angle2 = 110;
    private float angle3 = 160;
    private float angle4 = 200;
    private float angle5 = 250;
    private float angle6 = 300;

    void Start() //开启时  血液   贴图  游戏物体
    {
        // Both overlays are children of the head with an identity local transform, and for enemies
        // they are flipped on x.
        GameObject bloodObject1 = new GameObject();   //创建物体
        sprBlood1 = bloodObject1.AddComponent<SpriteRenderer>();      //创建渲染器组件
        bloodObject1.transform.SetParent(transform);  //将血1设置为头物体
        bloodObject1.transform.localPosition = Vector3.zero;   //坐标
        bloodObject1.transform.localScale = Vector3.one;       //放大至100%
        bloodObject1.transform.localRotation = Quaternion.identity;       //归零
        if (playerController.PlayerType == PlayerType.Enemy)
        {
            sprBlood1.flipX = true;
        }

        GameObject bloodObject2 = new GameObject();
        sprBlood2 = bloodObject2.AddComponent<SpriteRenderer>();
        bloodObject2.transform.SetParent(transform);
        bloodObject2.transform.localPosition = Vector3.zero;
        bloodObject2.transform.localScale = Vector3.one;
        bloodObject2.transform.localRotation = Quaternion.identity;
        if (playerController.PlayerType == PlayerType.Enemy)
        {
            sprBlood2.flipX = true;
        }

        // Hidden until a State method activates them.
        bloodObject1.SetActive(false);    //游戏物体状态设为假   血状态
        bloodObject2.SetActive(false);    //游戏物体状态设为假    血状态

        this.blood1 = GameData.Instance.dataUnion.bloodHead1;   //命名为第一个头部微血管血1
        this.blood2 = GameData.Instance.dataUnion.bloodHead2;
        this.blood3 = GameData.Instance.dataUnion.bloodHead3;
        this.blood4 = GameData.Instance.dataUnion.bloodHead4;
        this.blood5 = GameData.Instance.dataUnion.bloodHead5;
        this.blood6 = GameData.Instance.dataUnion.bloodHead6;       //创建头部微血管血6

        // Redraws the stored level without effects, so no particle, yell or knife appears. This
        // must come after the overlay creation above, because the State methods write to sprBlood1
        // and sprBlood2.
        InitWoundList();    //初始化伤口列表

        for (var i = 0; i < woundList.Count; i++)
        {
            Wound w = woundList[i];  //   定义的第几个伤口
            // Every entry is redrawn without a bodyType filter, while Shooted only ever advances
            // entry 0.
            AddWound((HeadWoundType)w.woundLevel, false);
        }
    }

    /// <summary>
    /// Restores normal game speed by setting the global Time.timeScale back to 1.
    /// </summary>
    private void ResumeTimeScale()
    {
        Time.timeScale = 1;
    }
    /// <summary>
    /// 覆盖基类方法     角色受伤的伤口位置
    /// </summary>
    /// <param name="projectile">弹道方向 弹道速度 伤害   ：枪</param>
    public override void Shooted(Projectile projectile)
    {
        // The head keeps a single wound entry, and the first hit creates it at level 0.
        if (woundList.Count <= 0)
        {
            woundList.Add(new Wound());
        }

        Wound wound = woundList[0];

        // Damage is the projectile's attack scaled by the head factor. For example, an attack of
        // 10 with a factor of 2 removes 20 blood.
        float damage = projectile.AttackValue * GameData.Instance.dataUnion.bloodHeadFractor;
       

       

          playerController.BloodCount -= damage;    //扣除血量

        var p = transform.InverseTransformPoint(projectile.GetBulletHitPosition());

        // The angle from local up to the hit point, from 0 to 360 counterclockwise. A hit straight
        // to the head's local left gives 90.
        var angle = Quaternion.FromToRotation(Vector3.up, p).eulerAngles.z;//获取角度    从Vector3.up旋转到p  

        var playerType = playerController.PlayerType;   //将playerController.PlayerType获得的值赋给playerType  

        // The transition table. Level 0 always moves to 1, 2 or 3 by angle. Levels 1 and 2 move to
        // 3 outside the side range, and to 4 inside it only when dead. Level 3 moves to 5 or 7
        // only when dead, and levels 4, 5 and 7 move to 6 only when dead. Level 6 has no case, so
        // it stays as it is and no sound plays.
        switch(wound.woundLevel)  //wound.woundLevel  判断条件是受伤的值           
        {
            case 0:
                ZendaRa.AudioManager.Instance.PlayTone(ZendaRa.ToneType.headhit1);    //播放受伤声音
                // For a player, 200 to 250 gives level 1 and 250 to 300 gives level 2. For
                // example, 220 gives 1, and anything outside 200 to 300, such as 90, gives 3.
                if (playerType == PlayerType.Player)  //判断角色是否为player
                {
                    if (angle >= angle4 && angle < angle5)
                    {
                        wound.woundLevel = 1;
                    }
                    else if (angle >= angle5 && angle < angle6)
                    {
                        wound.woundLevel = 2;
                    }
                    else
                    {
                        wound.woundLevel = 3;
                    }
                }
                else if (playerType == PlayerType.Enemy) //判断条件一样
                {
                    // Enemies use the mirrored ranges: 60 to 110 gives 2 and 110 to 160 gives 1.
                    // For example, 130 gives 1.
                    if (angle >= angle1 && angle < angle2)
                    {
                        wound.woundLevel = 2;
                    }
                    else if (angle >= angle2 && angle < angle3)
                    {
                        wound.woundLevel = 1;
                    }
                    else
                    {
                        wound.woundLevel = 3;
                    }
                }
                break;
            case 1:
                ZendaRa.AudioManager.Instance.PlayTone(ZendaRa.ToneType.headhit1);
                if (playerType == PlayerType.Player)    //判断角色类型是否为player
                {
                    // Inside the side range, a living character keeps its level. Outside it, the
                    // level moves to 3 whether the character is alive or not.
                    if (angle >= angle4 && angle < angle6)
                    {
                        if (playerController.IsDead)    //已死亡时才进入状态4
                        {
                            wound.woundLevel = 4;
                        }
                    }
                    else
                    {
                        wound.woundLevel = 3;
                    }
                }
                else if (playerType == PlayerType.Enemy)    //两个选择条件
                {
                    if (angle >= angle1 && angle < angle3)
                    {
                        if (playerController.IsDead)
                        {
                            wound.woundLevel = 4;
                        }
                    }
                    else
                    {
                        wound.woundLevel = 3;
                    }
                }
                break;
            case 2:
                ZendaRa.AudioManager.Instance.PlayTone(ZendaRa.ToneType.headhit2);
                if (playerType == PlayerType.Player)
                {
                    if (angle >= angle4 && angle < angle6)
                    {
                        if (playerController.IsDead)
                        {
                            wound.woundLevel = 4;
                        }
                    }
                    else
                    {
                        wound.woundLevel = 3;
                    }
                }
                else if (playerType == PlayerType.Enemy)
                {
                    if (angle >= angle1 && angle < angle3)
                    {
                        if (playerController.IsDead)
                        {
                            wound.woundLevel = 4;
                        }
                    }
                    else
                    {
                        wound.woundLevel = 3;
                    }
                }
                break;
            case 3:
                ZendaRa.AudioManager.Instance.PlayTone(ZendaRa.ToneType.headhit2);
                if (playerType == PlayerType.Player)
                {
                    // From level 3 nothing changes while the character lives. Once it is dead, the
                    // side range leads to level 5 and every other angle to level 7.
                    if (angle >= angle4 && angle < angle6)
                    {
                        if (playerController.IsDead)
                        {
                            wound.woundLevel = 5;
                        }
                    }
                    else
                    {
                        if (playerController.IsDead)
                        {
                            wound.woundLevel = 7;
                        }
                    }
                }
                else if (playerType == PlayerType.Enemy)
                {
                    if (angle >= angle1 && angle < angle3)
                    {
                        if (playerController.IsDead)
                        {
                            wound.woundLevel = 5;
                        }
                    }
                    else
                    {
                        if (playerController.IsDead)
                        {
                            wound.woundLevel = 7;
                        }
                    }
                }
                break;
            case 4:
                ZendaRa.AudioManager.Instance.PlayTone(ZendaRa.ToneType.headhit3);
                if (playerController.IsDead)
                {
                    wound.woundLevel = 6;
                }
                break;
            case 5:
                ZendaRa.AudioManager.Instance.PlayTone(ZendaRa.ToneType.headhit3);
                if (playerController.IsDead)
                {
                    wound.woundLevel = 6;
                }
                break;
            case 7:
                ZendaRa.AudioManager.Instance.PlayTone(ZendaRa.ToneType.headhit3);
                if (playerController.IsDead)
                {
                    wound.woundLevel = 6;
                }
                break;
        }

        // Runs even when the level did not change. A repeat hit then redraws the same state, plays
        // the effect again and, for levels 1 to 3 in knife mode, gives a player another knife.
        AddWound((HeadWoundType)wound.woundLevel, true, angle);
    }

    private void AddWound(HeadWoundType woundType, bool hasEffect = true,float angle = 0)
    {
        // None draws nothing. Type4 to Type7 take no hasEffect flag, so only levels 1 to 3 can add
        // a knife.
        switch (woundType)
        {
           
            case HeadWoundType.Type1:
                State1(hasEffect);
                break;
            case HeadWoundType.Type2:
                State2(hasEffect);
                break;
            case HeadWoundType.Type3:
                State3(hasEffect);
                break;
            case HeadWoundType.Type4:
                State4();
                break;
            case HeadWoundType.Type5:
                State5();
                break;
            case HeadWoundType.Type6:
                State6();
                break;
            case HeadWoundType.Type7:
                State7();
                break;
        }

        if (hasEffect)
        {
            // The particle plays at the head's position on every call with effects, whatever the
            // level.
            ZendaRa.ParticleManager.Instance.PlayEffect(ZendaRa.ParticleType.HeadShootBloodOmni, transform.position);

            // By enum order this holds for None and Type1 to Type3.
            if (woundType <= HeadWoundType.Type3)
            {
                playerController.ShotYell();
            }
        }
    }

    /// <summary>
    /// Level 1 puts blood1 on the first overlay, one sorting order above the head, at a
    /// skeleton-specific offset whose x sign flips for enemies.
    /// </summary>
    private void State1(bool hasEffect)
    {
        sprBlood1.gameObject.SetActive(true);   //血液状态设为真
        sprBlood1.sprite = blood1;     //将精灵第一步贴图设为血1贴图
        sprBlood1.sortingOrder = spriteRenderer.sortingOrder + 1;   //渲染层设为头部渲染层加1

        // If SkType is neither Man nor Woman, the overlay keeps its previous local position.
        switch (playerController.SkType)
        {
            case SkeletonType.Man:      //情况判断为男
                sprBlood1.transform.localPosition = new Vector3(playerController.PlayerType == PlayerType.Enemy ? -0.057f : 0.057f, -0.284f, 0);  //设定第一个血坐标
                break;
            case SkeletonType.Woman:    //情况判断为女
                sprBlood1.transform.localPosition = new Vector3(playerController.PlayerType == PlayerType.Enemy ? -0.107f : 0.107f, -0.334f, 0);
                break;
        }

        // Limited to live hits in knife mode. hasEffect is false during Start's redraw, so
        // restored wounds get no knife.
        if (playerController.PlayerType == PlayerType.Player && GameData.Instance.gameMode == GameMode.KnifeGame && hasEffect)       //飞刀模式下玩家中弹时在伤口处添加刀
        {
            playerController.AddKnife(sprBlood1.transform, sprBlood1.sortingOrder, false); //添加利刃方法
        }
    }

    /// <summary>
    /// Works like State1 but uses blood2 and a higher offset.
    /// </summary>
    private void State2(bool hasEffect) //第二个血液类
    {

        sprBlood1.gameObject.SetActive(true);   //设置游戏物体中带贴图的游戏物体状态设置为True
        sprBlood1.sprite = blood2;      //将游戏物体贴图指定为blood2贴图
        sprBlood1.sortingOrder = spriteRenderer.sortingOrder + 1;   //为该游戏物体的层级加1

        switch (playerController.SkType)
        {
            case SkeletonType.Man:      //情况判断为男
                sprBlood1.transform.localPosition = new Vector3(playerController.PlayerType == PlayerType.Enemy ? -0.057f : 0.057f, -0.084f, 0);   //将游戏物体位置指定为状态2的位置
                break;
            case SkeletonType.Woman:    //情况判断为女
                sprBlood1.transform.localPosition = new Vector3(playerController.PlayerType == PlayerType.Enemy ? -0.107f  : 0.107f, -0.185f, 0);
                break;
        }


        if (playerController.PlayerType == PlayerType.Player && GameData.Instance.gameMode == GameMode.KnifeGame && hasEffect)   //步骤如State1(bool hasEffect）
        {
            playerController.AddKnife(sprBlood1.transform, sprBlood1.sortingOrder, false);
        }
    }



    /// <summary>
    /// Level 3 swaps the head sprite and adds the second overlay. It leaves the first overlay as it
    /// was, which is visible after level 1 or 2.
    /// </summary>
    private void State3(bool hasEffect)     //第三个血液类
    {
        spriteRenderer.sprite = head1; //头部贴图

        sprBlood2.gameObject.SetActive(true);
        sprBlood2.sprite = blood3;
        sprBlood2.sortingOrder = spriteRenderer.sortingOrder + 1;

        switch (playerController.SkType)
        {
            case SkeletonType.Man:
                sprBlood2.transform.localPosition = new Vector3(playerController.PlayerType == PlayerType.Enemy ? 0.021f : -0.021f, 0.072f, 0);     //血标轴坐标 
                break;
            case SkeletonType.Woman:
                // The woman skeleton uses the overlay's origin.
                sprBlood2.transform.localPosition = Vector3.zero;       //标轴零点
                break;
        }

        if (playerController.PlayerType == PlayerType.Player && GameData.Instance.gameMode == GameMode.KnifeGame && hasEffect)
        {
            playerController.AddKnife(sprBlood2.transform, sprBlood2.sortingOrder, false);  //利刃是否
        }
    }

    /// <summary>
    /// Level 4 swaps to head2, puts blood4 on the first overlay and hides the second.
    /// </summary>
    private void State4()   //头部伤口状态4的贴图
    {
        spriteRenderer.sprite = head2;

        sprBlood1.gameObject.SetActive(true);
        sprBlood1.sprite = blood4;
        sprBlood1.sortingOrder = spriteRenderer.sortingOrder + 1;

        switch (playerController.SkType)
        {
            case SkeletonType.Man:
                sprBlood1.transform.localPosition = new Vector3(playerController.PlayerType == PlayerType.Enemy ? 0.017f : -0.017f, -0.115f, 0);
                break;
            case SkeletonType.Woman:
                sprBlood1.transform.localPosition = new Vector3(playerController.PlayerType == PlayerType.Enemy ? -0.017f : 0.017f, -0.207f, 0);
                break;
        }

        // Hides the level-3 overlay, which may still be active.
        sprBlood2.gameObject.SetActive(false);
    }

    /// <summary>
    /// Level 5 combines the level-4 overlay with blood3 on the second overlay, on top of head5.
    /// </summary>
    private void State5()
    {
        spriteRenderer.sprite = head5;

        sprBlood1.gameObject.SetActive(true);
        sprBlood1.sprite = blood4;
        sprBlood1.sortingOrder = spriteRenderer.sortingOrder + 1;

        switch (playerController.SkType)
        {
            case SkeletonType.Man:
                sprBlood1.transform.localPosition = new Vector3(playerController.PlayerType == PlayerType.Enemy ? 0.017f : -0.017f, -0.115f, 0);
                break;
            case SkeletonType.Woman:
                sprBlood1.transform.localPosition = new Vector3(playerController.PlayerType == PlayerType.Enemy ? -0.017f : 0.017f, -0.207f, 0);
                break;
        }

        sprBlood1.sortingOrder = spriteRenderer.sortingOrder + 1;

        sprBlood2.gameObject.SetActive(true);
        sprBlood2.sprite = blood3;
        sprBlood2.sortingOrder = spriteRenderer.sortingOrder + 1;
        sprBlood2.sortingOrder = spriteRenderer.sortingOrder + 1;

        switch (playerController.SkType)
        {
            case SkeletonType.Man:
                sprBlood2.transform.localPosition = new Vector3(playerController.PlayerType == PlayerType.Enemy ? 0.023f : -0.023f, 0.039f, 0);
                break;
            case SkeletonType.Woman:
                sprBlood2.transform.localPosition = Vector3.zero;
                break;
        }
    }
    //6 7 两种情况                    头部受伤时的贴图 和 血液位置
    private void State6()
    {
        // Level 6 uses head4 with blood6 on the first overlay, whichever of levels 4, 5 or 7 led
        // here.
        spriteRenderer.sprite = head4;

        sprBlood1.gameObject.SetActive(true);
        sprBlood1.sprite = blood6;
        sprBlood1.sortingOrder = spriteRenderer.sortingOrder + 1;

        switch (playerController.SkType)
        {
            case SkeletonType.Man:
                sprBlood1.transform.localPosition = new Vector3(playerController.PlayerType == PlayerType.Enemy ? 0.098f : -0.098f, -0.299f, 0);
                break;
            case SkeletonType.Woman:
                sprBlood1.transform.localPosition = new Vector3(playerController.PlayerType == PlayerType.Enemy ? 0.053f : -0.053f, -0.366f, 0);
                break;
        }

        // Clears the second overlay left by level 5 or 7.
        sprBlood2.gameObject.SetActive(false);
    }

    /// <summary>
    /// Level 7 uses head3 with blood5 on the second overlay and leaves the first overlay untouched.
    /// </summary>
    private void State7()
    {
        spriteRenderer.sprite = head3;

        sprBlood2.gameObject.SetActive(true);
        sprBlood2.sprite = blood5;
        sprBlood2.sortingOrder = spriteRenderer.sortingOrder + 1;

        switch (playerController.SkType)
        {
            case SkeletonType.Man:
                sprBlood2.transform.localPosition = new Vector3(playerController.PlayerType == PlayerType.Enemy ? 0.04f : -0.04f, -0.07f, 0);
                break;
            case SkeletonType.Woman:
                sprBlood2.transform.localPosition = new Vector3(playerController.PlayerType == PlayerType.Enemy ? 0.024f : -0.024f, -0.139f, 0);
                break;
        }
    }
}
