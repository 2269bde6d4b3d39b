/*
 * Reacts to the hip landing while the character is alive. Any collision plays a fall sound and
 * activates the back arm, and touching ground freezes the hip 0.2 s later. FreezeHip locks x
 * position and rotation and pins the body and head joints to narrow ranges on a side chosen by the
 * body's z rotation. UnfreezeHip restores free movement and symmetric limits.
 */
using UnityEngine;
using ZendaRa;
using DG.Tweening;

public class HipComponent : BodyComponent
{

    private void Start()
    {
        gameObject.layer = LayerMask.NameToLayer("hip");
    }

    private void OnCollisionEnter2D(Collision2D collider)
    {
        //平静状态下  碰撞声音  和  冻结胯部
        if (playerController.IsDead)    //死亡后不处理
            return;

        AudioManager.Instance.PlayTone(ToneType.bodyfall);    //胯部落地的声音
        if (collider.transform.gameObject.layer == LayerMask.NameToLayer("ground"))
        {
            Invoke("FreezeHip", 0.2f);  //0.2秒后调用FreezeHip方法
        }


        playerController.backArmController.SetActive(); //激活后手臂
    }

    #region 冻结与解冻胯部
    private void FreezeHip() //FreezeHip 冻结胯部
    {
        var z = playerController.bodyComponent.transform.rotation.eulerAngles.z;//身体的z轴旋转角度

        rgdbody2D.constraints = RigidbodyConstraints2D.FreezePositionX | RigidbodyConstraints2D.FreezeRotation;//冻结X轴位置和旋转

        // A body rotation above 180, such as 300, selects the positive limits, while 90 selects
        // the mirrored negative ones.
        if (z > 180)
        {
            JointAngleLimits2D j = new JointAngleLimits2D();
            j.max = 40;
            j.min = 30;
            playerController.bodyJoint.limits = j;

            j.max = 30;
            j.min = 25;
            playerController.headJoint.limits = j;
        }
        else
        {
            JointAngleLimits2D j = new JointAngleLimits2D();
            j.max = -30;
            j.min = -40;
            playerController.bodyJoint.limits = j;

            j.max = -25;
            j.min = -30;
            playerController.headJoint.limits = j;
        }
    }

    public void UnfreezeHip()  //UnfreezeHip解冻胯部   恢复关节角度限制
    {
        JointAngleLimits2D j = new JointAngleLimits2D();
        // The limits go back to ±30 for the body and ±40 for the head.
        rgdbody2D.constraints = RigidbodyConstraints2D.None;

        j.min = -30;
        j.max = 30;
        playerController.bodyJoint.limits = j;

        JointAngleLimits2D jj = new JointAngleLimits2D();

        jj.min = -40;
        jj.max = 40;
        playerController.headJoint.limits = jj;
    }
    #endregion
}
