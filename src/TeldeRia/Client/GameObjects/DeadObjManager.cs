/*
 * Keeps dead objects for a set time after death and then disposes of them, by handing them to a
 * pool or destroying them. AddDeadObj wraps each object in a DeadObjCell, which hides its yingzi
 * children at once. Update compares the corrected local time with each cell's DeadTime and
 * ReleaseTime and disposes of cells that have expired. Clear disposes of every cell at once. Cells
 * also hold a death-effect chain: a config string is parsed into a path and times, the asset is
 * loaded, and the effect is spawned either at once or from a timer.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using TeldeRia;
using TeldeRia.Util;
using TeldeRia.Common;
using TeldeRia.Common.Manager;
using TeldeRia.Common.Resource;
using TeldeRia.Common.Data;
using TeldeRia.Client;
using TeldeRia.Client.Kernel;
using TeldeRia.Client.Entity;
using TeldeRia.Client.Scene;
using UnityEngine.Profiling;
using TeldeRia.Common.Enum;

namespace TeldeRia.Client.GameObjects
{
    class DeadObjManager
    {
        /// <summary>
        /// Created when the class is first used; the getter also recreates it if the field is null,
        /// so Mgr never returns null.
        /// </summary>
        static DeadObjManager mgr = new DeadObjManager();
        public static DeadObjManager Mgr
        {
            get
            {
                if (mgr == null)
                {
                    mgr = new DeadObjManager();
                }
                return mgr;
            }
        }
        class DeadObjCell
        {
            public long DeadTime;
            public long ReleaseTime;
            public GameObject obj;
            public SharedGameObjectInfo info;
            MonsterNode _monsterNode;
            /// <summary>
            /// Hides both yingzi children, the direct one and the one under Effectroot, as soon as
            /// the object is handed over; a null obj is skipped here and in Destroy.
            /// </summary>
            public DeadObjCell(GameObject obj, SharedGameObjectInfo info, long DeadTime,long ReleaseTime, MonsterNode node)
            {
                this.obj = obj;
                this.info = info;
                _monsterNode = node;
                this.DeadTime = DeadTime;
                this.ReleaseTime = ReleaseTime;
                if (obj != null)
                {
                    Transform yingzi = obj.transform.Find("yingzi");
                    if (yingzi)
                        yingzi.gameObject.SetActive(false);
                    yingzi = obj.transform.Find("Effectroot/yingzi");
                    if (yingzi)
                        yingzi.gameObject.SetActive(false);
                }
            }

            /// <summary>
            /// Clears the cached original material lists, then disposes of the object along one of
            /// three paths. If NDKRoleLoaderCachPool.OnCheckRemoveObj returns true, nothing more
            /// happens here. Otherwise an object with an NKPaintedAvatar has its Agent stopped, its
            /// effects stripped and is returned to NKPaintedAvatarMgr. Any other object is
            /// destroyed.
            /// </summary>
            public void Destroy()
            {
                if (info != null)
                {
                    info.m_SkinedOriginalMaterials.Clear();
                    info.m_MeshOriginalMaterials.Clear();
                }

                if (null != obj)
                {
                    // Repeated so the children are also hidden at disposal time, even if they were
                    // reactivated after the constructor ran.
                    Transform yingzi = obj.transform.Find("yingzi");
                    if (yingzi)
                        yingzi.gameObject.SetActive(false);
                    yingzi = obj.transform.Find("Effectroot/yingzi");
                    if (yingzi)
                        yingzi.gameObject.SetActive(false);

                    bool PaintAgent = NDKRoleLoaderCachPool.Instance.OnCheckRemoveObj(obj);
                    if (false == PaintAgent)
                    {
                        var paintAvatar = obj.GetComponent<NKPaintedAvatar>();
                        if (paintAvatar != null)
                        {
                            Agent ai = obj.GetComponent<Agent>();
                            if (ai!=null)
                            {
                                ai.Stop(true, false);
                            }
                            checkEnterAvatar(obj);
                            NKPaintedAvatarMgr.Instance.OnBackPoolObject(obj);
                        }
                        else
                        {
                            UnityEngine.Object.Destroy(obj);
                        }
                    }
                }
            }

            /// <summary>
            /// Strips effects from an avatar before it is pooled. Under Effectroot, only children
            /// whose names GameGlobal.IsStrongEffect accepts are destroyed; every child of
            /// Skilleffect and Hiteffect is destroyed. GameObject.Destroy takes effect at the end
            /// of the frame, so childCount stays constant during each loop and indexing by i
            /// reaches every child.
            /// </summary>
            void checkEnterAvatar(GameObject obj)
            {
                Transform effectRoot=obj.transform.Find("Effectroot");
                if (effectRoot != null&&effectRoot.childCount>0)
                {
                    for (int i = 0; i < effectRoot.childCount;++i )
                    {
                        Transform child=effectRoot.GetChild(i);
                        if(GameGlobal.IsStrongEffect(child.name))
                        {
                            GameObject.Destroy(child.gameObject);
                        }
                    }
                }
                Transform skillEffectRoot = obj.transform.Find("Skilleffect");
                if (skillEffectRoot != null)
                {
                    for (int i = 0; i < skillEffectRoot.childCount; ++i)
                    {
                        Transform child = skillEffectRoot.GetChild(i);
                        GameObject.Destroy(child.gameObject);
                    }
                }
                Transform hitEffectRoot = obj.transform.Find("Hiteffect");
                if (hitEffectRoot != null)
                {
                    for (int i = 0; i < hitEffectRoot.childCount; ++i)
                    {
                        Transform child = hitEffectRoot.GetChild(i);
                        GameObject.Destroy(child.gameObject);
                    }
                }
                // Calls any DestroyRoleInfoDisplay method on the main camera's components, with
                // obj as the argument.
                GameGlobal.MainCamera.SendMessage("DestroyRoleInfoDisplay", obj);
            }        
            void _checkLoadDeadEffect(string deadEffectStr)
            {
                if (string.IsNullOrEmpty(deadEffectStr))
                {
                    return;
                }

                string path = string.Empty;
                float sutaineTime = 3.0f;
                float dealyTime = 0f;
                _splitAndParseStr(deadEffectStr, ref path, ref sutaineTime, ref dealyTime);

                NKAssetBundleLoadMgr.Instance.OnRegistCallBack(path, _loadDieEffectDone, dealyTime, sutaineTime, null, false, false, false);
            }

            /// <summary>
            /// Splits on commas: field 0 becomes the path under specialeffect/, field 1 the sustain
            /// time and field 2 the delay. "boom,2.5,0.5" gives specialeffect/boom, 2.5 and 0.5.
            /// "boom" sets only the path and keeps the caller's defaults of 3 and 0. float.TryParse
            /// writes 0 when a field does not parse, so "boom,x" gives a sustain time of 0, not 3.
            /// </summary>
            void _splitAndParseStr(string str, ref string path, ref float sutaineTime, ref float dealyTime)
            {
                string[] strSet = str.Split(',');
                if (strSet.Length >= 3)
                {
                    path = string.Format("specialeffect/{0}", strSet[0]);
                    float.TryParse(strSet[1], out sutaineTime);
                    float.TryParse(strSet[2], out dealyTime);
                }
                else
                {
                    path = string.Format("specialeffect/{0}", strSet[0]);
                    if (strSet.Length > 1)
                        float.TryParse(strSet[1], out sutaineTime);
                }
            }

            /// <summary>
            /// Does nothing if no object was loaded. The delay and sustain time are read back from
            /// m_sysUser and m_sysUser1. A delay of zero or less shows the effect at once;
            /// otherwise a DealyShowArg is handed to a timer whose interval is the delay and whose
            /// EndCallBack is _timerDone.
            /// </summary>
            void _loadDieEffectDone(NKAssetBundleLoadRequest req)
            {
                if (req.m_loadObj == null)
                {
                    return;
                }
                string path = req.m_path;
                UnityEngine.Object loadObj = req.m_loadObj;
                float dealyTime = (float)req.m_sysUser;
                float sutaineTime = (float)req.m_sysUser1;
                if (dealyTime <= 0)
                {
                    _showDeadEffect(path, loadObj, sutaineTime);
                }
                else
                {
                    DealyShowArg arg = new DealyShowArg() { effectPath = path, m_loadObj = loadObj, sutaineTime = sutaineTime };
                    NKTimer timer = new NKTimer("dealyShowDieEffect") { Times = -1, Args = arg, Interval = TimeSpan.FromSeconds(dealyTime), EndCallBack = _timerDone };
                    timer.Start();
                }
            }

            /// <summary>
            /// Returns early when no role exists or the dead object is gone or inactive, because
            /// the effect is placed at that object. The pooled effect goes to the recursively found
            /// "dummy effect" child, or else to Effectroot, with unit scale and identity rotation,
            /// and is destroyed after sutaineTime seconds.
            /// </summary>
            void _showDeadEffect(string path, UnityEngine.Object loadObj,float sutaineTime)
            {
                if (GameGlobal.IsRoleExist() == false) { return; }
                if (null == obj || !obj.activeInHierarchy) { return; }

                NKPoolObject poolObj=TeldeRiaObjectPoolMgr.Instance.OnGetPoolObject("CommonObjPool", path, loadObj as GameObject, -1f, false, NKPoolObject.PoolHideType.disable);
                GameObject effect = poolObj.m_object;
                if (effect == null) { return; }

                Transform obj_pos = GameSystem.FindChildRecursive(obj.transform, "dummy effect");
                if (obj_pos == null)
                {
                    obj_pos = obj.transform.Find("Effectroot");
                }
                effect.transform.position = obj_pos.position;
                effect.transform.localScale = Vector3.one;
                effect.transform.localRotation = Quaternion.identity;
                GameObject.Destroy(effect, sutaineTime);
                if (GameGlobal.GetMapSceneUIClass(GameGlobal.Data.roleData.MapCode) == SceneUIClasses.DramaCopy)
                {
                    WorldSystem.Instance.imageEffectObjList.Add(effect);
                }
                
            }
            /// <summary>
            /// Arguments that are not a DealyShowArg are ignored.
            /// </summary>
            void _timerDone(object sender, EventArgs args)
            {
                DealyShowArg sendArg = args as DealyShowArg;
                if (sendArg != null)
                {
                    _showDeadEffect(sendArg.effectPath, sendArg.m_loadObj, sendArg.sutaineTime);
                }
            }
           

        }
        internal class DealyShowArg : System.EventArgs
        {
            public string effectPath;
            public float sutaineTime;
            public UnityEngine.Object m_loadObj;
        }

        List<DeadObjCell> _cells = new List<DeadObjCell>();

        public DeadObjManager()
        { }

        public void AddDeadObj(GameObject obj, SharedGameObjectInfo info,long DeadTime,long ReleaseTime,MonsterNode node)
        {
            DeadObjCell cell = new DeadObjCell(obj, info, DeadTime, ReleaseTime,node);
            _cells.Add(cell);
        }

        /// <summary>
        /// A cell expires only when the time since its DeadTime is strictly greater than its
        /// ReleaseTime. With DeadTime 1000 and ReleaseTime 3000, the cell stays at a current time
        /// of 4000 and is disposed of at 4001.
        /// </summary>
        public void Update()
        {
            long curTime = TimeManager.GetCorrectLocalTime();
            for (int i = 0; i < _cells.Count; ++i)
            {
                DeadObjCell cell = _cells[i];
                long diffTime = curTime - cell.DeadTime;
                if (diffTime > cell.ReleaseTime)
                {
                    cell.Destroy();
                    _cells.Remove(cell);
                    // Removing a cell shifts the next one into index i, so i steps back to check
                    // that cell instead of skipping it.
                    i--;
                }
            }
        }
        /// <summary>
        /// Disposes of every cell whatever its release time, then empties the list.
        /// </summary>
        public void Clear() 
        {
            for (int i = 0; i < _cells.Count;++i )
            {
                _cells[i].Destroy();
            }
            _cells.Clear();
        }
    }
}
