/*
 * Holds idle GameObjects in a list for reuse: Recycle adds one, Spwaner takes the oldest back out,
 * and NotUsingNums reports how many are waiting. The pool never creates objects itself; InitRoot
 * only makes its parent transform, and only once.
 */
using UnityEngine;
using System.Collections.Generic;
using TeldeRia.Client.Scene;

namespace MimeRio.ObjectPool
{
    public class ObjectPool
    {

        /*
         * 
         * 缓存池
         * 
         * 
         */

        public Transform m_Root;
        protected List<GameObject> _NotUsingObjects = new List<GameObject>();

        public virtual bool Spwaner(out GameObject go)
        {
            go = null;
            if (NotUsingNums > 0)
            {
                // Taking from the front hands objects back in the order they were recycled; on an
                // empty pool go stays null and false is returned.
                go = _NotUsingObjects[0];
                _NotUsingObjects.RemoveAt(0);
                return true;
            }

            return false;
        }

        public virtual void Recycle(GameObject obj)
        {
            // A duplicate is ignored, so recycling the same object twice still stores it once.
            if (!_NotUsingObjects.Contains(obj))
            {
                _NotUsingObjects.Add(obj);
            }
        }



        public virtual void InitRoot(string rootName)
        {
            if (null == m_Root)
            {
                m_Root = new GameObject(rootName).transform;
                m_Root.SetParent(WorldSystem.Instance.DataObjRoot.transform);
            }
        }

        public int NotUsingNums
        {
            get
            {
                return _NotUsingObjects.Count;
            }
        }
    }
}
