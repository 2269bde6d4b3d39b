namespace ZendaRa
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    /// <summary>
    /// Pools of prefab copies, one pool per Resources path. Free copies wait inactive under this
    /// object, so they outlive scene loads.
    /// </summary>
    public class ResourceManager : MonoBehaviour
    {
        public static ResourceManager Instance;

        private Dictionary<string, Stack<GameObject>> pools = new Dictionary<string, Stack<GameObject>>();
        private Dictionary<string, int> poolSizes = new Dictionary<string, int>();

        void Awake()
        {
            Instance = this;
        }

        /// <summary>
        /// Takes a free copy of the prefab at path, or makes one, as a scene root. The copy gets
        /// componentType (default PoolObject) if it lacks it, and its PoolObject.Init runs.
        /// </summary>
        /// <param name="active">Whether the copy is handed out active.</param>
        /// <param name="poolSize">How many free copies the pool keeps; returns beyond it are destroyed.</param>
        /// <param name="dontDestroyOnLoad">Keeps the copy when the scene changes.</param>
        public GameObject GetObjectFromPool(string path, bool active = true, int poolSize = 1, Type componentType = null, bool dontDestroyOnLoad = false)
        {
            Stack<GameObject> pool;
            if (!pools.TryGetValue(path, out pool))
            {
                pool = new Stack<GameObject>();
                pools[path] = pool;
            }
            poolSizes[path] = poolSize;

            GameObject obj = pool.Count > 0 ? pool.Pop() : Instantiate(Resources.Load<GameObject>(path));
            Type type = componentType ?? typeof(PoolObject);
            PoolObject poolObject = obj.GetComponent(type) as PoolObject;
            if (poolObject == null)
            {
                poolObject = obj.AddComponent(type) as PoolObject;
            }
            poolObject.poolName = path;
            poolObject.isPooled = false;

            obj.transform.SetParent(null);
            if (dontDestroyOnLoad)
            {
                DontDestroyOnLoad(obj);
            }
            obj.SetActive(active);
            poolObject.Init();
            return obj;
        }

        /// <summary>
        /// Deactivates a copy taken from a pool and keeps it for the next taker.
        /// </summary>
        public void ReturnObjectToPool(GameObject obj)
        {
            PoolObject poolObject = obj.GetComponent<PoolObject>();
            if (poolObject.isPooled)
            {
                return;
            }
            poolObject.isPooled = true;
            obj.SetActive(false);
            Stack<GameObject> pool = pools[poolObject.poolName];
            if (pool.Count >= poolSizes[poolObject.poolName])
            {
                Destroy(obj);
                return;
            }
            obj.transform.SetParent(transform, false);
            pool.Push(obj);
        }
    }
}
