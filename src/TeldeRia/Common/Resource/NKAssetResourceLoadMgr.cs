/*
 * Runs a lazily created singleton that starts Resources-folder loads through
 * NKAssetResourceLoadReq and advances them from Update until they are Done. Each registration
 * creates a fresh request and adds it to the list. The dictionary keeps only the first request
 * seen for a path, and IsLoadingAssetObject consults only that request.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using TeldeRia.Util;

namespace TeldeRia.Common.Resource
{
    public class NKAssetResourceLoadMgr
    {
        private static NKAssetResourceLoadMgr _instance;
        public static NKAssetResourceLoadMgr Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new NKAssetResourceLoadMgr();
                }

                return _instance;
            }
        }


        public bool IsLoadingAssetObject(string path)
        {
            // Returns true only while the dictionary's request for this path is Loading. A later
            // registration for the same path never replaces that entry.
            if (mDicLoadAysnReqs.ContainsKey(path))
            {
                NKAssetResourceLoadReq req = mDicLoadAysnReqs[path];
                if (req.m_AsynState == NKAssetResourceLoadReq.AsynState.Loading)
                {
                    return true;
                }
            }
            return false;
        }

        Dictionary<string, NKAssetResourceLoadReq> mDicLoadAysnReqs = new Dictionary<string, NKAssetResourceLoadReq>();
        List<NKAssetResourceLoadReq> mlstLoadAysnReqs = new List<NKAssetResourceLoadReq>();

        //现在不能通过路径清除请求 以为其对应的请求对象可能已经处于Done状态  
        public void RemoveReqFromDic(String path)
        {
            // Removes only the dictionary entry; the list keeps the request until it is Done.
            if (mDicLoadAysnReqs.ContainsKey(path))
            {
                mDicLoadAysnReqs.Remove(path);
            }
        }

        public void OnSettest(NKAssetResourceLoadReq req)
        {

        }



        public void Update()
        {
            for (int i = mlstLoadAysnReqs.Count - 1; i >= 0; i--)
            {
                // The Done check comes before Update, so a request that finishes during this pass
                // is removed on the next one.
                if (mlstLoadAysnReqs[i].m_AsynState == NKAssetResourceLoadReq.AsynState.Done)
                {
                    mlstLoadAysnReqs.Remove(mlstLoadAysnReqs[i]);
                }
                else
                {
                    mlstLoadAysnReqs[i].Update();
                }
            }
        }


        /// <summary>
        /// 加载Resrouces
        /// </summary>
        /// <param name="path">资源相对路径,结尾不带后缀名,不带Resrouces前缀</param>
        /// <param name="func">加载完成后的回调函数，允许为null</param>
        /// <param name="bUnload">释放资源</param>
        public void OnRegistCallBack(string path,
            NKAssetResourceLoadReq.loadDoneFunc func,
            bool bUnload = true,
            object user = null,
            object user2 = null,
            object user3 = null)
        {

            NKAssetResourceLoadReq req = new NKAssetResourceLoadReq();

            req.RegistCallBack(func);

            req.m_path = path;
            req.m_sysUser = user;
            req.m_sysUser2 = user2;
            req.m_sysUser3 = user3;

            // Loading starts before the request is stored; the dictionary entry stays after Done
            // until RemoveReqFromDic removes it.
            req.StartLoad();
            if (!mDicLoadAysnReqs.ContainsKey(path))
            {
                mDicLoadAysnReqs.Add(path, req);
            }
     

            mlstLoadAysnReqs.Add(req);
        }







    }
}
