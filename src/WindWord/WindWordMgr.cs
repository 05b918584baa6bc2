/*
 * Queues text messages and shows them through a small pool of WindWordItem objects cloned from a
 * template set via m_GobjWord. AddWindWord enqueues a message and may clone one more item, up to
 * maxItemListCount. Update then hands the next queued message to each item in Wait state, but only
 * once every playing item has cleared the start area checked in canPlay. Whenever an item starts
 * or is held back, a shared level from 0 to 2 is pushed to all playing items, based on how many
 * messages are queued or playing. Clear empties the queue and hides the items but keeps them in
 * the pool for reuse.
 */
using System.Collections.Generic;
using UnityEngine;

namespace WindWord
{

    public class WindWordMgr
    {
        public enum WordState
        {
            Wait = 0,
            Pause,
            Play
        }
        /// <summary>
        /// Created lazily by Instance on first access and shared by all callers.
        /// </summary>
        static WindWordMgr instance;
        private bool _isWorking=false;
        public static WindWordMgr Instance
        {
            get
            {
                if (instance == null)
                    instance = new WindWordMgr();
                return instance;
            }
        }

        private GameObject _gObjWord = null;
        /// <summary>
        /// Must be set before messages are added, since checkListCapacity clones this template and
        /// setItemRect copies its local position.
        /// </summary>
        public GameObject m_GobjWord { set { this._gObjWord = value; } }

        public int WaitWordCount
        {
            get { return waitWord.Count; }
        }


        /// <summary>
        /// Adds at most one new item per call, so the pool grows by one item per queued message
        /// until it reaches maxItemListCount.
        /// </summary>
        public void AddWindWord(string msg)
        {
            _isWorking = false;
            waitWord.Enqueue(msg);
            checkListCapacity();
        }


        bool waitNext = false;
        int itemIndex = 0;
        internal int maxItemListCount = 3;
        Queue<string> waitWord = new Queue<string>();
        internal List<WindWordItem> _itemList = new List<WindWordItem>();
        internal List<int> speedArray = new List<int>() { 20, 20, 20 };//数组长度和maxItemListCount保持一致
        internal float intervalHeigh = 26;

        public void Update()
        {
            // Nothing can play until at least one item has been cloned, and Wait items are left
            // alone while the queue is empty.
            if (this._itemList.Count <= 0)
                return;

            if (this.waitWord.Count <= 0)
                return;

            for (int i = 0; i < this._itemList.Count; i++)
            {
                WindWordItem item = this._itemList[i];

                if (item.m_State == WindWordMgr.WordState.Wait)
                {
                    refreshItem(item);
                }
            }
        }

        /// <summary>
        /// True if any pooled item is in Pause state.
        /// </summary>
        public  bool GetPauseValue()
        {
            for (int i = 0; i < this._itemList.Count; i++)
            {
                if (this._itemList[i].m_State== WindWordMgr.WordState.Pause)
                {
                    return true;                    
                }
            }
            return false;
        }
        public void Clear()
        {
            this.waitWord.Clear();
            // Items are reset and hidden but stay in _itemList, so later messages reuse them
            // instead of cloning new ones.
            for (int i = 0; i < this._itemList.Count; i++)
            {
                WindWordItem item = this._itemList[i];
                item.ResetItem();
                item.gameObject.SetActive(false);
            }
        }
        #region

        void refreshItem(WindWordItem item)
        {
           
            // Paused items neither take a message nor trigger a level refresh.
            if (item.m_State == WindWordMgr.WordState.Pause)
            {
                return;
            }
            if (item.m_State == WindWordMgr.WordState.Wait)
            {
                if (canPlay())
                {
                    this.playNextWindWord(item);
                    // The level is recomputed after playing because the dequeue changed the queued
                    // count.
                    refreshWaitNext();
                    int cLevel = getCurrentLevel();
                    setAllItemLevel(cLevel);
                   

                }
                else
                {
                    int cLevel = getCurrentLevel();
                    setAllItemLevel(cLevel);//如果有播放中的需要刷新层级
                }

            }
        }


        void refreshWaitNext()
        {
            // waitNext is set only when the pool is full and every item is playing; any
            // non-playing item leaves it unchanged.
            if (this._itemList.Count < maxItemListCount)
                return;

            for (int i = 0; i < this._itemList.Count; i++)
            {
                WindWordItem item = this._itemList[i];
                if (item.m_State != WindWordMgr.WordState.Play)
                    return;

            }
            waitNext = true;
            return;

        }

        bool canPlay()
        {
            if (this.waitWord.Count > 0)
            {
                for (int i = 0; i < this._itemList.Count; i++)
                {
                    WindWordItem item = this._itemList[i];
                    if (item.m_State == WindWordMgr.WordState.Play)
                    {
                        // With the default intervalHeigh of 26 the limit is -184, so a new message
                        // waits while any playing item sits below y = -184 in local space.
                        if (item.transform.localPosition.y < (-210 + this.intervalHeigh))
                        {
                            return false;
                        }
                    }

                }
                return true;
            }
            else
                return false;
        }

        void playNextWindWord(WindWordItem item)
        {
            if (this.waitWord.Count == 0)
                return;

            setItemRect(item.gameObject);
            // The level is taken before Dequeue, so the message being started still counts in the
            // queue total.
            int cLevel = getCurrentLevel();
            string msg = this.waitWord.Dequeue();            
            this.setItemLayer(item.gameObject, ref msg);
            item.Play(msg, cLevel);
        }


        void checkListCapacity()
        {
            // For example, 3 queued and 1 item gives 2, so one item is cloned; with 3 items
            // already, nothing is added.
            int count = this.waitWord.Count - this._itemList.Count;
            if (count > 0 && this._itemList.Count < maxItemListCount)
            {
                if (null == this._gObjWord)
                    return;

                GameObject gobj = GameObject.Instantiate(this._gObjWord);
                gobj.transform.SetParent(UISystem.GetCoverRoot());
                // Placed first among siblings so it draws behind existing items; the #top# path in
                // setItemLayer moves it to the end.
                gobj.transform.SetAsFirstSibling();                
                gobj.transform.localScale = Vector3.one;
                WindWordItem item = gobj.transform.TryGetComponent<WindWordItem>(true);
                item.m_State = WindWordMgr.WordState.Wait;
                // index is a running number that is never reused, even after Clear.
                item.index = this.itemIndex;
                itemIndex += 1;
                this._itemList.Add(item);
            }
        }

        void setItemLayer(GameObject go, ref string msg)
        {
            if (msg.EndsWith("#top#"))
            {
                // Replace strips every occurrence of the marker, not only the trailing one.
                msg = msg.Replace("#top#", string.Empty);
                go.transform.SetAsLastSibling();
                var order = go.GetComponent<UICoverEffectOrder>();
                if (order == null)
                    order = go.AddComponent<UICoverEffectOrder>();
                order.m_OverrideOrder = 1000;
                // Toggled off and on so any enable-time handling in the component reruns with the
                // new order.
                order.enabled = false;                
                order.enabled = true;
                var localPos = go.transform.localPosition;
                go.transform.localPosition = new Vector3(localPos.x, localPos.y, 1);
            }
            else
            {
                // Plain messages undo earlier #top# settings, since items are reused across
                // messages.
                var order = go.GetComponent<UICoverEffectOrder>();
                if (order != null) order.enabled = false;
                var canvas = go.GetComponent<Canvas>();
                if (canvas != null) canvas.overrideSorting = false;
            }
        }

        int getCurrentLevel()
        {
            // Counts queued plus playing messages: 0 or 1 gives level 0, 2 gives 1, 3 or more
            // gives 2; for example, 1 queued and 2 playing is 3, so level 2.
            int count = this.waitWord.Count;
            for (int i = 0; i < this._itemList.Count; i++)
            {
                WindWordItem item = this._itemList[i];
                if (item.m_State == WindWordMgr.WordState.Play)
                {
                    count += 1;
                }
            }
            if (count <= 1)
                return 0;

            if (count == 2)
                return 1;

            return 2;
        }

        void setAllItemLevel(int level)
        {
            for (int i = 0; i < this._itemList.Count; i++)
            {
                WindWordItem item = this._itemList[i];
                if (item.m_State == WindWordMgr.WordState.Play)
                {
                    item.SetItemLevel(level);
                }
            }
        }

        void setItemRect(GameObject go)
        {
            go.transform.localScale = Vector3.one;
            // Restarts the item at the template's position, which relies on _gObjWord still being
            // set.
            go.transform.localPosition = this._gObjWord.transform.localPosition;

        }
        #endregion
    }
}
