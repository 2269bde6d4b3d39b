/*
 * Base component for pooled objects, recording which pool owns it and whether it is currently
 * pooled, with an empty Init that subclasses can override.
 */
namespace ZendaRa
{
    using UnityEngine;

    /// <summary>
    /// 对象池中的物体
    /// </summary>
    [DisallowMultipleComponent]
    [AddComponentMenu("")]
    public class PoolObject : MonoBehaviour
    {
        //所属的池的名字
        [HideInInspector]
        public string poolName;
        //是否已经被放进池子中
        [HideInInspector]
        public bool isPooled;

        public virtual void Init()
        {
        }
    }
}
