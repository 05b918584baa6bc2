/*
 * Keeps copies of one prefab, split into an idle wait list and an in-use play list. OnCreate
 * instantiates a copy and parks it in the wait list, up to m_maxCount copies. GetWaitPoolObject
 * moves the first waiting entry into play. Update ticks the play entries, drops those whose
 * GameObject was destroyed, and moves expired ones back to wait. Under low memory, about every 30
 * seconds it may destroy every instance and remove the pool's load request. Destroy spares objects
 * marked m_bDontDestroy, and DestroyForce does not.
 */
using UnityEngine;
using System.Collections.Generic;
using TeldeRia.Common.Data;

namespace TeldeRia.Common.Resource
{
    public class TeldeRiaObjectPool
    {
        public string m_strName;
        public string m_strTypeName;

        public List<NKPoolObject> _lstPlayObjects = new List<NKPoolObject>();
        public List<NKPoolObject> _lstWaitObjects = new List<NKPoolObject>();
        /// <summary>
        /// This is the number of live wrappers across both lists. It goes up once in OnCreate and
        /// down once wherever a wrapper is dropped, so it can be checked against m_maxCount.
        /// </summary>
        private int _currCount;
        public int m_maxCount = 16;
        /// <summary>
        /// Counts seconds for the low-memory unload check. It is reset only at the end of Update,
        /// so every check in the frame where it reaches 30 still sees it; at 0.02 s frames that
        /// happens about every 1500 frames.
        /// </summary>
        float CheckupCD = 0;

        public void OnCreate(string name, GameObject obj, float holdTime, bool bDontDestroy = false, NKPoolObject.PoolHideType type = NKPoolObject.PoolHideType.disable)
        {
            // Once the cap is reached, extra calls return silently and create nothing.
            if (_currCount >= m_maxCount)
            {
                return;
            }
            if (obj == null)
            {
                NKDebugTool.LogError("onCreate fall obj == null named == " + name);
                return;
            }

            NKPoolObject pool = new NKPoolObject();
            // The copy gets the prefab's name, which replaces the default name Unity gives to
            // instantiated copies.
            GameObject gameObj = GameObject.Instantiate(obj);
            gameObj.name = obj.name;
            pool.Create(name, gameObj, holdTime, bDontDestroy, type);
            _lstWaitObjects.Add(pool);

            _currCount += 1;
        }

        public void Update()
        {
            //添加检查2调自动卸载
            CheckupCD += Time.deltaTime;
            if (GameGlobal.ISLowMemory)
            {
                if (CheckupCD >= 30f)
                {
                    // Unloads only when nothing is playing and the type and name are not listed as
                    // kept; with no PelrovoResManager instance, nothing is ever unloaded.
                    if (_lstPlayObjects.Count <= 0)
                    {
                        if (_lstWaitObjects.Count > 0)
                        {
                            if (!TeldeRiaObjectPoolMgr.Instance.DontUnloadABpoolTypeNameS.Contains(m_strTypeName))
                            {
                                if (PelrovoResManager.instance != null
                                    && !PelrovoResManager.instance.poolList.Contains(m_strName))
                                {
                                    DestroyForce();
                                    NKAssetBundleLoadMgr.Instance.RemoveLoadRequestByDic(m_strName);
                                }
                            }
                        }
                    }
                }
            }

            // The loop walks backwards so that removing the current entry does not shift entries
            // still to be visited.
            for (int i = (_lstPlayObjects.Count - 1); i >= 0; --i)
            {
                NKPoolObject obj = _lstPlayObjects[i];
                if (obj.m_object == null)
                {
                    // A destroyed GameObject is dropped and uncounted rather than moved to wait,
                    // so it is never handed out again.
                    _lstPlayObjects.Remove(obj);
                    _currCount -= 1;
                    if (GameGlobal.ISLowMemory)
                    {
                        if (CheckupCD >= 30f)
                        {
                            if (_lstPlayObjects.Count <= 0)
                            {
                                if (!TeldeRiaObjectPoolMgr.Instance.DontUnloadABpoolTypeNameS.Contains(m_strTypeName))
                                {
                                    if (PelrovoResManager.instance != null
                                    && !PelrovoResManager.instance.poolList.Contains(m_strName))
                                    {
                                        DestroyForce();
                                        NKAssetBundleLoadMgr.Instance.RemoveLoadRequestByDic(m_strName);
                                    }
                                }
                            }
                        }
                    }
                    continue;
                }


                obj.Update();
                // The entry's own Update has just parked it after its hold time, so the lists are
                // changed here to match its new state.
                if (obj.m_state == NKPoolObject.PoolObjectState.wait)
                {
                    _lstWaitObjects.Add(obj); //从playlist中删除
                    _lstPlayObjects.Remove(obj);

                    if (GameGlobal.ISLowMemory)
                    {
                        if (CheckupCD >= 30f)
                        {
                            if (_lstPlayObjects.Count <= 0)
                            {
                                if (!TeldeRiaObjectPoolMgr.Instance.DontUnloadABpoolTypeNameS.Contains(m_strTypeName))
                                {
                                    if (PelrovoResManager.instance != null
                                    && !PelrovoResManager.instance.poolList.Contains(m_strName))
                                    {
                                        DestroyForce();
                                        NKAssetBundleLoadMgr.Instance.RemoveLoadRequestByDic(m_strName);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            if (CheckupCD >= 30f)
            {
                CheckupCD = 0.0f;
            }
        }

        public NKPoolObject GetWaitPoolObject(bool useStayAlive = false)
        {
            if (_lstWaitObjects.Count > 0)
            {
                // Only the first waiting entry is checked; if its GameObject is gone, the call
                // returns null even when later entries are usable, and the next call tries again.
                NKPoolObject obj = _lstWaitObjects[0];
                if (obj.m_object == null)
                {//从waitList中删除
                    _lstWaitObjects.Remove(obj);
                    _currCount -= 1;
                    return null;
                }
				obj.OnPlay(useStayAlive);
                //从waitList中删除
                _lstWaitObjects.Remove(obj);
                _lstPlayObjects.Add(obj);
                // 添加检查特效低内存不可见的东西放在这里
                obj.EffectShowOrHideByQualityOrLowMemory();
                return obj;
            }

            return null;
        }

        public void DestroyForce()
        {
            // The m_bDontDestroy flag is ignored here, and the count goes down once per destroyed
            // entry.
            for (int i = 0; i < _lstPlayObjects.Count; ++i)
            {
                _lstPlayObjects[i].Destroy();
                _currCount -= 1;
            }
            _lstPlayObjects.Clear();

            for (int i = 0; i < _lstWaitObjects.Count; ++i)
            {
                _lstWaitObjects[i].Destroy();
                _currCount -= 1;
            }
            _lstWaitObjects.Clear();
        }

        public void Destroy()
        {
            // Both loops run backwards because entries are removed by position; entries marked
            // m_bDontDestroy stay in their list and stay counted.
            for (int i = (_lstPlayObjects.Count - 1); i >= 0; --i)
            {
                if (!_lstPlayObjects[i].m_bDontDestroy)
                {
                    _lstPlayObjects[i].Destroy();
                    _lstPlayObjects.Remove(_lstPlayObjects[i]);
                    _currCount -= 1;
                }
            }

            for (int i = (_lstWaitObjects.Count - 1); i >= 0; --i)
            {

                //和播放列表一样需要判断是否可以删除
                if (_lstWaitObjects[i].m_bDontDestroy == false)
                {
                    _lstWaitObjects[i].Destroy();
                    _lstWaitObjects.Remove(_lstWaitObjects[i]);
                    _currCount -= 1;
                }
            }
        }
    }
}
