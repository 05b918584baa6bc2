/*
 * Keeps one lazily created manager that turns asset bundle load requests into
 * NKAssetBundleLoadRequest objects and tracks them in two places: a list that Update advances each
 * frame, and a dictionary keyed by path for later lookup. Registration waits for DyResDownloader
 * to finish with the path, and only inside that callback is the request built and started. A path
 * is treated as already registered if the dictionary holds it, its ConfuseBackString form, or its
 * ConfuseString form. In that case the new request is marked WaitLoading and goes into the list
 * only. Synchronous helpers load a bundle or one asset straight through AssetbundleLoader, and the
 * remove and clear methods drop dictionary entries and release loader references.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using TeldeRia.Util;

using System.IO;

namespace TeldeRia.Common.Resource
{
    public class NKAssetBundleLoadMgr
    {
        private static NKAssetBundleLoadMgr _instance;
        public bool isObb = false;

        /// <summary>
        /// Created on first read and reused after that; nothing here resets it.
        /// </summary>
        public static NKAssetBundleLoadMgr Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new NKAssetBundleLoadMgr();
                }

                return _instance;
            }
        }

        /// <summary>
        /// 异步加载
        /// Note: 切勿使用，请使用下面的带user的方法
        /// USE:  NKAssetBundleLoadMgr.Instance.OnRegistCallBack(path, (NKAssetBundleLoadRequest req) =>
        ///       {
        ///           NKMediaPlayerUnit tempUnit = sysUser as NKMediaPlayerUnit;
        ///           GameObject obj = NKAssetBundleLoadMgr.Instance.InstantiateObject(req) as GameObject;
        ///           tempUnit.ResetMediaAsynWriteLoadDone(obj);
        ///       }, false, this);
        /// <param name="path">路径</param>
        /// <param name="func">回调函数</param>
        /// <param name="bUnload">是否释放</param>
        /// </summary>
        public void OnRegistCallBack(string path, NKAssetBundleLoadRequest.loadDoneFunc func, bool bUnload = false, object user = null, bool bfused = false, bool cachePersisent = false)
        {

            // Forwards with user1 and user2 set to null to the overload below.
            OnRegistCallBack(path, func, user, null, null, bUnload, bfused, cachePersisent);
        }

        public void OnRegistCallBack(string path, NKAssetBundleLoadRequest.loadDoneFunc func, object user, object user1 = null, object user2 = null, bool bUnload = false, bool bfused = false, bool cachePersisent = false)//用户信息，用于识别是哪一个对象需要
        {

            // Forwards with user3 to user5 set to null to the full overload, which does the work.
            OnRegistCallBack(path, func, user, user1, user2, null, null, null, bUnload, bfused, cachePersisent);
        }

        /// <summary>
        /// Builds each variant from its own copy of the original path, so the three lookups are the
        /// plain path, its ConfuseBackString form and its ConfuseString form.
        /// </summary>
        private bool getHaveRequest(string path)
        {
            string path1 = path;
            GamePathUtility.ConfuseBackString(ref path1);

            string path2 = path;
            GamePathUtility.ConfuseString(ref path2);
            if (_dicNKAssetBundleLoadRequest.ContainsKey(path) || _dicNKAssetBundleLoadRequest.ContainsKey(path1) || _dicNKAssetBundleLoadRequest.ContainsKey(path2))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 直接加载AssetBuddle
        /// </summary>
        public AssetBundle GetAssetBuddle(string path, bool persisent = false)
        {
            AssetbundleLoader abLoader = AssetbundleLoader.Get(path);
            // This only raises persistence: once a loader is persistent, a later call with false
            // leaves it persistent.
            if (!abLoader.persisent)
            {
                abLoader.persisent = persisent;
            }
            AssetBundle ab = abLoader.InstantLoad();
            return ab;
        }
        /// <summary>
        /// 直接获得某一个object
        /// </summary>
        /// <param name="path"></param>
        /// <param name="persisent"></param>
        /// <returns></returns>
        public UnityEngine.Object GetObject(string path, bool persisent = false)
        {
            AssetBundle ab = GetAssetBuddle(path, persisent);
            // The text after the last '/' is passed through GetAssetName twice. For "ui/panel.ab"
            // the input is "panel.ab". With no '/', LastIndexOf gives -1, so the whole path is
            // used.
            string assetName = GamePathUtility.GetAssetName(TeldeRia.Util.GamePathUtility.GetAssetName(path.Substring(path.LastIndexOf('/') + 1)));
            if (ab == null)
            {
                // When no bundle is loaded, the message is appended to nofilepath.txt (created
                // first if absent) and logged as an error, and null is returned.
                string errorStr = $"qpl 边玩边下 path = {path}";
                if (!File.Exists(filepath))
                {
                    File.Create(filepath).Close();
                }
                
                //写文件
                FileStream fileStream = File.Open(filepath, FileMode.Append);
                StreamWriter streamWriter = new StreamWriter(fileStream);
                streamWriter.WriteLine(errorStr);
                streamWriter.Flush();
                streamWriter.Close();
                fileStream.Close();
                UnityEngine.Debug.LogError(errorStr);
                return null;
            }
            // Unity's LoadAsset returns null when the bundle has no asset with this name.
            UnityEngine.Object obj = ab.LoadAsset(assetName);
           
            return obj;
        }

        /// <summary>
        /// A null or empty path is logged and nothing is registered. Otherwise the request exists
        /// only after DyResDownloader invokes the callback, so func can fire only after that
        /// download step and the request's own load have finished.
        /// </summary>
        public void OnRegistCallBack(string path, NKAssetBundleLoadRequest.loadDoneFunc func, object user, object user1 = null, object user2 = null,
                                     object user3 = null, object user4 = null, object user5 = null, bool bUnload = false, bool bfused = false, bool cachePersisent = false)
        {
            if (string.IsNullOrEmpty(path))
            {
                NKDebugTool.LogError("NKAssetBundleLoadMgr :: OnRegistCallBack path == null");
                return;
            }
            DyFile.DyResDownloader.instance.Load(path, () =>
            {
                // Marks the start of a timing point for paths that ResourcePointClass tracks.
                if (ResourcePointClass.IsContainPath(path))
                {
                    ResourcePointClass.HitPointStart(path);
                }
                NKAssetBundleLoadRequest req = new NKAssetBundleLoadRequest(path, func, cachePersisent);
                req.m_bUnload = bUnload;

                req.m_sysUser = user;
                req.m_sysUser1 = user1;
                req.m_sysUser2 = user2;
                req.m_sysUser3 = user3;
                req.m_sysUser4 = user4;
                req.m_sysUser5 = user5;

                // Only the first request for a path becomes the dictionary entry, which also keeps
                // Dictionary.Add from throwing on a duplicate key. Later requests for that path
                // are WaitLoading and live only in the list, so GetNKAssetBundleLoadRequest
                // returns the first one.
                if (getHaveRequest(path))
                {
                    req.m_AsynState = NKAssetBundleLoadRequest.AsynState.WaitLoading;
                    _lstNKAssetBundleLoadRequest.Add(req);
                    // Null bytes start a normal load; OBBLoad restarts a registered request with
                    // explicit bytes instead.
                    req.StartLoad(null);
                }
                else
                {
                    _dicNKAssetBundleLoadRequest.Add(path, req);
                    _lstNKAssetBundleLoadRequest.Add(req);
                    req.StartLoad(null);
                }
            }, null);
        }

        /// <summary>
        /// 封装给特效专门使用
        /// </summary>
        internal void OnRegistCallBackByEffectLoad(string path, NKAssetBundleLoadRequest.loadDoneFunc func, object user, object user1, object user2,
                                            object user3, object user4, object user5, bool bUnload, bool bfused, EffectLoadComplete Complete, bool cachePersisent = false)
        {
            // Follows the same flow as OnRegistCallBack but builds an NKEffectLoadRequest and
            // fills in its path, URL, asset name and Complete callback here. There is no
            // empty-path check before the download call.
            DyFile.DyResDownloader.instance.Load(path, () =>
            {
                if (ResourcePointClass.IsContainPath(path))
                {
                    ResourcePointClass.HitPointStart(path);
                }
                NKEffectLoadRequest req = new NKEffectLoadRequest(path, func, cachePersisent);
                req.m_path = path;
                req.m_bUnload = bUnload;

                // OnClearEffect matches dirName against this URL.
                req.m_url = TeldeRia.Util.GamePathUtility.GetPersistentPath(path);
                req.m_assetName = GamePathUtility.GetAssetName(TeldeRia.Util.GamePathUtility.GetAssetName(path.Substring(path.LastIndexOf('/') + 1)));

                req.m_sysUser = user;
                req.m_sysUser1 = user1;
                req.m_sysUser2 = user2;
                req.m_sysUser3 = user3;
                req.m_sysUser4 = user4;
                req.m_sysUser5 = user5;
                req.Complete = Complete;

                if (getHaveRequest(path))
                {
                    req.m_AsynState = NKAssetBundleLoadRequest.AsynState.WaitLoading;
                    _lstNKAssetBundleLoadRequest.Add(req);
                    req.StartLoad();
                }
                else
                {
                    _dicNKAssetBundleLoadRequest.Add(path, req);
                    _lstNKAssetBundleLoadRequest.Add(req);
                    req.StartLoad();
                }
            }, null);
        }

        public void OBBLoad(string path, byte[] bytes)
        {
            // Does nothing when no dictionary entry exists under any of the three path forms.
            NKAssetBundleLoadRequest req = GetNKAssetBundleLoadRequest(path);
            if (req != null)
            {
                req.StartLoad(bytes);
            }
        }

        /// <summary>
        /// 直接获得对象，没有则返回null
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public UnityEngine.Object GetExistAssetObject(string path)
        {
            NKAssetBundleLoadRequest req = GetNKAssetBundleLoadRequest(path);
            // A request that is still loading, or finished without an object, gives null.
            if (req != null && req.m_AsynState == NKAssetBundleLoadRequest.AsynState.Done && req.m_loadObj != null)
            {
                return req.m_loadObj;
            }
            return null;
        }

        public NKAssetBundleLoadRequest GetNKAssetBundleLoadRequest(string path)
        {
            // Tries the path as given, then its ConfuseBackString form. The third lookup applies
            // ConfuseString to that already back-transformed value, not to the original as
            // getHaveRequest does.
            if (_dicNKAssetBundleLoadRequest.ContainsKey(path))
            {
                return _dicNKAssetBundleLoadRequest[path];
            }
            else
            {
                GamePathUtility.ConfuseBackString(ref path);
                if (_dicNKAssetBundleLoadRequest.ContainsKey(path))
                {
                    return _dicNKAssetBundleLoadRequest[path];
                }
                else
                {
                    GamePathUtility.ConfuseString(ref path);
                    if (_dicNKAssetBundleLoadRequest.ContainsKey(path))
                    {
                        return _dicNKAssetBundleLoadRequest[path];
                    }
                }
            }
            return null;
        }


        /// <summary>
        /// The list holds every registered request, duplicates included, until it is Done. The
        /// dictionary holds one request per path and keeps it after Done, so GetExistAssetObject
        /// can still return its object.
        /// </summary>
        internal System.Collections.Generic.List<NKAssetBundleLoadRequest> _lstNKAssetBundleLoadRequest = new System.Collections.Generic.List<NKAssetBundleLoadRequest>();
        internal System.Collections.Generic.Dictionary<string, NKAssetBundleLoadRequest> _dicNKAssetBundleLoadRequest = new System.Collections.Generic.Dictionary<string, NKAssetBundleLoadRequest>();

        /// <summary>
        /// 更新方法
        /// </summary>
        public void Update()
        {
            // Iterates backwards so that removing the current item does not shift unvisited ones.
            // Because req.Update runs before the state check, a request that finishes this frame
            // is removed in the same pass.
            for (int i = _lstNKAssetBundleLoadRequest.Count - 1; i >= 0; i--)
            {
                NKAssetBundleLoadRequest req = _lstNKAssetBundleLoadRequest[i];
                req.Update();
                // 异步加载已经结束
                if (req.m_AsynState == NKAssetBundleLoadRequest.AsynState.Done)
                {
                    _lstNKAssetBundleLoadRequest.Remove(req);
                }
            }
        }

        public void RemoveLoadRequestByList(NKAssetBundleLoadRequest req)
        {
            // Affects only the list; the dictionary entry for the path remains.
            if (_lstNKAssetBundleLoadRequest.Contains(req))
            {
                _lstNKAssetBundleLoadRequest.Remove(req);
            }
        }

        /// <summary>
        /// Evaluated when the singleton is constructed, so it takes persistentDataPath at that
        /// moment.
        /// </summary>
        private string filepath = Application.persistentDataPath + "/nofilepath.txt";

        public void RemoveLoadRequestByDic(string path)
        {
            // Loader lookup uses the same three path forms as getHaveRequest. A found loader loses
            // persistence and gives up one reference before the purge below.
            string path1 = path;
            GamePathUtility.ConfuseBackString(ref path1);

            string path2 = path;
            GamePathUtility.ConfuseString(ref path2);

            AssetbundleLoader abLoader = null;
            AssetbundleLoader.allRequests.TryGetValue(path, out abLoader);
            if (abLoader == null)
            {
                AssetbundleLoader.allRequests.TryGetValue(path1, out abLoader);
            }
            if (abLoader == null)
            {
                AssetbundleLoader.allRequests.TryGetValue(path2, out abLoader);
            }
            if (abLoader != null)
            {
                abLoader.persisent = false;
                abLoader.RemoveRefCount(true);
            }
            
            
            // Keys are collected first because removing from a dictionary while enumerating it
            // throws. Loaders that are null or whose refCount dropped below zero are then removed.
            List<string> loaderRemove = new List<string>();
            foreach (KeyValuePair<string, AssetbundleLoader> pair in AssetbundleLoader.allRequests)
            {
                string key = pair.Key;
                AssetbundleLoader loader = pair.Value;
                if (loader == null || loader.refCount < 0)
                {
                    loaderRemove.Add(key);
                }
            }

            int removeCout = loaderRemove.Count;
            for (int i = 0; i < removeCout; ++i)
            {
                AssetbundleLoader.allRequests.Remove(loaderRemove[i]);
            }
            




            // 释放加载过的内存资源
            if (getHaveRequest(path))
            {
                // Only the first matching form is removed. The request is not destroyed here, and
                // it stays in the list if it is still loading.
                if (_dicNKAssetBundleLoadRequest.ContainsKey(path))
                {
                    _dicNKAssetBundleLoadRequest.Remove(path);
                }
                else if (_dicNKAssetBundleLoadRequest.ContainsKey(path1))
                {
                    _dicNKAssetBundleLoadRequest.Remove(path1);
                }
                else if (_dicNKAssetBundleLoadRequest.ContainsKey(path2))
                {
                    _dicNKAssetBundleLoadRequest.Remove(path2);
                }

            }
        }

        public void OnClear()
        {
            // Every dictionary request is destroyed, but the list is left as it is, so WaitLoading
            // duplicates and unfinished requests keep being updated.
            foreach (NKAssetBundleLoadRequest value in _dicNKAssetBundleLoadRequest.Values)
            {
                value.Destroy();
            }
            _dicNKAssetBundleLoadRequest.Clear();
        }

        /// <summary>
        /// 删除加载过的特效资源
        /// </summary>
        /// <param name="str"></param>
        public void OnClearEffect(string dirName, string name)
        {
            // Uses substring matches on both the URL and the key, so a name like "fx" also matches
            // "fx2". Matching entries are removed without being destroyed.
            List<string> removeKey = new List<string>();
            foreach (var dic in this._dicNKAssetBundleLoadRequest)
            {
                if (dic.Value.m_url.Contains(dirName) && dic.Key.Contains(name))
                {
                    removeKey.Add(dic.Key);
                }
            }

            var count = removeKey.Count;
            for (var i = 0; i < count; i++)
            {
                this._dicNKAssetBundleLoadRequest.Remove(removeKey[i]);
            }
        }
    }

}
