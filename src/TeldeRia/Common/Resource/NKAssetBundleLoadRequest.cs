/*
 * Tracks one asynchronous asset load, either from an asset bundle through an AssetbundleLoader or,
 * when the editor skill flag is set and the URL contains "specialeffect", from
 * Resources.LoadAsync. The caller builds a request with a path and a callback, calls StartLoad to
 * pick a state, then calls Update each frame until DoFunc runs. DoFunc hands the request to the
 * registered callbacks and then clears them. If the downloader is active and neither an object nor
 * a bundle was loaded, it queues the file for download again and calls StartLoad once that
 * finishes. In WaitLoading a request loads nothing itself and takes the object or bundle that the
 * manager already holds for the same path.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using  Download = DyFile.DyResDownloader.DyResFileInf.Reason;
using DyFile;
using System;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Util;
/// <summary>
/// 异步资源加载机制
/// </summary>
/// 
namespace TeldeRia.Common.Resource
{
    public class NKAssetBundleLoadRequest
    {
        public int dependedCount;
        /// <summary>
        /// Lowercased path after ConfuseString; used for the download retry and the retry logs,
        /// while m_path keeps the path as it was passed in.
        /// </summary>
        protected string dyPath;
        protected AssetbundleLoader loader;
        /// <summary>
        /// Set for paths starting with "Map"; such requests finish once the bundle is loaded and
        /// never ask the loader for an asset request.
        /// </summary>
        private bool streamLevel;

        #region 只使用自定义的加载数据功能1
        private bool unload;        //是否从内存移除
        private AssetBundle _m_assetbundle;
        private AssetBundleCreateRequest _bundleReq;
        #endregion

        public AsynState m_AsynState;
        public string m_path;
        public string m_assetName;
        public string m_url;
        /// <summary>
        /// 非真正从内存unity.unload 只是引用--
        /// </summary>
        public bool m_bUnLoadAssetBundle = true;
        public bool m_bUnload
        {
            set
            {
                unload = value;
            }
            get
            {
                return unload;
            }
        }
        /// <summary>
        /// Reads the loader's bundle on first use and keeps it; once non-null it no longer follows
        /// the loader, and assigning null makes the next read ask the loader again.
        /// </summary>
        public AssetBundle m_assetbundle
        {
            get
            {
                if (_m_assetbundle == null)
                {
                    _m_assetbundle = loader.assetbundle;
                }
                return _m_assetbundle;
            }
            set { _m_assetbundle = value; }
        }
        /// <summary>
        /// Same caching as m_assetbundle, for the loader's bundle creation request.
        /// </summary>
        public AssetBundleCreateRequest m_bundleReq
        {
            get
            {
                if (_bundleReq == null)
                {
                    _bundleReq = loader.m_bundleReq;
                }
                return _bundleReq;
            }
            set { _bundleReq = value; }
        }
        /// <summary>
        /// Not cached: every read asks the loader for the request for m_assetName, and Update
        /// checks it for null before using it.
        /// </summary>
        public AssetBundleRequest m_req
        {
            get { return loader.GetRequest(m_assetName); }
        }

        public ResourceRequest m_resourceReq;

        public UnityEngine.Object m_loadObj;

        object sysUser;
        /// <summary>
        /// The setter registers the value with the loader before storing it, so it relies on the
        /// loader the constructor assigned.
        /// </summary>
        public object m_sysUser
        {
            get { return sysUser;}
            set
            {
                loader.AddUser(value);
                sysUser = value;

            }
        }
        public object m_sysUser1;//根据游戏逻辑挂载回调需要的数据
        public object m_sysUser2;//根据游戏逻辑挂载回调需要的数据
        public object m_sysUser3;//根据游戏逻辑挂载回调需要的数据
        public object m_sysUser4;//根据游戏逻辑挂载回调需要的数据
        public object m_sysUser5;//根据游戏逻辑挂载回调需要的数据
        public delegate void loadDoneFunc(NKAssetBundleLoadRequest req);

        /// <summary>
        /// Callbacks for this request; DoFunc sets the event to null after invoking it, so a later
        /// DoFunc calls nothing unless RegistCallBack adds callbacks again.
        /// </summary>
        private event loadDoneFunc _loadDoneHandle;
        /// <summary>
        /// True while a redownload is pending; it stops DoFunc from starting another one until the
        /// download callback resets it and calls StartLoad.
        /// </summary>
        bool errorRetry = false;
        /// <summary>
        /// Checked before it is incremented, so values 0 to 3 each allow a retry: four redownloads,
        /// and the fifth failed DoFunc gives up.
        /// </summary>
        int retryed=0;

        /// <summary>
        /// dyPath must be non-null; cachePersisent is passed through to AssetbundleLoader.Get.
        /// </summary>
        public NKAssetBundleLoadRequest(string dyPath, loadDoneFunc callback,bool cachePersisent=false)
        {
            if (dyPath.StartsWith("Map"))
            {
                UnityEngine.Debug.Log("map " + dyPath);
            }
            loader = AssetbundleLoader.Get(dyPath, cachePersisent, true);
            if (dyPath.StartsWith("Map"))
                streamLevel = true;

            m_path = dyPath;
            // Used by StartLoad to check that the file exists and by IsEditorModel to pick the
            // load path.
            m_url = DyResDownloader.GetPersistentPath(dyPath, true);
            // Takes the text after the last '/', e.g. "a/b/c" gives "c", or the whole path when
            // there is no '/' since LastIndexOf returns -1; the result then goes through
            // GetAssetName twice.
            m_assetName = GamePathUtility.GetAssetName(GamePathUtility.GetAssetName(dyPath.Substring(dyPath.LastIndexOf('/') + 1)));
            RegistCallBack(callback);

            // Runs after m_url and m_assetName are built, so those use the path as passed, and
            // only the dyPath field gets the transformed, lowercased text.
            GamePathUtility.ConfuseString(ref dyPath);//资源加密
            
            this.dyPath = dyPath.ToLower();
           
        }
        /// <summary>
        /// Idle is the default of a new request; this class only reads WaitLoading, and when it is
        /// set, StartLoad and Update take results from the manager instead of loading.
        /// </summary>
        public enum AsynState
        {
            Idle,
            BundleLoading,
            ObjectLoading,
			WaitLoading,
            Done,
            Error
        }

		/// <summary>
		/// When true, loads go through Resources.LoadAsync and m_resourceReq, and the bundle loader
		/// is not pumped.
		/// </summary>
		private bool IsEditorModel()
		{
            return TeldeRia.Common.Data.GameGlobal.EditorSkillModel && m_url.Contains("specialeffect");
		}
        public void RegistCallBack(loadDoneFunc callback)
        {
            if (callback != null)
            {
                _loadDoneHandle += callback;
            }
        }

        /// <summary>
        /// If the manager is in OBB mode and no bytes are given, only the OBB event is published
        /// and the state is left unchanged.
        /// </summary>
        public void StartLoad(byte[] bytes = null)
        {
			if (NKAssetBundleLoadMgr.Instance.isObb && bytes == null)
            {
                LogicEvnetSystem.Publish(LogicEventName.EVE_OBB_LOADER, "OBBLOADER", new object[] { m_path });
                return;
            }

			if (IsEditorModel())
			{
				// A request for the same path is already in flight: take its object, or for
				// "gameres" paths its bundle, and finish at once if it is there.
				if(m_AsynState == AsynState.WaitLoading)
				{
					m_loadObj = NKAssetBundleLoadMgr.Instance.GetExistAssetObject(m_path);
					if (m_path.Contains("gameres") == true)
					{
						NKAssetBundleLoadRequest bundle = NKAssetBundleLoadMgr.Instance.GetNKAssetBundleLoadRequest(m_path);
						if (bundle != null)
						{
							m_assetbundle = bundle.m_assetbundle;
						}
						if (m_assetbundle != null)
						{
							DoFunc();
						}
					}
					else
					{
						if (m_loadObj != null)
						{
							DoFunc();
						}
					}
				}
				else
				{
					// The AllFilePath key is a category prefix plus this file name, e.g. a ResName
					// of "fx01" under "specialeffect" looks up "specialeffect-fx01".
					string ResName = GamePathUtility.GetOnlyFileName1(m_url);

					string LoadPath = string.Empty;

					if (m_url.Contains("specialeffect") == true)
					{
						LoadPath = TeldeRia.Common.Data.GameGlobal.AllFilePath["specialeffect-" + ResName];
					}
					else if (m_url.Contains("monsterparts") == true)
					{
						LoadPath = TeldeRia.Common.Data.GameGlobal.AllFilePath["monster-" + ResName];
					}
					else if (m_url.Contains("npcparts") == true)
					{
						LoadPath = TeldeRia.Common.Data.GameGlobal.AllFilePath["npc-" + ResName];
					}
					else if (m_url.Contains("roleparts") == true)
					{
						LoadPath = TeldeRia.Common.Data.GameGlobal.AllFilePath["role-" + ResName];
					}

					m_resourceReq = Resources.LoadAsync(LoadPath);
					// Update polls m_resourceReq in this state and calls DoFunc once it is done.
					m_AsynState = AsynState.ObjectLoading;
				}
			}

            else if (m_AsynState == AsynState.WaitLoading)
            {
                m_loadObj = NKAssetBundleLoadMgr.Instance.GetExistAssetObject(m_path);

                // For "gameres" paths the bundle of the other request is enough to finish; other
                // paths need an already loaded object.
                if (m_path.Contains("gameres") == true) //加载场景中的gameres特殊处理
                {
                    NKAssetBundleLoadRequest bundle = NKAssetBundleLoadMgr.Instance.GetNKAssetBundleLoadRequest(m_path);
                    if (bundle != null)
                    {
                        m_assetbundle = bundle.m_assetbundle;
                    }
                    if (m_assetbundle != null)
                    {
                        DoFunc();
                    }
                }
                else
                {
                    if (m_loadObj != null)
                    {
                        DoFunc();
                    }
                }
            }
            else if (m_assetbundle == null)
            {
                // Without bytes a missing file at m_url leaves the state as it was and returns, so
                // nothing here starts or finishes the load.
                if (bytes == null)
                {
                    if (System.IO.File.Exists(m_url) == false)
                    {
                        return;
                    }
                }
              
                // Update pumps the loader in any state, so this state only records that the bundle
                // is still loading.
                m_AsynState = AsynState.BundleLoading;
            }
            else
            {
                // The bundle is already there, so only the asset request remains.
                m_AsynState = AsynState.ObjectLoading;
            }
        }
		
        /// <summary>
        /// Must be called every frame after StartLoad; on the bundle path it also pumps the loader.
        /// </summary>
        public void Update()
        {

			if (IsEditorModel())
			{
				if(m_AsynState == AsynState.ObjectLoading)
				{
					if(m_resourceReq.isDone == true)
					{
						m_loadObj = m_resourceReq.asset;
						DoFunc();
					}
				}
				else if (m_AsynState == AsynState.WaitLoading)
				{
					m_loadObj = NKAssetBundleLoadMgr.Instance.GetExistAssetObject(m_path);
					if (m_path.Contains("gameres") == true)
					{
						NKAssetBundleLoadRequest bundle = NKAssetBundleLoadMgr.Instance.GetNKAssetBundleLoadRequest(m_path);
						if (bundle != null)
						{
							m_assetbundle = bundle.m_assetbundle;
						}
						if (m_assetbundle != null)
						{
							DoFunc();
						}
					}
					else
					{
						if (m_loadObj != null)
						{
							DoFunc();
						}
					}
				}

			}
            else
            {
                loader.Update();

                // Finishing needs both a bundle and loader.done; until then each call only pumps
                // the loader.
                if (m_assetbundle != null && loader.done)
                {
                    if (streamLevel)
                    {
                        m_AsynState = AsynState.Done;
                        DoFunc();
                    }
                    else
                    {
                        if (m_assetbundle == null)
                        {
                            m_AsynState = AsynState.Done;
                            DoFunc();
                        }
                        else if (m_req != null)
                        {
                            if (m_req.isDone)
                            {
                                if (m_req.isDone)
                                {
                                    m_AsynState = AsynState.Done;
                                    DoFunc();
                                }
                                else
                                {
                                    m_AsynState = AsynState.ObjectLoading;
                                }
                            }

                        }

                    }
                }
            }

        }

		/// <summary>
		/// Completion point called by StartLoad and Update; it either starts a redownload or sets
		/// Done, fills m_loadObj by path and invokes the callbacks.
		/// </summary>
		public void DoFunc()
		{
		        try
		        {
		            // Applies to every path: with the downloader active, no object, no bundle and
		            // no pending retry, the result counts as a failed file.
		            if (DyResDownloader.active && m_loadObj == null && m_assetbundle == null && !errorRetry)//下载过的资源才重试
		            {
		                if (retryed > 3)
		                {
		                    // Gives up with the state set to Done; the callbacks are not invoked
		                    // and stay registered.
		                    m_AsynState = AsynState.Done;
		                    Debug.LogError("尝试3次不成功，abort: " + dyPath);
		                    return;
		                }
		                errorRetry = true;
		                retryed++;
		                Debug.LogError("文件错误，重试 " + dyPath);
		                // Marks the file as not existing so Load fetches it again; the completion
		                // lambda clears errorRetry and restarts with StartLoad.
		                DyResDownloader.instance.AddDyFile(dyPath, Download.notExist, null, false);
		                DyResDownloader.instance.Load(dyPath, () =>
		                    {
		                        errorRetry = false;
		                        Debug.LogError("重下载完成 " + dyPath);
		                        StartLoad();
		                    }
		                );
		                // Returns before the callbacks, which stay registered for the restarted
		                // load.
		                return;
		            }

		            if (IsEditorModel() == true)
		            {
		                if (m_AsynState != AsynState.WaitLoading)
		                {
		                    // The asset comes from the Resources request that StartLoad created in
		                    // editor mode.
		                    m_loadObj = m_resourceReq.asset;
		                    m_AsynState = AsynState.Done;
		                   
		                    {
		                        if (_loadDoneHandle != null)
		                            try
		                            {
		                                _loadDoneHandle(this); _loadDoneHandle = null;
		                            }
		                            catch (Exception e)
		                            {
		                                Debug.LogError("dbg-------->Exception");
		                                // This rethrow, like the others below, is caught by the
		                                // outer handler at the end of DoFunc and logged there.
		                                throw;
		                            }
		                            finally
		                            {
		                                _loadDoneHandle = null;
		                            }

		                    }
		                }
		                else
		                {
		                    // m_loadObj keeps the object taken from the manager; an exception from
		                    // a callback is logged here and not rethrown.
		                    m_AsynState = AsynState.Done;
		                    if (_loadDoneHandle != null)
		                        try
		                        {
		                            _loadDoneHandle(this);
		                            _loadDoneHandle = null;
		                        }
		                        catch (Exception e)
		                        {
		                            Debug.LogError("dbg-------->Exception");
		                        }
		                        finally
		                        {
		                            _loadDoneHandle = null;
		                        }
		                }
		            }
		            else if (streamLevel)
		            {
		                // Stream-level requests finish with m_loadObj left as it is; the callback
		                // reads the bundle.
		                m_AsynState = AsynState.Done;
		                if (_loadDoneHandle != null)
		                    try
		                    {
		                        _loadDoneHandle(this);
		                        _loadDoneHandle = null;
		                    }
		                    catch (Exception e)
		                    {
		                        Debug.LogError("dbg-------->Exception");
		                        throw;
		                    }
		                    finally
		                    {
		                        _loadDoneHandle = null;
		                    }
		            }
		            else if (m_AsynState != AsynState.WaitLoading)
		            {
		                // Takes the asset from the loader's request for m_assetName, which Update
		                // reaches only after it isDone.
		                m_loadObj = m_req.asset;

		                m_AsynState = AsynState.Done;

		                {
		                    if (_loadDoneHandle != null)
		                    {
		                        //特效资源加载时间统计
		                        ResourcePointClass.HitPointEnd(m_path);
		                        try
		                        {
		                            _loadDoneHandle(this);
		                            _loadDoneHandle = null;
		                        }
		                        catch (Exception e)
		                        {
		                            Debug.LogError("dbg-------->Exception");
		                            throw;
		                        }
		                        finally
		                        {
		                            _loadDoneHandle = null;
		                        }
		                    }
		                    
		                }

		            }
		            else
		            {
		                // WaitLoading keeps the object or bundle taken from the manager and only
		                // sets Done and calls back.
		                m_AsynState = AsynState.Done;
		                if (_loadDoneHandle != null)
		                {
		                    //特效资源加载时间统计
		                    ResourcePointClass.HitPointEnd(m_path);
		                    try
		                    {
		                        _loadDoneHandle(this);
		                        _loadDoneHandle = null;
		                    }
		                    catch (Exception ee)
		                    {
		                        Debug.LogError("dbg-------->" + ee.Message);
		                        throw;
		                    }
		                    finally
		                    {
		                        _loadDoneHandle = null;
		                    }
		                }
		                    
		            }

		        }
		        catch (Exception e)
		        {
		            // Exceptions from the callbacks, including the rethrows above, end here and
		            // are logged.
		            NKDebugTool.LogError("DoFunc:" + e);
		        }
		}
		
        public void Destroy()
        {

        }
    }

}
