/*
 * GameObject pool: m_queue_false holds inactive objects waiting for reuse, and m_queue_true tracks
 * the ones handed out. Get reuses a queued object or instantiates m_prefab, then places and
 * activates it. Remove hides the object and re-queues it under the pool transform, or destroys it
 * when the idle queue is already at m_maxCount. Set prefab and call Init before the first Get.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace lib.pool
{
    // obj 对象池
    public class BaseGOPool
    {
        protected Queue m_queue_false;					// 循环使用GameObject，false
        protected List<GameObject> m_queue_true;					// GameObject 加入ture， 

        protected int m_maxCount;						// 最大个数
        protected GameObject m_prefab;                  // 预设
        protected string m_poolName;                    // 对象池的名字
        protected Transform m_trans;					// g对象池transform

        /// <summary>
        /// Default cap of 10. It limits only the idle queue; objects handed out are not counted.
        /// </summary>
        protected const int m_defaultMaxCount = 10;        // 对象最大个数


        public BaseGOPool()
        {
            m_maxCount = m_defaultMaxCount;

            m_queue_false = new Queue();
            m_queue_true = new List<GameObject>();

        }

        // 预设体
        public GameObject prefab
        {
            set
            {
                m_prefab = value;
            }
        }

        // 最大个数
        public int maxCount
        {
            set
            {
                m_maxCount = value;
            }
        }

        // 初始化对象池
        public virtual void Init(string poolName, Transform trans)
        {
            this.m_poolName = poolName;
            this.m_trans = trans;
        }

        // 从对象池Get
        public virtual GameObject Get(Vector3 posint , float lifetime = 1f, Transform parant = null)
        {
            // A negative lifetime returns null. Otherwise lifetime is not used in this method.
            if (lifetime < 0) return null;


            GameObject go;
            if (m_queue_false.Count > 0)
            {
                go = m_queue_false.Dequeue() as GameObject;

            }
            else
            {
               go= GameObject.Instantiate(m_prefab);
                go.SetActive(false);
            }

            // A null parent falls back to the pool transform, and the world position is kept while
            // reparenting.
            go.transform.SetParent(parant ?? m_trans, true);
            go.transform.position = posint;
            // Rotation and scale are reset on every Get so a reused object does not carry over its
            // last state.
            go.transform.localRotation = Quaternion.identity;
            go.transform.localScale = Vector3.one;

            // 加入队列
            m_queue_true.Add(go);

            go.SetActive(true);
       
            return go;

        }




        public GameObject Get(Vector3 posint, Transform panret, float lifetime)
        {

            GameObject obj = Get(posint, lifetime);

            // The base Get first places the object under the pool transform; it is then moved to
            // panret, keeping its world position.
            obj.transform.SetParent(panret);

            return obj;
        }

        // 从对象池Remove
        public virtual void Remove(GameObject obj)
        {
            // 如果自己在队列中
            if (m_queue_false.Contains(obj)) return;

            // 从可使用的清单中去掉
            m_queue_true.Remove(obj);
            // 如果队列已满，则销毁
            if (m_queue_false.Count >= m_maxCount)
            {
                // Example: with m_maxCount 10 and 10 idle objects, the next Remove destroys the
                // object instead of queueing it.
                UnityEngine.Object.Destroy(obj);
                 return;
            }        // 否则，放回队列
            else
            {
                m_queue_false.Enqueue(obj);
                // A re-queued object is hidden, moved to the origin and reparented to the pool.
                obj.SetActive(false);
                 obj.transform.position = Vector3.zero;
                 obj.transform.SetParent(m_trans);
            }

        }

        // 全部移除
        public virtual void RemoveAll()
        {
            // The loop runs over a copy because Remove changes m_queue_true while iterating.
            GameObject[] arr = new GameObject[m_queue_true.Count];
            m_queue_true.CopyTo(arr);
            foreach (var go in arr)
            {
                Remove(go);
            }
        }


        // 释放
        public virtual void Destroy()
        {
            // Only the idle queue is emptied. The objects themselves are not destroyed, and
            // handed-out ones stay listed.
            m_queue_false.Clear();
        }
    }

}
