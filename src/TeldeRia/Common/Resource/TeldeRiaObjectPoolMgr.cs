/*
 * Caches TeldeRiaObjectPool instances by asset path and hands out NKPoolObject wrappers from them.
 * It can also force objects back into the waiting state or tear down pools by category or by name.
 * OnGetPoolObject is the main path. With an existing pool it reuses a waiting object, or builds
 * one from the given template with OnCreate and then takes it. With no pool, the category string
 * picks a size and persistence, the pool is created, filled once and taken from. CreatPool marks
 * the asset bundle request persistent for some categories, but only if that request is already in
 * AssetbundleLoader.allRequests. Update forwards to every pool.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TeldeRia.Common.Resource
{
    /// <summary>
    /// Singleton that keeps one TeldeRiaObjectPool per asset path (objName). The category
    /// (poolTypeName) only chooses the size limit and whether the loaded bundle is kept.
    /// </summary>
    public class TeldeRiaObjectPoolMgr
    {
        /// <summary>
        /// Created by Instance on first access and never reset here.
        /// </summary>
        private static TeldeRiaObjectPoolMgr _instance = null;
        public string m_strName;
        /// <summary>
        /// Public and keyed by objName. Because CreatPool sets m_strName to the same key, the
        /// name-based destroy methods can match on either one.
        /// </summary>
        public Dictionary<string, TeldeRiaObjectPool> _dicTeldeRiaObjectPool = new Dictionary<string, TeldeRiaObjectPool>();
        /// <summary>
        /// Categories listed here are marked persistent even when CreatPool gets persist false.
        /// Example: a "BuffEffect" pool is created without persist, so its request is still flagged
        /// persistent and it is also registered with PelrovoResManager.
        /// </summary>
        public List<string> DontUnloadABpoolTypeNameS = new List<string> {"LeaderSkill", "DontDestroyeff", "SelfTcpSkill", "HitEffect", "BuffEffect" };

        public static TeldeRiaObjectPoolMgr Instance
        {
            get
            {
                if (null == _instance)
                {
                    _instance = new TeldeRiaObjectPoolMgr();
                }

                return _instance;
            }
        }
        /// <summary>
        /// Creates four hit-effect pools of size 5 ahead of first use. Because CreatPool ignores
        /// duplicates, these sizes hold even if OnGetPoolObject later sees the same paths.
        /// </summary>
        public void Init()
        {
            CreatPool("HitEffect","specialeffect/baodian_zhanshi01.unity3d", 5);
            CreatPool("HitEffect","specialeffect/baodian_zhanshi02.unity3d", 5);
            CreatPool("HitEffect", "specialeffect/baodianhong_fashi.unity3d", 5);
            CreatPool("HitEffect", "specialeffect/baodianlan_fashi.unity3d", 5);
        }
        /// <summary>
        /// A second call for an existing objName changes nothing, whatever maxCount or persist it
        /// carries.
        /// </summary>
        public void CreatPool(string poolTypeName, string objName, int maxCount,bool persist = false)
        {
            if (!_dicTeldeRiaObjectPool.ContainsKey(objName))
            {
                TeldeRiaObjectPool gameObjPool = new TeldeRiaObjectPool();
                gameObjPool.m_maxCount = maxCount;
                gameObjPool.m_strName = objName;
                gameObjPool.m_strTypeName = poolTypeName;
                _dicTeldeRiaObjectPool.Add(objName, gameObjPool);

                if (persist || DontUnloadABpoolTypeNameS.Contains(poolTypeName))
                {
                    // Persistence is set only when the load request already exists. A request
                    // added after the pool was created is not marked here.
                    if (AssetbundleLoader.allRequests.ContainsKey(objName))
                    {
                        AssetbundleLoader.allRequests[objName].persisent = true;
                    }
                }
                // Only non-persistent pools are registered with PelrovoResManager, and only when
                // it exists.
                if (!persist && PelrovoResManager.instance != null)
                    PelrovoResManager.instance.AddPool(objName);
            }
        }
        /// <summary>
        /// Only adds an empty pool entry. m_maxCount keeps the pool's field default, no persistence
        /// is set, and there is no PelrovoResManager registration.
        /// </summary>
        public void OnPreLoadPool(string poolTypeName, string objName, GameObject obj, float holdTime, bool bDontDestroy = false, NKPoolObject.PoolHideType type = NKPoolObject.PoolHideType.disable)
        {
            if (!_dicTeldeRiaObjectPool.ContainsKey(objName))
            {
                TeldeRiaObjectPool gameObjPool = new TeldeRiaObjectPool();
                gameObjPool.m_strName = objName;
                gameObjPool.m_strTypeName = poolTypeName;
                _dicTeldeRiaObjectPool.Add(objName, gameObjPool);
            }
        }
               

        /// <summary>
        /// A negative holdTime (the default -1) selects GetWaitPoolObject(true) in every branch
        /// below. Any other value uses the parameterless overload.
        /// </summary>
        public NKPoolObject OnGetPoolObject(string poolTypeName, string objName, GameObject obj, float holdTime = -1, bool bDontDestroy = false, NKPoolObject.PoolHideType type = NKPoolObject.PoolHideType.disable)
        {

            if (_dicTeldeRiaObjectPool.ContainsKey(objName))
            {
                TeldeRiaObjectPool gameObjPool = null;
                gameObjPool = _dicTeldeRiaObjectPool[objName];


                NKPoolObject poolObj;
                if (holdTime < 0)
                {
                    poolObj = gameObjPool.GetWaitPoolObject(true);
                }
                else
                {
                    poolObj = gameObjPool.GetWaitPoolObject();
                }
                // On a miss, one object is built from obj through OnCreate and the wait list is
                // queried again. If that second query also yields null, null is returned.
                if (poolObj == null)
                {
                    gameObjPool.OnCreate(objName, obj, holdTime, bDontDestroy, type);
                    if (holdTime < 0)
                    {
                        poolObj = gameObjPool.GetWaitPoolObject(true);
                    }
                    else
                    {
                        poolObj = gameObjPool.GetWaitPoolObject();
                    }
                }
                return poolObj;
            }
            // Reached only when no pool exists for objName. LeaderSkill, SelfTcpSkill,
            // DontDestroyeff and HitEffect pass persist true, so these pools are not registered
            // with PelrovoResManager. Any category not listed creates nothing and ends at the
            // error log.
            if (poolTypeName == "LeaderSkill")
            {
                //创建
                CreatPool(poolTypeName, objName, 1, true);
            }
            else if (poolTypeName == "SelfTcpSkill")
            {
                //创建
                CreatPool(poolTypeName, objName, 1, true);
            }
            else if (poolTypeName == "DontDestroyeff")
            {
                //创建
                CreatPool(poolTypeName, objName, 1, true);
            }
            else if (poolTypeName == "HitEffect")
            {
                //创建
                CreatPool(poolTypeName, objName, 5, true);
            }
            else if (poolTypeName == "CommonObjPool")
            {
                //创建
                CreatPool(poolTypeName, objName, 10);
                // Applies only to the call that creates a CommonObjPool pool. Later calls for the
                // same objName take the first branch and pass the caller's bDontDestroy to
                // OnCreate.
                bDontDestroy = false;
            }
            else if (poolTypeName == "BuffEffect")
            {
                //创建
                CreatPool(poolTypeName, objName, 5);
            }
            else if (poolTypeName == "EffectSingle")
            {
                //创建
                CreatPool(poolTypeName, objName, 1);
            }
            else if (poolTypeName == "OtherSkill")
            {
                //创建
                CreatPool(poolTypeName, objName, 2);
            }
            else if (poolTypeName == "OtherTcpSkill")
            {
                //创建
                CreatPool(poolTypeName, objName, 1);
            }
            else if (poolTypeName == "SoulEffect")
            {
                //创建
                CreatPool(poolTypeName, objName, 20);
            }
            else if(poolTypeName == "HitBloodEffect")
            {
                //血字滚动的特效
                CreatPool(poolTypeName, objName, 1);
            }
            else if (poolTypeName == "MonsterSkill")
            {
                CreatPool(poolTypeName, objName, 10);
            }

            if (_dicTeldeRiaObjectPool.ContainsKey(objName))
            {
                TeldeRiaObjectPool gameObjPool = _dicTeldeRiaObjectPool[objName];

                // A fresh pool is empty, so OnCreate runs unconditionally before the first object
                // is taken.
                gameObjPool.OnCreate(objName, obj, holdTime, bDontDestroy, type);

                NKPoolObject poolObj;
                if (holdTime < 0)
                {
                    poolObj = gameObjPool.GetWaitPoolObject(true);
                }
                else
                {
                    poolObj = gameObjPool.GetWaitPoolObject();
                }
                return poolObj;
            }


            NKDebugTool.LogError("OnGetPoolObject error: poolTypeName == " + poolTypeName + " objName == " + objName);
            return null;
        }

        public void Update()
        {
            // The pools' Update calls must not add or remove dictionary entries during this loop,
            // or MoveNext throws InvalidOperationException.
            Dictionary<string, TeldeRiaObjectPool>.Enumerator it = _dicTeldeRiaObjectPool.GetEnumerator();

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
            // Dictionary entries are kept, so later OnGetPoolObject calls for the same objName
            // reuse these pool objects.
            foreach (var pool in _dicTeldeRiaObjectPool.Values)
            {
                pool.Destroy();
            }
        }

        /// <summary>
        /// Force-destroys every pool of the given category and drops each load request by its bare
        /// pool name.
        /// </summary>
        public void DestroyPoolForce(string poolTypeName)
        {
            List<string> lstKeys = new List<string>();
            foreach (var pool in _dicTeldeRiaObjectPool.Values)
            {
                if (poolTypeName == pool.m_strTypeName)
                {
                    pool.DestroyForce();
                    NKAssetBundleLoadMgr.Instance.RemoveLoadRequestByDic(pool.m_strName);
                    lstKeys.Add(pool.m_strName);
                }
            }

            for (int i = lstKeys.Count - 1; i >= 0; i--)
            {
                if (_dicTeldeRiaObjectPool.ContainsKey(lstKeys[i]))
                {
                }
            }
        }
        /// <summary>
        /// Same teardown as DestroyPoolForce. Keys are collected during the foreach and removed
        /// afterwards, so the dictionary is not changed while it is being enumerated.
        /// </summary>
        public void DestroyPoolForceAndUloadAB(string poolTypeName)
        {
            List<string> lstKeys = new List<string>();
            foreach (var pool in _dicTeldeRiaObjectPool.Values)
            {
                if (poolTypeName == pool.m_strTypeName)
                {
                    pool.DestroyForce();
                    NKAssetBundleLoadMgr.Instance.RemoveLoadRequestByDic(pool.m_strName);
                    lstKeys.Add(pool.m_strName);
                }
            }

            for (int i = lstKeys.Count - 1; i >= 0; i--)
            {
                if (_dicTeldeRiaObjectPool.ContainsKey(lstKeys[i]))
                {
                    _dicTeldeRiaObjectPool.Remove(lstKeys[i]);
                }
            }
        }

        /// <summary>
        /// Unlike the category methods, this drops the load request under a prefixed key. Example:
        /// "specialeffect/x.unity3d" becomes "assets/assetsbundle/specialeffect/x.unity3d".
        /// </summary>
        public void DestroyPoolForceAndUloadABByName(string m_strName)
        {
            List<string> lstKeys = new List<string>();
            foreach (var pool in _dicTeldeRiaObjectPool.Values)
            {
                if (m_strName == pool.m_strName)
                {
                    pool.DestroyForce();
                    NKAssetBundleLoadMgr.Instance.RemoveLoadRequestByDic("assets/assetsbundle/"+ pool.m_strName);
                    lstKeys.Add(pool.m_strName);
                }
            }

            for (int i = lstKeys.Count - 1; i >= 0; i--)
            {
                if (_dicTeldeRiaObjectPool.ContainsKey(lstKeys[i]))
                {
                    _dicTeldeRiaObjectPool.Remove(lstKeys[i]);
                }
            }
        }

        /// <summary>
        /// Linear scan that stops at the first match. Since keys equal m_strName, at most one pool
        /// can match. The entry stays in the dictionary.
        /// </summary>
        public bool DestroyPoolByName(string poolName)
        {
            bool isDestroyed = false;
            foreach (var pool in _dicTeldeRiaObjectPool.Values)
            {
                if (poolName == pool.m_strName)
                {
                    pool.DestroyForce();
                    isDestroyed = true;
                    break;
                }
            }

            if (_dicTeldeRiaObjectPool.ContainsKey(poolName))
            {
            }
            return isDestroyed;
        }
        /// <summary>
        /// Pools whose name contains "specialeffect" are destroyed only when their category is
        /// "MonsterSkill". Example: "specialeffect/baodian_zhanshi01.unity3d" in a HitEffect pool
        /// is left alone, keeps its entry and returns false. A "Monster/..." pool of any category
        /// is destroyed and removed.
        /// </summary>
        public bool DestroyPoolByName_CleanSample(string poolName)
        {
            List<string> lstKeys = new List<string>();
            bool isDestroyed = false;
            foreach (var pool in _dicTeldeRiaObjectPool.Values)
            {
                if (poolName == pool.m_strName)
                {
                    //如果是技能特效pool就必须清空sample（不然切场景会创建到已经被删的pool上）
                    if(!poolName.Contains("specialeffect"))
                    {
                        pool.DestroyForce();
                        lstKeys.Add(pool.m_strName);
                        isDestroyed = true;
                    }
                    else
                    {
                        if (pool.m_strTypeName == "MonsterSkill")
                        {
                            pool.DestroyForce();
                            lstKeys.Add(pool.m_strName);
                            isDestroyed = true;
                        }
                    }
                }
            }

            // poolName is the same string as the matched m_strName and therefore the dictionary
            // key, so this removes exactly the pool that was destroyed.
            if(isDestroyed)
            {
                if (_dicTeldeRiaObjectPool.ContainsKey(poolName))
                {
                    _dicTeldeRiaObjectPool.Remove(poolName);
                }
            }
            return isDestroyed;
        }

        /// <summary>
        /// Play-list entries whose object is gameobj are switched to waiting with OnWait. Unknown
        /// paths and null pools are ignored.
        /// </summary>
        public void ForceBackPoolOneObject(string path, GameObject gameobj)
        {
            if (_dicTeldeRiaObjectPool.ContainsKey(path))    //这个判断不能删，因为有时删了会报错
            {
                TeldeRiaObjectPool pool = _dicTeldeRiaObjectPool[path];
                if (pool == null)
                    return;
                if (pool._lstPlayObjects != null)
                {
                    for (int i = 0; i < pool._lstPlayObjects.Count; i++)
                    {
                        var obj = pool._lstPlayObjects[i].m_object;
                        // Unity's overloaded == treats destroyed GameObjects as null, so entries
                        // whose object was destroyed are skipped.
                        if (obj != null && gameobj == obj)
                        {

                            pool._lstPlayObjects[i].OnWait();
                            // Resets local rotation, scale and position to identity, so the next
                            // user gets an object with a neutral transform under its current
                            // parent.
                            obj.transform.localEulerAngles = new Vector3(0, 0, 0);
                            obj.transform.localScale = Vector3.one;
                            obj.transform.localPosition = Vector3.zero;
                        }
                    }
                }
                if (pool._lstWaitObjects != null)
                {
                    for (int i = 0; i < pool._lstWaitObjects.Count; i++)
                    {
                        var obj = pool._lstWaitObjects[i].m_object;
                        if (obj != null)
                        {
                            pool._lstWaitObjects[i].OnWait();
                            obj.transform.localEulerAngles = new Vector3(0, 0, 0);
                            obj.transform.localScale = Vector3.one;
                            obj.transform.localPosition = Vector3.zero;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same as ForceBackPoolOneObject, except that every playing object of the pool is sent
        /// back, not only one matching instance.
        /// </summary>
        public void ForceBackPoolObject(string path)
        {
            if (_dicTeldeRiaObjectPool.ContainsKey(path))    //这个判断不能删，因为有时删了会报错
            {
                TeldeRiaObjectPool pool = _dicTeldeRiaObjectPool[path];
                if (pool == null)
                    return;
                if (pool._lstPlayObjects != null)
                {
                    for (int i = 0; i < pool._lstPlayObjects.Count; i++)
                    {
                        var obj = pool._lstPlayObjects[i].m_object;
                        if (obj != null)
                        {
                            
                            pool._lstPlayObjects[i].OnWait();
                            obj.transform.localEulerAngles = new Vector3(0, 0, 0);
                            obj.transform.localScale = Vector3.one;
                            obj.transform.localPosition = Vector3.zero;
                        }
                    }
                }
                if (pool._lstWaitObjects != null)
                {
                    for (int i = 0; i < pool._lstWaitObjects.Count; i++)
                    {
                        var obj = pool._lstWaitObjects[i].m_object;
                        if (obj != null)
                        {
                            pool._lstWaitObjects[i].OnWait();
                            obj.transform.localEulerAngles = new Vector3(0, 0, 0);
                            obj.transform.localScale = Vector3.one;
                            obj.transform.localPosition = Vector3.zero;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Unlike the public overload, this one always builds a new object with OnCreate, with
        /// holdTime -1 and bDontDestroy false, before taking, even when the pool already exists.
        /// Only the "AloneEffect" category creates a missing pool, with size 10 and without
        /// persist. Any other category ends at the error log and returns null.
        /// </summary>
        internal NKPoolObject OnGetPoolObject(string poolTypeName, string objName, GameObject obj, NKPoolObject.PoolHideType type = NKPoolObject.PoolHideType.disable)
        {
            if (_dicTeldeRiaObjectPool.ContainsKey(objName))
            {
                TeldeRiaObjectPool gameObjPool = null;
                gameObjPool = _dicTeldeRiaObjectPool[objName];

                gameObjPool.OnCreate(objName, obj, -1, false, type);
                NKPoolObject poolObj = gameObjPool.GetWaitPoolObject(true);
                return poolObj;
            }
            else
            {
                if (poolTypeName == "AloneEffect")
                {
                    //创建
                    CreatPool(poolTypeName, objName, 10);
                }
            }
            if (_dicTeldeRiaObjectPool.ContainsKey(objName))
            {
                TeldeRiaObjectPool gameObjPool = _dicTeldeRiaObjectPool[objName];

                gameObjPool.OnCreate(objName, obj, -1, false, type);

                NKPoolObject poolObj = gameObjPool.GetWaitPoolObject(true);
                return poolObj;
            }
            NKDebugTool.LogError("OnGetPoolObject error: poolTypeName == " + poolTypeName + " objName == " + objName);
            return null;
        }
    }
}
