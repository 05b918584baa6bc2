/*
 * Caches role GameObjects loaded from asset bundles, keyed by full asset path, behind a lazily
 * created singleton. The single-path OnRegistCallBack hands a cached object straight to the
 * callback, or otherwise asks NKAssetBundleLoadMgr to load it, records the result in the cache and
 * then calls the callback. The list overload turns part paths into a resource list for an
 * AssetBundleBatchRequest. Unless isWithFormat is true, ".unity3d" is appended to each path, and
 * that suffixed form is the cache key, so lookups must use the same form. The release helpers
 * destroy cached objects and drop their load requests.
 */
namespace TeldeRia.Common
{
	using System.Collections.Generic;
	using UnityEngine;
    using System;
    using TeldeRia.Common.Resource;
    public class RoleResManager
    {
        #region 静态方法

        /// <summary>
        /// Created on first access to Instance.
        /// </summary>
        private static RoleResManager _Instance = null;

        /// <summary>
        /// Keys are full paths including the ".unity3d" suffix.
        /// </summary>
        private Dictionary<string, GameObject> _RoleResDic = new Dictionary<string, GameObject>();
        public RoleResManager()
        {
        }

        public static RoleResManager Instance
        {
            get
            {
                if (_Instance == null)
                {
                    _Instance = new RoleResManager();
                }
                return _Instance;
            }
        }

        /// <summary>
        /// 获取资源
        /// </summary>
        /// <param name="fullPath"></param>
        /// <returns></returns>
        public GameObject TryGetRoleRes(string fullPath)
        {
            GameObject res = null;
            // On a miss TryGetValue leaves res as null, and null is returned.
            _RoleResDic.TryGetValue(fullPath, out res);
            return res;
        }


        /// <summary>
        /// 注册下载部件的回调
        /// </summary>
        /// <param name="root"></param>
        /// <param name="partList"></param>
        public void OnRegistCallBack(GameObject root, List<string> partList,Action<List<GameObject>> func,bool isWithFormat = false)
        {
            List<string> resList = null;
            if (isWithFormat)
            {
                // With isWithFormat set, the caller's list is passed on as-is, with no suffix
                // added and no entries filtered.
                resList = partList;
            }
            else
            {
                string fileSuffix = ".unity3d";
                resList = new List<string>();
                foreach (string suitPath in partList)
                {
                    // Empty entries are dropped, e.g. ["Equip/a", "", "Equip/b"] becomes
                    // ["Equip/a.unity3d", "Equip/b.unity3d"].
                    if (suitPath != string.Empty)
                    {
                        string fullPath = suitPath + fileSuffix;
                        resList.Add(fullPath);
                    }
                }
            }
            // Only the request's constructor is invoked here, and no reference to it is kept by
            // this class.
            AssetBundleBatchRequest request = new AssetBundleBatchRequest(root, resList, func);

        }

        /// <summary>
        /// 注册角色资源的加载
        /// </summary>
        /// <param name="path"></param>
        /// <param name="func"></param>
        public void OnRegistCallBack(string path, Action<GameObject> func,bool isWithFormat = false)
        {
            GameObject res = null;
			string realPath = path;
            if (!isWithFormat)
            {
                // For example, "Equip/a" becomes the cache key "Equip/a.unity3d".
                realPath = path + ".unity3d";
            }
            res = TryGetRoleRes(realPath);

            // On a cache hit the callback runs immediately on the caller's stack; on a miss it
            // runs later, when the loader's callback fires.
            if (null != res)
            {
                if (func != null)
                {
                    func(res);
                }
            }
            else
            {
				NKAssetBundleLoadMgr.Instance.OnRegistCallBack(realPath, (NKAssetBundleLoadRequest req) =>{
                    // The result is cached before func is called, so later requests for the same
                    // path are served from the cache.
                    GameObject src = RecordRes(realPath, req);
                    if (func != null)
                    {
                        func(src);
                    }
                }, false, null, true, true);

            }
        }


        /// <summary>
        /// 记录资源句柄
        /// </summary>
        /// <param name="path"></param>
        /// <param name="req"></param>
        /// <returns></returns>
        private GameObject RecordRes(string path, NKAssetBundleLoadRequest req)
        {
            // The as cast yields null for a loaded object that is not a GameObject, and that null
            // is still cached.
            GameObject res = req.m_loadObj as GameObject;
            // The existing entry is removed first so Add does not throw on a duplicate key; the
            // net effect is a replace. Any other exception from Add is logged, and res is returned
            // anyway.
            if (_RoleResDic.ContainsKey(path))
            {
                _RoleResDic.Remove(path);
            }
            try
            {
                _RoleResDic.Add(path, res);
            }
            catch (Exception ex)
            {
                NKDebugTool.LogError("exception:" + ex.ToString() + "RecordRes path:" + path);
            }
            return res;

        }

        /// <summary>
        /// 销毁obj 和释放资源
        /// </summary>
        /// <param name="path"></param>
        private void DestroyObjAndReleaseRes(string path)
        {
            // The cached object is destroyed before its entry is removed. The load request is
            // dropped even when the path was never cached.
            if (_RoleResDic.ContainsKey(path))
            {
                GameObject res = _RoleResDic[path];
                UnityEngine.Object.Destroy(res);
                _RoleResDic.Remove(path);
            }
            NKAssetBundleLoadMgr.Instance.RemoveLoadRequestByDic(path);
        }

        private void ClearResObj()
        {
            // Each cached object is destroyed and its load request removed. The dictionary is
            // cleared only after the loop, because changing it during enumeration would throw.
            foreach (KeyValuePair<string, GameObject> pair in _RoleResDic)
            {
                GameObject obj = pair.Value;
                UnityEngine.Object.Destroy(obj);
                NKAssetBundleLoadMgr.Instance.RemoveLoadRequestByDic(pair.Key);
            }
            _RoleResDic.Clear();
        }



        #endregion
    }
}
