/*
 * Caches loaded NPC prefab assets by load path and tracks the NPC objects made from them, keyed by
 * NPC ID, in two pools: active (playing) and deactivated (hidden, kept for reuse). LoadNpc first
 * reuses a hidden object, then instantiates from the cached asset, and otherwise registers an
 * asset bundle load whose callback caches the asset and instantiates it. RecycleWillHideNpc moves
 * an active NPC into the hidden pool and, when memory is low, calls TryUnloadNpcAB. TryUnloadNpcAB
 * releases a path only when no playing NPC, and no non-null object in the drama, dialogue or
 * player-transform lists, refers to it under the raw path or either of its two converted forms.
 * CleanAll destroys every tracked NPC and empties the cache and both pools, sharing that state
 * through the single instance.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using TeldeRia.Client.GameObjects;
using TeldeRia.Client.Kernel;

using TeldeRia.Common;
using TeldeRia.Common.Resource;
using TeldeRia.Common.Data;
using TeldeRia.Util;

/// <summary>
/// NPC资源加载管理
/// </summary>
/// 
namespace TeldeRia.Client.ResManager
{
	/// <summary>
	/// Single instance reached through Instance; it holds all NPC pools and caches, so every caller
	/// shares the same state.
	/// </summary>
	public class NPCResManager
	{
		private static NPCResManager _Instance = null;
		/// <summary>
		/// Incremented on every instantiation in Create and only read by the log line in CleanAll;
		/// nothing here resets it.
		/// </summary>
		private int taltolNum;
        /// <summary>
        /// These three tables map a load path (raw or one of its converted forms) to object lists.
        /// This class only reads them, apart from UnloadDialogueNPCAB removing entries, and any
        /// non-null object in a list keeps that path's bundle from being released.
        /// </summary>
        public Dictionary<string, List<GameObject>> DramaNPCObjDic = new Dictionary<string, List<GameObject>>();
        public Dictionary<string, List<GameObject>> DialogueNPCObjDic = new Dictionary<string, List<GameObject>>();
        public Dictionary<string, List<GameObject>> PlayerTransObjDic = new Dictionary<string, List<GameObject>>();

		/// <summary>
		/// Loaded asset per load path ("NPC/" + model name); LoadNpc instantiates from here without
		/// going back to the loader.
		/// </summary>
		public Dictionary<string, UnityEngine.Object> _NpcObjDic = new Dictionary<string, UnityEngine.Object>();
		/// <summary>
		/// Active NPC objects by NPC ID; Create and UseObj add here, NoUseObj2 moves entries out to
		/// _HideNpcs.
		/// </summary>
		public Dictionary<int, GameObject> _PlayingNpcs = new Dictionary<int, GameObject>();
		/// <summary>
		/// Deactivated NPC objects by NPC ID, waiting to be reactivated by UseObj or destroyed by
		/// TryUnloadNpcAB.
		/// </summary>
		public Dictionary<int, GameObject> _HideNpcs = new Dictionary<int, GameObject>();
		private NPCResManager() {
		}
		
		/// <summary>
		/// Created on first access and kept for the rest of the run.
		/// </summary>
		public static NPCResManager Instance
		{
			get
			{
				if (_Instance == null)
				{
					_Instance = new NPCResManager();
				}
				return _Instance;
			}
		}
		
		/// <summary>
		/// Returns null when GameSystem has no info for the ID; for a model name "Guard01" the
		/// result is "NPC/Guard01".
		/// </summary>
		private string GetNpcLoadPath(int npcID)
		{
			string path = null;
			NpcInfo npc_info = GameSystem.Instance.GetNPCInfo(npcID);
			if (npc_info != null)
			{
				path = string.Format("NPC/{0}", npc_info.Model);
			}
			return path;
		}

		/// <summary>
		/// Picks one of three sources in order: a hidden object for this ID, then the cached asset
		/// for its path, then an asynchronous bundle load. In the first two cases complete runs
		/// before this method returns.
		/// </summary>
		public void LoadNpc(int npcID, Action<GameObject> complete) {
			if (_HideNpcs.ContainsKey(npcID))
			{
				UseObj(npcID, complete);
			}
			else
			{
				string path = GetNpcLoadPath(npcID);
				// The cache is only used when the path exists and its stored asset is non-null; a
				// null path or a missing entry falls through to the loader.
				if (path != null && _NpcObjDic.ContainsKey(path) && _NpcObjDic[path] != null)
				{
					Create(path, _NpcObjDic[path], npcID, complete);
				}
				else
				{
					// npcID and complete travel with the request as user data and come back in
					// NpcLoadComplete as m_sysUser and m_sysUser1.
					NKAssetBundleLoadMgr.Instance.OnRegistCallBack(path, 
				                                       NpcLoadComplete, 
				                                       npcID,
				                                       complete,
				                                       null,
				                                       false,
				                                       true,false);
				}
			}
		}

		/// <summary>
		/// 移除一个NPC预设类型的，主要是用于测试模型，或者当切场景的时候用到
		/// </summary>
		public void RemoveOneNPC(int ID)
		{
			// Only drops the ID from the two pools; the GameObject itself is neither destroyed nor
			// deactivated, so nothing here tracks it afterwards.
			if (_HideNpcs.ContainsKey(ID))
				_HideNpcs.Remove(ID);
			if (_PlayingNpcs.ContainsKey(ID))
				_PlayingNpcs.Remove(ID);
		}

		/// <summary>
		/// Instantiates the asset, activates it, records it as playing under id (replacing any
		/// earlier entry for that id), stamps it with its load path, then hands it to complete.
		/// </summary>
		private void Create(string path, UnityEngine.Object obj, int id, Action<GameObject> complete) {

			taltolNum++;
			// The asset must be a GameObject prefab; the cast yields null otherwise.
			GameObject go = UnityEngine.Object.Instantiate(obj) as GameObject;
			go.SetActive(true);
			_PlayingNpcs[id] = go;
			// The path stored on NPCPathScript is what TryUnloadNpcAB and RecycleWillHideNpc use
			// to match an instance back to its bundle, so every created NPC must carry one.
			if (go.GetComponent<NPCPathScript>() == null) {
				go.AddComponent<NPCPathScript>().SetPath(path);
			}
			else {
				go.GetComponent<NPCPathScript>().SetPath(path);
			}
			complete(go);
		}

		/// <summary>
		/// Unpacks the ID and callback stored by LoadNpc, caches the loaded asset under its path so
		/// later loads of the same model skip the loader, and then instantiates.
		/// </summary>
		private void NpcLoadComplete(NKAssetBundleLoadRequest req)
		{
			int npcID = (int)req.m_sysUser;
			Action<GameObject> callback = req.m_sysUser1 as Action<GameObject> ;
			_NpcObjDic[req.m_path] = req.m_loadObj;
			Create(req.m_path, req.m_loadObj, npcID, callback);
		}

		/// <summary>
		/// Caller guarantees npcID is in _HideNpcs, because the indexer throws on a missing key.
		/// </summary>
		private void UseObj(int npcID, Action<GameObject> complete)
		{
			GameObject go = _HideNpcs[npcID];
			// A destroyed Unity object compares equal to null; in that case the entry stays in
			// _HideNpcs and complete is never called.
			if (null == go)
			{
				NKDebugTool.LogError("++++_HideNpcs里的NPC遭到删除，请检查何处删除++1+++");
				return;
			}
			go.SetActive(true);
			// Removing from the hidden pool before adding to the playing pool keeps the ID in
			// exactly one of the two.
			_HideNpcs.Remove(npcID);
			_PlayingNpcs[npcID] = go;
			complete(go);
		}

		/// <summary>
		/// Mirror of UseObj: deactivates a playing NPC and moves it into the hidden pool. The key
		/// must exist in _PlayingNpcs.
		/// </summary>
		private void NoUseObj2(int npcID)
		{
			GameObject go = _PlayingNpcs[npcID];
			if (null == go)
			{
				NKDebugTool.LogError("++++_PlayingNpcs里的NPC遭到删除，请检查何处删除++2+++");
				return;
			}
			go.SetActive(false);
			_PlayingNpcs.Remove(npcID);
			_HideNpcs[npcID] = go;
		}

		public void CleanAll()
		{
			// Logs the lifetime instantiation count next to the number currently tracked in both
			// pools.
			NKDebugTool.Log(taltolNum + "++++NPC个数+++" + (_PlayingNpcs.Count + _HideNpcs.Count));
			foreach (var item in _PlayingNpcs)
			{
				// Passes the NPC ID (the key), not the GameObject, to
				// GameSystem.DestroyGameObject.
				GameSystem.DestroyGameObject(item.Key);
			}
			foreach (var item in _HideNpcs)
			{
				GameSystem.DestroyGameObject(item.Key);
			}
            // For each cached path, looks for any non-null object filed under the raw path or its
            // two converted forms. The player-transform lists are always checked, while the
            // dialogue and drama checks are skipped once a reference is found.
            foreach (var item in _NpcObjDic)
            {
                bool isHadConship = false;
                string encrypt_path = item.Key;
                // Two converted forms of the key are built because the other tables may file the
                // same asset under either form.
                GamePathUtility.ConfuseBackString(ref encrypt_path);

                string encrypt_lower_path = item.Key;
                GamePathUtility.ConfuseString(ref encrypt_lower_path);


                if (PlayerTransObjDic.ContainsKey(item.Key) && PlayerTransObjDic[item.Key].Count > 0)
                {
                    for (int i = 0; i < PlayerTransObjDic[item.Key].Count; i++)
                    {
                        if (null != PlayerTransObjDic[item.Key][i])
                        {
                            isHadConship = true;
                        }
                    }
                }
                if (PlayerTransObjDic.ContainsKey(encrypt_path) && PlayerTransObjDic[encrypt_path].Count > 0)
                {
                    for (int i = 0; i < PlayerTransObjDic[encrypt_path].Count; i++)
                    {
                        if (null != PlayerTransObjDic[encrypt_path][i])
                        {
                            isHadConship = true;
                        }
                    }
                }
                if (PlayerTransObjDic.ContainsKey(encrypt_lower_path) && PlayerTransObjDic[encrypt_lower_path].Count > 0)
                {
                    for (int i = 0; i < PlayerTransObjDic[encrypt_lower_path].Count; i++)
                    {
                        if (null != PlayerTransObjDic[encrypt_lower_path][i])
                        {
                            isHadConship = true;
                        }
                    }
                }
                
                if (DialogueNPCObjDic.ContainsKey(item.Key) && !isHadConship && DialogueNPCObjDic[item.Key].Count > 0)
                {
                    for (int i = 0; i < DialogueNPCObjDic[item.Key].Count; i++)
                    {
                        if (null != DialogueNPCObjDic[item.Key][i])
                        {
                            isHadConship = true;
                        }
                    }
                }
                if (DialogueNPCObjDic.ContainsKey(encrypt_path) && !isHadConship && DialogueNPCObjDic[encrypt_path].Count > 0)
                {
                    for (int i = 0; i < DialogueNPCObjDic[encrypt_path].Count; i++)
                    {
                        if (null != DialogueNPCObjDic[encrypt_path][i])
                        {
                            isHadConship = true;
                        }
                    }
                }
                if (DialogueNPCObjDic.ContainsKey(encrypt_lower_path) && !isHadConship && DialogueNPCObjDic[encrypt_lower_path].Count > 0)
                {
                    for (int i = 0; i < DialogueNPCObjDic[encrypt_lower_path].Count; i++)
                    {
                        if (null != DialogueNPCObjDic[encrypt_lower_path][i])
                        {
                            isHadConship = true;
                        }
                    }
                }

                if (DramaNPCObjDic.ContainsKey(item.Key) && !isHadConship && DramaNPCObjDic[item.Key].Count > 0)
                {
                    for (int i = 0; i < DramaNPCObjDic[item.Key].Count; i++)
                    {
                        if (null != DramaNPCObjDic[item.Key][i])
                        {
                            isHadConship = true;
                        }
                    }
                }

                if (DramaNPCObjDic.ContainsKey(encrypt_path) && !isHadConship && DramaNPCObjDic[encrypt_path].Count > 0)
                {
                    for (int i = 0; i < DramaNPCObjDic[encrypt_path].Count; i++)
                    {
                        if (null != DramaNPCObjDic[encrypt_path][i])
                        {
                            isHadConship = true;
                        }
                    }
                }
                if (DramaNPCObjDic.ContainsKey(encrypt_lower_path) && !isHadConship && DramaNPCObjDic[encrypt_lower_path].Count > 0)
                {
                    for (int i = 0; i < DramaNPCObjDic[encrypt_lower_path].Count; i++)
                    {
                        if (null != DramaNPCObjDic[encrypt_lower_path][i])
                        {
                            isHadConship = true;
                        }
                    }
                }
                // The loader is asked to drop the request only for paths with no remaining
                // reference; referenced paths keep their bundle.
                if (!isHadConship)
                {
                    NKAssetBundleLoadMgr.Instance.RemoveLoadRequestByDic(item.Key);
                }
            }
            // All three tables are cleared whether or not their bundles were released.
            _NpcObjDic.Clear();
			_PlayingNpcs.Clear();
			_HideNpcs.Clear();
		}


		/// <summary>
		/// 切换场景，回收之前的NPC(有些预设地图中也包括NPC)
		/// </summary>
		public bool RecycleWillHideNpc(int npcID)
		{
			// After NoUseObj2 the ID normally sits in _HideNpcs, so the check below is true
			// whenever the ID was in either pool, and the method returns true exactly when the ID
			// was tracked.
			if (_PlayingNpcs.ContainsKey(npcID))
			{
				NoUseObj2(npcID);
			}
			if (_PlayingNpcs.ContainsKey(npcID) || _HideNpcs.ContainsKey(npcID))
			{
				// Bundles are only considered for release in low-memory mode; otherwise the hidden
				// object simply waits for reuse.
				if (GameGlobal.ISLowMemory)
				{
					NPCPathScript _NPCPathScript = null;
					if (_HideNpcs.ContainsKey(npcID))
					{
						_NPCPathScript = _HideNpcs[npcID].GetComponent<NPCPathScript>();
						if (null != _NPCPathScript)
						{
							TryUnloadNpcAB(_NPCPathScript.path);
						}
					}
					else
					{
						_NPCPathScript = _PlayingNpcs[npcID].GetComponent<NPCPathScript>();
						if (null != _NPCPathScript)
						{
							TryUnloadNpcAB(_NPCPathScript.path);
						}
					}
				}
				return true;
			}
			return false;
		}

		/// <summary>
		/// 根据内存使用情况释放NPC资源
		/// </summary>
		public void TryUnloadNpcAB(string path)
		{
            // Returns early, leaving everything loaded, if any playing NPC or any non-null entry
            // in the three object tables refers to the path in any of its three forms. Otherwise
            // it destroys matching hidden NPCs, drops the cached asset and tells the loader to
            // remove the request.
            string encrypt_path = path;
            GamePathUtility.ConfuseBackString(ref encrypt_path);

            string encrypt_lower_path = path;
            GamePathUtility.ConfuseString(ref encrypt_lower_path);



            // Playing NPCs are compared against all three forms. For example, one playing NPC
            // whose stored path equals the converted form keeps the bundle loaded.
            foreach (var item in _PlayingNpcs)
			{
				if (null != item.Value)
				{
					if (item.Value.GetComponent<NPCPathScript>() != null)
					{
						if (item.Value.GetComponent<NPCPathScript>().path == path||
                            item.Value.GetComponent<NPCPathScript>().path == encrypt_lower_path ||
                            item.Value.GetComponent<NPCPathScript>().path == encrypt_path)
						{
							return;
						}
					}
				}
			}

            if(DialogueNPCObjDic.ContainsKey(path) && DialogueNPCObjDic[path].Count > 0)
            {
                for(int i =0;i< DialogueNPCObjDic[path].Count; i++)
                {
                    if(null != DialogueNPCObjDic[path][i])
                    {
                        return;
                    }
                }
            }
            if(DialogueNPCObjDic.ContainsKey(encrypt_lower_path) && DialogueNPCObjDic[encrypt_lower_path].Count > 0)
            {
                for(int i = 0;i< DialogueNPCObjDic[encrypt_lower_path].Count; i++)
                {
                    if(null != DialogueNPCObjDic[encrypt_lower_path][i])
                    {
                        return;
                    }
                }
            }
            if (DialogueNPCObjDic.ContainsKey(encrypt_path) && DialogueNPCObjDic[encrypt_path].Count > 0)
            {
                for (int i = 0; i < DialogueNPCObjDic[encrypt_path].Count; i++)
                {
                    if (null != DialogueNPCObjDic[encrypt_path][i])
                    {
                        return;
                    }
                }
            }
            if (PlayerTransObjDic.ContainsKey(path) && PlayerTransObjDic[path].Count > 0)
            {
                for (int i = 0; i < PlayerTransObjDic[path].Count; i++)
                {
                    if (null != PlayerTransObjDic[path][i])
                    {
                        return;
                    }
                }
            }
            if (PlayerTransObjDic.ContainsKey(encrypt_lower_path) && PlayerTransObjDic[encrypt_lower_path].Count > 0)
            {
                for (int i = 0; i < PlayerTransObjDic[encrypt_lower_path].Count; i++)
                {
                    if (null != PlayerTransObjDic[encrypt_lower_path][i])
                    {
                        return;
                    }
                }
            }
            if (PlayerTransObjDic.ContainsKey(encrypt_path) && PlayerTransObjDic[encrypt_path].Count > 0)
            {
                for (int i = 0; i < PlayerTransObjDic[encrypt_path].Count; i++)
                {
                    if (null != PlayerTransObjDic[encrypt_path][i])
                    {
                        return;
                    }
                }
            }

            if (DramaNPCObjDic.ContainsKey(path) && DramaNPCObjDic[path].Count > 0)
            {
                for (int i = 0; i < DramaNPCObjDic[path].Count; i++)
                {
                    if (null != DramaNPCObjDic[path][i])
                    {
                        return;
                    }
                }
            }
            if (DramaNPCObjDic.ContainsKey(encrypt_lower_path) && DramaNPCObjDic[encrypt_lower_path].Count > 0)
            {
                for (int i = 0; i < DramaNPCObjDic[encrypt_lower_path].Count; i++)
                {
                    if (null != DramaNPCObjDic[encrypt_lower_path][i])
                    {
                        return;
                    }
                }
            }
            if (DramaNPCObjDic.ContainsKey(encrypt_path) && DramaNPCObjDic[encrypt_path].Count > 0)
            {
                for (int i = 0; i < DramaNPCObjDic[encrypt_path].Count; i++)
                {
                    if (null != DramaNPCObjDic[encrypt_path][i])
                    {
                        return;
                    }
                }
            }


            // Only the raw path is compared here. Keys are gathered first because removing from a
            // Dictionary while enumerating it throws.
            List<int> _HideKey = new List<int>();
			foreach (var item in _HideNpcs)
			{
				if (item.Value!=null)
				{
					if (item.Value.GetComponent<NPCPathScript>() != null)
					{
						if (item.Value.GetComponent<NPCPathScript>().path == path)
						{
							_HideKey.Add(item.Key);
						}
					}
				}
			}

			for (int i = 0; i < _HideKey.Count; i++)
			{
				// Null (already destroyed) entries are skipped for Destroy but still removed from
				// the pool.
				if (null != _HideNpcs[_HideKey[i]])
				{
					UnityEngine.Object.Destroy(_HideNpcs[_HideKey[i]]);
				}
				_HideNpcs.Remove(_HideKey[i]);
			}

			// The cache entry is only removed when its stored asset is non-null.
			if (_NpcObjDic.ContainsKey(path) && _NpcObjDic[path] != null)
			{
				_NpcObjDic.Remove(path);
			}
			NKAssetBundleLoadMgr.Instance.RemoveLoadRequestByDic(path);
		}

		public static void DestroyInstance()
		{
		}

		/// <summary>
		/// Copies the keys first, then shows or hides every playing NPC according to the HideNPC
		/// system setting; hidden-pool objects are not touched.
		/// </summary>
		public void SetNpcState()
		{
			List<int> _Keys = new List<int>((_PlayingNpcs.Keys));
			for (int i = 0; i < _Keys.Count; i++)
			{
				GameObject go = _PlayingNpcs[_Keys[i]];
                go.SetActive(!(GameGlobal.Data.SysSetting.HideNPC));
            }
		}
		/// <summary>
		/// Applies the same HideNPC setting to a single object.
		/// </summary>
		public void SetOneNpcState(GameObject go)
		{
			go.SetActive(!GameGlobal.Data.SysSetting.HideNPC);
		}

		/// <summary>
		/// Forwards each playing NPC and its ID to NpcShaderBuilder.
		/// </summary>
		public void UpdateNpcShader()
		{
			if (_PlayingNpcs == null)
				return;
			foreach (var item in _PlayingNpcs)
			{
				NpcShaderBuilder(item.Value,item.Key);
			}
		}

		public void NpcShaderBuilder(GameObject go,int id)
		{
		}

        /// <summary>
        /// 卸载对话NPC的AB包
        /// </summary>
        public void UnloadDialogueNPCAB(GameObject obj)
        {
            // Nothing to do when no dialogue lists exist.
            if(DialogueNPCObjDic == null || DialogueNPCObjDic.Count <= 0)
            {
                return;
            }
            List<string> keyList = new List<string>();
            // Removes obj once from each list that holds it and records that list's key, so one
            // object can free several keys.
            foreach (var item in DialogueNPCObjDic)
            {
                for(int i = item.Value.Count - 1;i >= 0; i--)
                {
                    if(item.Value[i] == obj)
                    {
                        item.Value.Remove(obj);
                        keyList.Add(item.Key);
                        break;
                    }
                }
            }

            if(keyList == null || keyList.Count < 0)
            {
                return;
            }


            // Each recorded key is passed to TryUnloadNpcAB as the path, which releases it only if
            // nothing else still refers to it.
            for (int i = 0; i < keyList.Count; i++)
            {
                TryUnloadNpcAB(keyList[i]);
            }
        }

    }
}
