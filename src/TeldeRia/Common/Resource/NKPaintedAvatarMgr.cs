/*
 * Keeps one NKPaintedAvatarPool per asset name and sends create, get, clone and return requests to
 * the pool registered under that name. Pools come into being only through OnCheckCreatePool or
 * CreatPool, which map a category string to a size. Until then, every lookup for that name does
 * nothing or returns null. OnBackPoolObject finds the pool from the returned object's
 * NKPaintedAvatar.GetResName. When that pool has no playing objects left, it tears the pool down,
 * unless its category is "Player_Other". Update forwards to each registered pool. Two counters
 * shift one unit at a time between "play" and "wait".
 */
using System.Collections.Generic;
using UnityEngine;
using TeldeRia.Common.Data;

namespace TeldeRia.Common.Resource
{
    public class NKPaintedAvatarMgr
    {
        /// <summary>
        /// Created by Instance on first access and never reset here.
        /// </summary>
        private static NKPaintedAvatarMgr _instance = null;
        public string m_strName;
        int _playCount;
        int _waitCount;
        /// <summary>
        /// Keyed by objName as passed to CreatPool. OnBackPoolObject looks up by GetResName, so the
        /// two strings must match.
        /// </summary>
        private Dictionary<string, NKPaintedAvatarPool> _dicNKPaintedAvatarPool = new Dictionary<string, NKPaintedAvatarPool>();

        public static NKPaintedAvatarMgr Instance
        {
            get
            {
                if (null == _instance)
                {
                    _instance = new NKPaintedAvatarMgr();
                }

                return _instance;
            }
        }

        public int PlayCount
        {
            get
            {
                return _playCount;
            }
        }

        /// <summary>
        /// Moves one unit from wait to play, and wait never drops below zero. Example: play 2, wait
        /// 1 gives play 3, wait 0, and a second call gives play 4, wait 0.
        /// </summary>
        public void OnAddPlayCount(GameObject obj)
        {
                _playCount += 1;

                if ( _waitCount > 0)
                {
                    _waitCount -= 1;
                }
        }

        /// <summary>
        /// Mirror of OnAddPlayCount, with play floored at zero. Example: play 0, wait 3 gives play
        /// 0, wait 4.
        /// </summary>
        public void OnAddWaitCount(GameObject obj)
        {
                if (_playCount > 0)
                {
                    _playCount -= 1;
                }

                _waitCount += 1;
        }

        /// <summary>
        /// The first registration of an objName wins. A later call with a different category or
        /// maxCount is ignored, and so is the PelrovoResManager registration.
        /// </summary>
        public void CreatPool(string poolTypeName, string objName, int maxCount)
        {
            if (!_dicNKPaintedAvatarPool.ContainsKey(objName))
            {
                NKPaintedAvatarPool paArrarPool = new NKPaintedAvatarPool();
                paArrarPool.m_strName = objName;
                paArrarPool.m_strTypeName = poolTypeName;
                paArrarPool.m_maxCount = maxCount;
                _dicNKPaintedAvatarPool.Add(objName, paArrarPool);
                if (PelrovoResManager.instance != null)
                    PelrovoResManager.instance.AddPool(objName);
            }
        }

        /// <summary>
        /// An unrecognised category creates nothing, so later OnCreatePoolObject, OnGetPoolObject
        /// and OnBackPoolObject calls for that objName find no pool. For "Monster_Wild", one
        /// specific asset gets 25 and every other asset gets 18.
        /// </summary>
        public void OnCheckCreatePool(string poolTypeName, string objName)
        {
            if (poolTypeName == "Monster_Wild")
            {
                //创建
                if (objName == "Monster/monster_fire.unity3d")
                {
                    CreatPool(poolTypeName, objName, 25);
                }
                else
                {
                    CreatPool(poolTypeName, objName, 18);
                }
            }
            else if (poolTypeName == "Monster_Yitiaolong")
            {
                CreatPool(poolTypeName, objName, 10);
            }
            else if (poolTypeName == "Player_Other")
            {
                // Player_Other pools hold 1 avatar under GameGlobal.ISLowMemory and 3 otherwise.
                if (GameGlobal.ISLowMemory)
                {
                    CreatPool(poolTypeName, objName, 1);
                }
                else
                {
                    CreatPool(poolTypeName, objName, 3);
                }

            }
            else if (poolTypeName == "Pets_Scene")
            {
                //创建
                CreatPool(poolTypeName, objName, 20);
            }

            //掉落物品数量大于70个
            else if (poolTypeName == "DropPack")
            {
                CreatPool(poolTypeName, objName, 70);
            }
        }

        /// <summary>
        /// Only forwards to the pool's OnCreate. If no pool was registered for objName first, the
        /// call has no effect.
        /// </summary>
        public GameObject OnCreatePoolObject(string poolTypeName, string objName, GameObject obj, bool bDontDestroy = false, float holdTime = -1)
        {
            if (_dicNKPaintedAvatarPool.ContainsKey(objName))
            {
                NKPaintedAvatarPool gameObjPool = _dicNKPaintedAvatarPool[objName];

                gameObjPool.OnCreate(objName, obj, bDontDestroy, holdTime);

                return null;
            }

            return null;
        }

        public GameObject OnGetPoolObject(string objName)
        {

            if (_dicNKPaintedAvatarPool.ContainsKey(objName))
            {
                NKPaintedAvatarPool gameObjPool = null;
                gameObjPool = _dicNKPaintedAvatarPool[objName];
                GameObject poolObj = gameObjPool.GetWaitPoolObject();
                return poolObj;
            }

            return null;
        }

        /// <summary>
        /// Tries a random playing object first and falls back to a random waiting one. The result
        /// is null when neither yields an object or the name is unknown.
        /// </summary>
        public GameObject OnGetClonePoolObject(string objName)
        {

            if (_dicNKPaintedAvatarPool.ContainsKey(objName))
            {
                NKPaintedAvatarPool gameObjPool = null;
                gameObjPool = _dicNKPaintedAvatarPool[objName];

                //先从播放状态里获取克隆
                GameObject poolObj = gameObjPool.GetPlayPoolObject_Random();


                if (poolObj == null)
                {
                    //播放状态没获取到从等待里获取对象克隆
                    poolObj = gameObjPool.GetPlayWaitObject_Random();
                }

                return poolObj;
            }

            return null;
        }

        /// <summary>
        /// Objects without an NKPaintedAvatar component, or whose resource name has no pool, are
        /// left untouched and null is returned.
        /// </summary>
        public GameObject OnBackPoolObject(GameObject obj)
        {
            if (obj != null)
            {
                NKPaintedAvatar paintedAvatar = obj.GetComponent<NKPaintedAvatar>();
                if (paintedAvatar != null)
                {
                    string objResName = paintedAvatar.GetResName();
                    if (_dicNKPaintedAvatarPool.ContainsKey(objResName))
                    {
                        NKPaintedAvatarPool pool = _dicNKPaintedAvatarPool[objResName];

                        pool.OnCheckBackToWaitPool(obj);

                        // Checked after the object has gone back, so its move is counted. Example:
                        // when the last playing avatar returns, PlayCount is 0 and WaitCount is at
                        // least 1, so the pool is force-destroyed and its load request dropped.
                        if(pool.PlayCount <= 0 && pool.WaitCount > 0
                           && pool.m_strTypeName != "Player_Other")
                        {
                            // Instance is this same singleton. The dictionary entry stays, so
                            // later lookups by objResName still reach the destroyed pool object.
                            Instance.DestroyPoolForceByName(objResName);
                            NKAssetBundleLoadMgr.Instance.RemoveLoadRequestByDic(objResName);
                        }

                        return obj;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Returns false for an unknown name, so "not full" and "no pool" look the same to callers.
        /// </summary>
        public bool OnCheckPoolFull(string objResName)
        {
            if (_dicNKPaintedAvatarPool.ContainsKey(objResName))
            {
                NKPaintedAvatarPool gameObjPool = _dicNKPaintedAvatarPool[objResName];
                return gameObjPool.IsPoolFull();
            }
            return false;
        }

        public NKPaintedAvatarPool GetPool(string name)
        {
            if (_dicNKPaintedAvatarPool.ContainsKey(name))
            {
                return _dicNKPaintedAvatarPool[name];
            }
            return null;
        }

        public void Update()
        {
            // The pools' Update calls must not add or remove dictionary entries during this loop,
            // or MoveNext throws InvalidOperationException.
            Dictionary<string, NKPaintedAvatarPool>.Enumerator it = _dicNKPaintedAvatarPool.GetEnumerator();

            while (it.MoveNext())
            {
                it.Current.Value.Update();
            }
        }

        /// <summary>
        /// 主动释放对象池
        /// </summary>
        public void Destroy()
        {
            foreach (var pool in _dicNKPaintedAvatarPool.Values)
            {
                pool.Destroy();
            }

            // After clearing, every name must be registered again through CreatPool before its
            // pool can be used.
            _dicNKPaintedAvatarPool.Clear();
        }

        public bool DestroyPoolForceByName(string poolName)
        {
            NKDebugTool.LogWarning("DestroyPoolForceByName:: poolName == " + poolName);
            NKPaintedAvatarPool pool = null;
            // An unknown name leaves pool null and returns false. A found pool is force-destroyed
            // but keeps its dictionary entry.
            _dicNKPaintedAvatarPool.TryGetValue(poolName, out pool);
            if (pool != null)
            {
                pool.DestroyForce();
                return true;
            }
            return false;
        }

        public void DestroyPoolForceByTypeName(string poolTypeName)
        {
            // Keys are collected first and removed afterwards, because removing entries inside the
            // foreach would break the enumeration.
            List<string> lstKeys = new List<string>();
            foreach (var pool in _dicNKPaintedAvatarPool.Values)
            {
                if (poolTypeName == pool.m_strTypeName)
                {
                    pool.DestroyForce();
                    lstKeys.Add(pool.m_strName);
                }
            }

            for (int i = 0; i < lstKeys.Count; i++)
            {
                if (_dicNKPaintedAvatarPool.ContainsKey(lstKeys[i]))
                {
                    _dicNKPaintedAvatarPool.Remove(lstKeys[i]);
                }
            }
        }
    }
}
