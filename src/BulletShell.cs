using UnityEngine;
using ZendaRa;

/// <summary>
/// A pooled shell returns itself to the pool a fixed time after each activation.
/// </summary>
public class BulletShell : PoolObject //弹壳类
{
    /// <summary>
    /// 弹壳开启时调用一个方法  方法内为等待弹壳消失时间后回收弹壳
    /// </summary>
    private void OnEnable()
    {
        // OnEnable runs on every pool reuse, so the timer restarts per shell.
        Invoke("Remove", Utility.BulletShellRemoveTime);    //调用Remove方法  
    }
    /// <summary>
    /// 将弹壳回收到对象池
    /// </summary>
    private void Remove()
    {
        ResourceManager.Instance.ReturnObjectToPool(gameObject);
    }
}
