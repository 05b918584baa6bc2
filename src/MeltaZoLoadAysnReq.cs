/*
 * Loads one asset by path. StartLoad is called once, and then Update polls each frame until the
 * state is Done. StartLoad finishes at once from the shared resource cache, waits if the manager
 * reports the same path already loading, or starts a Resources.LoadAsync. DoFunc runs the
 * callbacks and then clears m_loadObj, so callbacks must take the object while they run.
 */
using System;
using UnityEngine;
using TeldeRia.Common.Resource;


public class MeltaZoLoadAysnReq
{
	public delegate void loadDoneFunc(MeltaZoLoadAysnReq req);
	
	public enum AsynState
	{
		Idle,
		Loading,
		WaitLoading,
		Done,
	}
	
	public AsynState m_AsynState;
	
	public string m_path;
	public ResourceRequest m_req;
	public UnityEngine.Object m_loadObj;

	private event loadDoneFunc _loadDoneHandle;
	public loadDoneFunc func2;
	
	public object m_sysUser = null;//自定义变量
	public object m_sysUser2 = null;
	public object m_sysUser3 = null;
	
	/// <summary>
	/// Register callbacks before StartLoad, because an asset that is already cached finishes inside
	/// StartLoad itself.
	/// </summary>
	public void RegistCallBack(loadDoneFunc callback)
	{
		_loadDoneHandle += callback;
	}
	
	public void StartLoad()
	{
		UnityEngine.Object tempObj =  ResourceSystem.GetSharedResourceNoLoad (m_path);
		
		if (tempObj != null)
		{
			this.m_loadObj = tempObj;
			DoFunc();
		}
		else if (MeltaZoLoadAysnMgr.Instance.IsLoadingAssetObject(m_path))
		{
			m_AsynState = AsynState.WaitLoading;
		}
		else
		{
			// If m_sysUser equals "Font", the asset is requested typed as Font. Any other value
			// loads it untyped.
			if (this.m_sysUser != null && this.m_sysUser.Equals("Font"))
				m_req = Resources.LoadAsync<Font>(m_path);
			else
				m_req = Resources.LoadAsync(m_path);
			m_AsynState = AsynState.Loading;
		}
	}
	
	public void Update()
	{
		if (m_AsynState == AsynState.Loading&&m_req.isDone)
		{
			DoFunc();
		}
		if (m_AsynState == AsynState.WaitLoading)
		{
			UnityEngine.Object tempObj =  ResourceSystem.GetSharedResourceNoLoad (m_path);
			if (tempObj != null)
			{
				m_loadObj = tempObj;
				DoFunc();
			}
			else if (!MeltaZoLoadAysnMgr.Instance.IsLoadingAssetObject(m_path))
			{
				// The other load ended without sharing the asset, so load it here and finish.
				if (this.m_sysUser != null && this.m_sysUser.Equals("Font"))
					m_loadObj = Resources.Load<Font>(m_path);
				else
					m_loadObj = Resources.Load(m_path);
				DoFunc();
			}
		}
	}
	
	public void DoFunc()
	{
		if (m_AsynState == AsynState.Loading)
		{
			m_loadObj = m_req.asset;
			// Only a request that started its own async load removes its path from the manager.
			// Requests that hit the cache or waited on another load skip this.
			MeltaZoLoadAysnMgr.Instance.RemoveReqFromDic(m_path);
		}
		
		m_AsynState = AsynState.Done;
		_loadDoneHandle.Invoke(this);
		m_loadObj = null;
	}
}
