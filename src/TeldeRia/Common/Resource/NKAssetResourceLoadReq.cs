/*
 * Loads one asset from Resources by path, first looking it up in the shared resources when
 * m_bUnLoad is set, or in the permanent cache when it is not. A miss starts Resources.LoadAsync,
 * unless the manager reports the path is already loading; the request then waits for another load
 * to fill that lookup. Callers call StartLoad, then Update each frame, and DoFunc invokes the
 * callbacks and clears m_loadObj.
 */
using System;
using UnityEngine;

namespace TeldeRia.Common.Resource
{
    public class NKAssetResourceLoadReq
    {
        public enum AsynState
        {
            Idle,
            Loading,
            WaitLoading,
            Done
        }
        public AsynState m_AsynState;
        public string m_path;
        public ResourceRequest m_req;

        public UnityEngine.Object m_loadObj;

        public object m_sysUser;
        public object m_sysUser2;
        public object m_sysUser3;

        /// <summary>
        /// Picks the lookup used by StartLoad and Update: true uses
        /// ResourceSystem.GetSharedResourceNoLoad, false uses NKForeverCachMgr.
        /// </summary>
        public bool m_bUnLoad=false;
        public delegate void loadDoneFunc(NKAssetResourceLoadReq req);

        private event loadDoneFunc _loadDoneHandle;
        /// <summary>
        /// DoFunc invokes the event without a null check, so a callback must be registered before
        /// StartLoad.
        /// </summary>
        public void RegistCallBack(loadDoneFunc callback)
        {
            _loadDoneHandle += callback;
        }

        public void StartLoad()
        {
			UnityEngine.Object loadObj = null;

            if(m_bUnLoad==true)
            {
                loadObj = ResourceSystem.GetSharedResourceNoLoad(m_path);
            }
            else
            {
                loadObj = NKForeverCachMgr.Instance.GetCachResourceObj(m_path);
            }
			if (loadObj != null)
			{
				m_loadObj = loadObj;
				DoFunc();
			}
            else
            {
                // Avoids a second LoadAsync for a path that is already loading. This request then
                // checks the cache each frame until the object appears or that load ends.
                if(NKAssetResourceLoadMgr.Instance.IsLoadingAssetObject(m_path) == true)
                {
                    m_AsynState = AsynState.WaitLoading;
                }
                else
                {
                    // In this state Update checks the request each frame and calls DoFunc when it
                    // is done.
                    m_req = Resources.LoadAsync(m_path);
                    m_AsynState = AsynState.Loading;
                }
            }
        }
		
        public void Update()
        {
            if (m_AsynState == AsynState.Loading)
            {
                if(m_req.isDone == true)
                {
                    DoFunc();
                }
            }
            // A separate check from the one above; after DoFunc the state is Done, so this block
            // does not run again in the same call.
            if (m_AsynState == AsynState.WaitLoading)
            {
                UnityEngine.Object loadObj = null;
                if (m_bUnLoad == true)
                {
                    loadObj = ResourceSystem.GetSharedResourceNoLoad(m_path);
                }
                else
                {
                    loadObj = NKForeverCachMgr.Instance.GetCachResourceObj(m_path);
                }
                if (loadObj != null)
                {
                    m_loadObj = loadObj;
                    DoFunc();
                }
                else if (!NKAssetResourceLoadMgr.Instance.IsLoadingAssetObject(m_path))
                {
                    // The other load ended without putting the asset where this request looks, so
                    // load it here and finish.
                    m_loadObj = Resources.Load(m_path);
                    DoFunc();
                }
            }
        }
        
		/// <summary>
		/// Only a finished LoadAsync reads the asset and removes the path from the manager; objects
		/// found in a lookup skip both steps.
		/// </summary>
		public void DoFunc()
		{
			if (m_AsynState == AsynState.Loading)
			{
				m_loadObj = m_req.asset;
                NKAssetResourceLoadMgr.Instance.RemoveReqFromDic(m_path);
            }

            m_AsynState = AsynState.Done;
            _loadDoneHandle(this);
            // Cleared after the callbacks, so a callback has to take its reference to the object
            // during the call.
            m_loadObj = null;
        }

    }
}
