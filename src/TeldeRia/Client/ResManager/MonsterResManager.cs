/*
 * Records monster resource paths as they are used and later releases their pooled avatars and
 * pending asset-bundle loads. AddRecord sorts each path by the current map. On a YiTiaoLong map
 * the path is timestamped in _FrequentlyDic and listed in _ClearFrequently; on any other map it
 * goes to _ClearWithScene. While YTLUpdate has the mode switched on, a one-second timer runs
 * CheckClear, which frees paths whose pools have sat unplayed for over 30 seconds. ClearWithScene
 * frees both lists at once, stops the timer and forgets every timestamp.
 */
using System;
using System.Collections.Generic;
using TeldeRia.Client.Kernel;
using TeldeRia.Common;
using TeldeRia.Common.Data;
using TeldeRia.Common.Enum;
using TeldeRia.Common.Resource;
using TeldeRia.Util;
using UnityEngine;

namespace TeldeRia.Client.ResManager
{
    public class MonsterResManager
    {
        private const bool WORKING = true;

        private static MonsterResManager _Instance;

        /// <summary>
        /// Paths released only by ClearWithScene, kept without duplicates.
        /// </summary>
        private List<string> _ClearWithScene;

        /// <summary>
        /// Paths recorded on a YiTiaoLong map, kept without duplicates. They are released one by
        /// one by CheckClear or all together by ClearWithScene.
        /// </summary>
        private List<string> _ClearFrequently;
        private NKTimer _FrequentlyClearTimer;
        /// <summary>
        /// Last time each frequently used path was recorded, in DateTime ticks. Every AddRecord on
        /// a YiTiaoLong map refreshes it, so a path in active use keeps getting a fresh stamp.
        /// </summary>
        private Dictionary<string, long> _FrequentlyDic;
        /// <summary>
        /// Mode last passed to YTLUpdate, so the timer is rebuilt only when the mode changes.
        /// </summary>
        private bool _IsYTL;
        /// <summary>
        /// One tick is 100 ns, so 30 * 1000 * 1000 * 10 = 300,000,000 ticks is the 30 seconds of
        /// idle time before CheckClear releases a path.
        /// </summary>
        private const long c_Ticks = 30*1000*1000*10L;
        private MonsterResManager()
        {
            _ClearWithScene = new List<string>();
            _ClearFrequently = new List<string>();
            _FrequentlyDic = new Dictionary<string, long>();
        }

        /// <summary>
        /// Lazily created singleton with no locking, so it expects access from a single thread.
        /// </summary>
        public static MonsterResManager Instance
        {
            get
            {
                if (_Instance == null)
                {
                    _Instance = new MonsterResManager();
                }
                return _Instance;
            }
        }

        /// <summary>
        /// Drops the singleton without releasing recorded resources or disposing the timer. Call
        /// ClearWithScene first if those must go.
        /// </summary>
        public static void DestroyInstance()
        {
            _Instance = null;
        }

        /// <summary>
        /// Returns false when no role exists, so paths recorded before a role is loaded go to the
        /// scene list.
        /// </summary>
        public bool IsYTL()
        {
            if (!GameGlobal.IsRoleExist())
            {
                return false;
            }
            int _mapCode = GameGlobal.Data.roleData.MapCode;
            SceneUIClasses scene = GameGlobal.GetMapSceneUIClass(_mapCode);
            return SceneUIClasses.YiTiaoLong == scene;
        }

        /// <summary>
        /// The map is checked once, at record time, so a path stays in whichever list it joined
        /// even if the map type changes later.
        /// </summary>
        public void AddRecord(string monsterPath)
        {
            if (IsYTL())
            {
                AddFrequently(monsterPath);
            }
            else
            {
                AddClearWithScene(monsterPath);
            }
        }

        /// <summary>
        /// A call with an unchanged flag returns early, so repeated calls leave the running timer
        /// alone. A change disposes any existing timer and starts a new one-second timer only when
        /// entering the mode.
        /// </summary>
        public void YTLUpdate(bool bYTL)
        {
            if (bYTL == _IsYTL)
            {
                return;
            }

            _IsYTL = bYTL;

            if (_FrequentlyClearTimer != null)
            {
                _FrequentlyClearTimer.Dispose();
            }

            if (bYTL)
            {
                _FrequentlyClearTimer = new NKTimer("FrequentlyClearTimer");
                _FrequentlyClearTimer.Tick = CheckClear;
                _FrequentlyClearTimer.Interval = TimeSpan.FromSeconds(1.0f);
                _FrequentlyClearTimer.Start();
            }
        }

        private void AddClearWithScene(string monsterPath)
        {
            if (!_ClearWithScene.Contains(monsterPath))
            {
                _ClearWithScene.Add(monsterPath);
            }
        }

        /// <summary>
        /// The timestamp is refreshed even when the path is already listed, which restarts its
        /// 30-second idle window.
        /// </summary>
        private void AddFrequently(string monsterPath)
        {
            RecordFrequently(monsterPath);
            if (!_ClearFrequently.Contains(monsterPath))
            {
                _ClearFrequently.Add(monsterPath);
            }
        }

        private void RecordFrequently(string monsterPath)
        {
            _FrequentlyDic[monsterPath] = DateTime.Now.Ticks;
        }

        private void ClearFrequently()
        {
            if (_ClearFrequently.Count > 0)
            {
                foreach (string path in _ClearFrequently)
                {
                    ClearRes(path);
                }
                _ClearFrequently.Clear();
            }
        }

        /// <summary>
        /// Timer callback that releases a path only when four conditions hold: its pool exists,
        /// nothing is playing, at least one instance is waiting, and its last stamp is more than 30
        /// seconds old. For example, a path stamped at T and checked at T+31 s gives dif =
        /// 310,000,000 &gt; c_Ticks, so it is released.
        /// </summary>
        private void CheckClear(object sender, EventArgs args)
        {
            if (null == _FrequentlyDic
                || _FrequentlyDic.Count <= 0)
            {
                return;
            }

            List<string> lstPath = null;

            // Entries cannot be removed from a dictionary while it is being enumerated. Released
            // paths are therefore gathered in lstPath and removed after the loop.
            foreach (var path in _FrequentlyDic)
            {
                NKPaintedAvatarPool pool = NKPaintedAvatarMgr.Instance.GetPool(path.Key);

                if (null != pool
                    && 0 >= pool.PlayCount
                    && 0 < pool.WaitCount)
                {
                    long old = 0;
                    _FrequentlyDic.TryGetValue(path.Key, out old);

                    if (old > 0)
                    {
                        long dif = DateTime.Now.Ticks - old;
                        if (dif > c_Ticks)
                        {
                            if (null == lstPath)
                            {
                                lstPath = new List<string>();
                            }

                            lstPath.Add(path.Key);

                            ClearRes(path.Key);
                        }
                    }
                }
            }

            if (null == lstPath
                || 0 >= lstPath.Count)
            {
                return;
            }

            // Removing the path from both collections stops ClearFrequently from releasing it a
            // second time. If the path is recorded again, it starts with a new stamp.
            foreach (string path in lstPath)
            {
                if (_FrequentlyDic.ContainsKey(path))
                {
                    _FrequentlyDic.Remove(path);
                }

                if (_ClearFrequently.Contains(path))
                {
                    _ClearFrequently.Remove(path);
                }
            }
        }

        /// <summary>
        /// Frequent and scene paths are released first, then the timing state is reset. The timer
        /// field is set to null here, so a later YTLUpdate builds a new timer.
        /// </summary>
        public void ClearWithScene()
        {
            ClearFrequently();

            if (_ClearWithScene.Count > 0)
            {
                foreach (string path in _ClearWithScene)
                {
                    ClearRes(path);
                }
                _ClearWithScene.Clear();
            }

            if (_FrequentlyClearTimer != null)
            {
                _FrequentlyClearTimer.Dispose();
                _FrequentlyClearTimer = null;
            }

            if (null != _FrequentlyDic)
            {
                _FrequentlyDic.Clear();
            }
        }

        /// <summary>
        /// Force-destroys the pool named by the path and drops its queued bundle load request.
        /// </summary>
        private void ClearRes(string path)
        {
            NKPaintedAvatarMgr.Instance.DestroyPoolForceByName(path);
            NKAssetBundleLoadMgr.Instance.RemoveLoadRequestByDic(path);
        }
    }
}
