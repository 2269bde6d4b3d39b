/*
 * Turns bullet hits on a forearm into damage and wound sprites. Shooted scales the projectile's
 * attack by the upper-limb factor and subtracts it from the owner's blood. It then converts the
 * hit point into an angle around the arm, picks a front or back wound from that angle, draws the
 * wound and records it in woundList. Start redraws the recorded wounds of this body part without
 * effects. In knife mode, a player's new wound also receives a knife.
 */
using ZendaRa;
using UnityEngine;

public class ForearmComponent : BodyComponent  //手臂组件   控制手臂伤口和刀的组件
{
    private enum ForearmWound
    {
        Front2,
        Back2
    }

    private Sprite bloodLimb2;

    private float wound2_down = 0;     //身体部位2上 
    private float wound2_up = 180;

    private Vector3 wound2_position = new Vector3(-0.043f, 0.030f, 0);      //身体部位2坐标
    private Vector3 wound2_rotation = new Vector3(0, 0, 8.4f);        //身体部位2 标轴

    private float wound4_up = 360;         //身体部位4的参数值
    private float wound4_down = 180;

    private Vector3 wound4_position = new Vector3(0.024f, 0.024f, 0);          //身体部位4坐标参数
    private Vector3 wound4_rotation = new Vector3(0, 0, 353.4f);             //身体部位4坐标


    private void Start()   //初始化
    {
        bloodLimb2 = GameData.Instance.dataUnion.bloodLimb2;        //创建血腥上肢贴图

        InitWoundList();        //初始化伤口列表

        // Entries whose bodyType differs from this part's are skipped.
        for (var i = 0; i < woundList.Count; i++)
        {
            Wound w = woundList[i];
            if (w.bodyType == bodyType)
            {
                AddWound((ForearmWound)w.woundLevel, false);    //给手臂添加枪伤的方法 AddWound
            }
        }
    }
    /// <summary>
    /// 选择枪对手臂造成伤口的方法    AddWound是角色中枪后 选择哪个位置中枪
    /// </summary>
    /// <param name="projectile"></param>
    public override void Shooted(Projectile projectile)
    {

        float damage = projectile.AttackValue * GameData.Instance.dataUnion.bloodUpLimbFractor;

     
       playerController.BloodCount -= damage;   //扣除血量

        // The hit point in arm-local space. Its direction from the arm's origin gives the angle
        // below.
        var p = transform.InverseTransformPoint(projectile.GetBulletHitPosition());

     // The angle from local up to the hit point, from 0 to 360 counterclockwise about z. For
     // example, a hit straight to the local left gives 90 and one straight to the right gives 270.
     var angle = Quaternion.FromToRotation(Vector3.up, p).eulerAngles.z;//参数为向量之间的偏移角度    可以看为子弹位置对于胳膊的位置角度

        // Used when neither range below matches, which happens for an angle of exactly 0.
        ForearmWound fw = ForearmWound.Front2;//定义变量    胳膊第一个状态

        // For example, an angle of 90 gives Front2 for an enemy and Back2 for a player. The
        // (180,360] branch below swaps these results.
        if (angle <= wound2_up && angle > wound2_down)  //如果角度小于180  大于0    判断条件
        {
            if (playerController.PlayerType == PlayerType.Enemy)
            {
                fw = ForearmWound.Front2;  //fw变量为第一个状态  枪对手臂造成的伤口
            }
            else
            {
                fw = ForearmWound.Back2;
            }
        }
        else if (angle <= wound4_up && angle > wound4_down)    //如果角度小于等于360 大于180
        {
            if (playerController.PlayerType == PlayerType.Enemy)
            {
                fw = ForearmWound.Back2;
            }
            else
            {
                fw = ForearmWound.Front2;
            }
        }
        
        
        

        // The wound is drawn with effects first and then stored, so that Start can redraw it
        // without effects.
        AddWound(fw, true, angle);  //然后调用AddWound方法    
        Wound newWound = new Wound();
        newWound.bodyType = bodyType;
        newWound.weapentype = WeapenType.Bullet;
        // Stored as the enum's integer so that Start can cast it back to ForearmWound.
        newWound.woundLevel = (int)fw;
        woundList.Add(newWound);
    }

    private void AddWound(ForearmWound tw, bool hasEffect, float angle = 0)  // AddWound  匹配AddWound方法   调用特效   改变图层
    {
        Vector3 position = Vector3.zero;    //坐标初始值0
        Sprite sprite = null;
        Vector3 rotation = Vector3.zero;    //旋转初始值0
        bool flipX = false;
        bool back = false;
        // Enemies start flipped, and Back2 inverts the flip, so a player's back wound ends up
        // flipped and an enemy's does not.
        if (playerController.PlayerType == PlayerType.Enemy)    //判断是否为敌人
        {
            flipX = true;
        }

        switch (tw)     //对tw参数值进行分类
        {
            case ForearmWound.Front2:     //如果tw参数值为Front2枪对端造成的块状图
                position = wound2_position;        //坐标复值
                sprite = bloodLimb2;
                rotation = wound2_rotation;
                break;
            case ForearmWound.Back2:
                position = wound4_position;
                sprite = bloodLimb2;
                rotation = wound4_rotation;
                flipX = !flipX;
                back = true;
                break;
        }

        // Players get a mirrored layout in which x position and z rotation change sign. For
        // example, Front2 lands at (0.043, 0.030) with a rotation of -8.4.
        if (playerController.PlayerType == PlayerType.Player)   //判断是角色类型   玩家还是敌人
        {
            position = new Vector3(-position.x, position.y, position.z);      //角色坐标
            rotation = new Vector3(rotation.x, rotation.y, -rotation.z);
        }
        //创建对象实例化（手臂血腥图）
        GameObject wound = new GameObject();        //创建游戏物体
        wound.transform.SetParent(transform);       //将伤口设置为子物体
        wound.transform.localPosition = position;   //子物体坐标
        wound.transform.localScale = Vector3.one;   //放大为1
        wound.transform.localRotation = Quaternion.Euler(rotation); //旋转为规定位置
        SpriteRenderer spriteRenderer = wound.AddComponent<SpriteRenderer>();   //添加精灵渲染器组件
        spriteRenderer.sprite = sprite;             //精灵下角色渲染图层设置为创建的血腥上肢贴图
        // One order above the arm's own renderer, so the wound is drawn over the arm.
        spriteRenderer.sortingOrder = this.spriteRenderer.sortingOrder + 1;     //将渲染器里的层增加至1
        spriteRenderer.flipX = flipX;

        if (hasEffect)
        {
            // The effect position is the wound's local position converted to world space.
            Vector3 pos = transform.TransformPoint(position);   //位置转换

            // The hit angle feeds the effect's rotation, so the effect's orientation changes with
            // where the bullet struck.
            ZendaRa.ParticleManager.Instance.PlayEffect(ZendaRa.ParticleType.BodyShootBlood, pos, Quaternion.Euler(new Vector3(angle - 180, 90, 0)));    //调用中弹喷血特效

            if (playerController.PlayerType == PlayerType.Player && GameData.Instance.gameMode == GameMode.KnifeGame)    //判断条件
            {
                // back tells AddKnife whether this is a Back2 wound.
                playerController.AddKnife(wound.transform, spriteRenderer.sortingOrder, back);      //添加刀法方法
            }
        }
    }
}
