/*
 * Owns one drama unit: an empty root object named after the unit, the model placed under it, and
 * mount objects and effects attached to the model's child transforms. CreateObj uses no model,
 * reuses the local player's leader actor, or loads a model asynchronously; each path ends in
 * LoadComplete, which places the root and attaches the mounts and effects stored so far. Mounts
 * and effects load separately and attach at once only if the model is already there, so either
 * side may finish first. Update counts down delayed effects, and Destroy releases the model,
 * mounts, root and cached load requests.
 */
using TeldeRia.Common;
using TeldeRia.Client.Scene;
using TeldeRia.Common.Data;
using UnityEngine;
using System;
using System.Collections.Generic;
using TeldeRia.Common.Resource;
using TeldeRia.Client.ResManager;

public class DramaObj
{
	/// <summary>
	/// Placement of one mounted object, kept so it can be attached when the model arrives after the
	/// mount; entries are keyed by parentPath in mountObjDic.
	/// </summary>
	private class DramaMountData
	{
		public Vector3 m_position;
		public Vector3 m_rotation;
		public Vector3 m_scale;
		public string  m_parentPath;
		public GameObject m_mountObj;
	}

	/// <summary>
	/// Like DramaMountData but for effects: it is built before loading, travels through the load
	/// request as m_sysUser, and Update counts down its m_delayShow.
	/// </summary>
	private class DramaEffectData
	{
		public Vector3 m_position;
		public Vector3 m_rotation;
		public Vector3 m_scale;
		public string  m_parentPath;
		public string  m_res;
		public float m_delayShow;
		public GameObject m_mountObj;
	}

	public GameObject objRoot;

	//Obj = 单位
	public GameObject obj;
	Dictionary<string, DramaMountData> mountObjDic = new Dictionary<string, DramaMountData> ();
	Dictionary<string, DramaEffectData> effectDic = new Dictionary<string, DramaEffectData>();
	/// <summary>
	/// patch holds the remapped model resource path and Mountpatch the path of the last mount that
	/// finished loading; Destroy uses both to release resources.
	/// </summary>
	string patch = string.Empty;
	string Mountpatch = string.Empty;

	public DramaObj(string unit)
	{
		objRoot = new GameObject(unit);
	}

	public void Update()
	{
		if(effectDic.Count > 0)
		{
			foreach(var k in effectDic.Values)
			{
				// Only effects created with a positive delay are counted down; a 0.5 delay, for
				// example, runs out after roughly 30 frames at 60 frames per second, and the
				// hidden effect is then activated.
				if(k.m_delayShow > 0f)
				{
					k.m_delayShow -= Time.deltaTime;
					if(k.m_delayShow <= 0f)
					{
						if(k.m_mountObj.activeSelf == false)
						{
							k.m_mountObj.SetActive(true);
						}
					}
				}
			}
		}
	}
	//创建单位
	public void CreateObj(string id,string resName , Vector3 pos, float scale, float rot = 0.0f)
	{
		// An id containing "HideTestModel" uses no model: the root is placed but obj stays null,
		// so no effects are attached.
		if (id.Contains("HideTestModel"))
		{
			LoadComplete(objRoot, id, pos,scale,rot,null);
			return;
		}
		//玩家
		if (id.Contains("player"))
		{
				GameObject go = NKRolesSpore.Instance.GetLeaderActor ();

				if (go == null) {
					return;
				}
				// An id longer than "player" (six characters) shows the weapon, for example
				// "player1"; the bare id hides it.
				if (id.Length > 6) {
					GlobalMethod.ShowWuqi(go);
				}else{
					GlobalMethod.HideWuqi(go);
				}
				go.gameObject.SetActive(true);
				go.transform.TryRemoveComponent<TeldeRia.Common.Resource.RoleModelPos>();
				// The leader actor is moved under the root with its local transform reset, so the
				// position passed in applies through the root.
				setParentDefault (go.transform , objRoot.transform);
				LoadComplete (objRoot, id, pos,scale,rot ,go);
			// The animator is set only when the local player exists, using that player's
			// occupation and sex.
			if (WorldSystem.Instance.PlayerSelf != null)
			NDKRoleSpore.Instance.SetAnimator(go
				, WorldSystem.Instance.PlayerSelf.RoleData.Occupation
				, WorldSystem.Instance.PlayerSelf.RoleData.RoleSex
				, NDKRoleSpore.AniControllerName.NewBee);
		} else {

			// The path is first remapped to its short folder form, which is the form the "NPC/"
			// checks in createObjDone and Destroy look for.
			confuseString(ref resName);						
			this.patch = resName;	

			// The values after the callback come back as m_sysUser to m_sysUser4 in createObjDone,
			// so their order must match the casts there.
			NKAssetBundleLoadMgr.Instance.OnRegistCallBack(resName, createObjDone, id,pos,scale,rot,objRoot, null, true, true, false);
		}
	}

	void createObjDone(NKAssetBundleLoadRequest req)
	{
		if(req.m_loadObj == null)
		{
			NKDebugTool.LogError("++++++++++++【剧情】创建失败: req.m_loadObj == null named == " + req.m_path);
			return;
		}
		string id = (string)req.m_sysUser;
		Vector3 pos = (Vector3) req.m_sysUser1;
		float scale = (float)req.m_sysUser2;
		float rot = (float)req.m_sysUser3;
		GameObject go = (GameObject) req.m_sysUser4;
		if (null == go)
		{
			return;
		}
		GameObject gameObj = GameObject.Instantiate(req.m_loadObj as GameObject);
		// A child named "yingzi", when present, is turned off on each loaded model.
		Transform yingZi = gameObj.transform.Find ("yingzi");
		if (yingZi) {
			yingZi.gameObject.SetActive(false);
		}

		if (null == gameObj)
		{
			return;
		}

		// NPC instances are recorded in NPCResManager's list for their load path, so Destroy can
		// remove them and ask for the bundle to be unloaded.
		if(this.patch.Contains("NPC/"))
		{
			if(NPCResManager.Instance.DramaNPCObjDic.ContainsKey(req.m_path))
			{
				NPCResManager.Instance.DramaNPCObjDic[req.m_path].Add(gameObj);
			}
			else
			{
				List<GameObject> npcObj = new List<GameObject>();
				NPCResManager.Instance.DramaNPCObjDic.Add(req.m_path, npcObj);
				NPCResManager.Instance.DramaNPCObjDic[req.m_path].Add(gameObj);
			}
		}

		setParentDefault (gameObj.transform,go.transform);

		LoadComplete (go, id, pos,scale,rot ,gameObj);
	}

	void LoadComplete(GameObject go, string id, Vector3 pos,float scale,float rot ,GameObject obj)
	{
		this.obj = obj;
		GameUtility.ReplaceLayerInChildren(go, LayerMask.NameToLayer("Default"), null);

		if (go)
		{
			go.name = id;
			// Scale, position and a rotation about Y only are applied to the root, not to the
			// model; rot 90, for example, turns the unit a quarter turn.
			go.transform.localScale = Vector3.one * scale;
			go.transform.localPosition = pos;
			go.transform.localRotation = Quaternion.Euler(0, rot, 0);
		}

		//把挂载点先创建出来
		if(mountObjDic != null)
		{
			// Mounts that finished loading before the model are attached here; later ones attach
			// in createMountObjDone.
			foreach(var k in mountObjDic.Values)
			{
				setMountObj(k.m_mountObj,k.m_position,k.m_rotation,k.m_scale,k.m_parentPath);
			}
		}

		if(obj != null)
		{
			foreach(var k in effectDic.Values)
			{
				setEffectObj(k.m_mountObj, k.m_position, k.m_rotation, k.m_scale, k.m_parentPath, k.m_delayShow);
			}
		}
	}

	//创建挂载物体
	public void CreateMountObj(string res, Vector3 position, Vector3 rotation, Vector3 scale, string parentUnit ,string parentPath)
	{
		//有重复创建挂载物体
		if(mountObjDic.ContainsKey(parentPath))
		{
			// A duplicate parentPath is only logged; the load still proceeds and its callback
			// replaces the stored entry.
			NKDebugTool.LogError("------------------【策划】重复创建挂载对象：CreateMountObj == unit");
		}
		//创建物体
		NKAssetBundleLoadMgr.Instance.OnRegistCallBack(res, createMountObjDone, null, position,scale,rotation,parentPath, true, true, false, false);

	}

	void createMountObjDone(NKAssetBundleLoadRequest req)
	{
		if (req.m_loadObj == null)
		{
			NKDebugTool.LogError("++++++++++++【剧情】创建失败: createMountObjDone.req.m_loadObj == null named == " + req.m_path);
			return;
		}
		Mountpatch = req.m_path;
		// These casts mirror the argument order in CreateMountObj: position, scale, rotation, then
		// parentPath.
		Vector3 position = (Vector3)req.m_sysUser1;
		Vector3 scale = (Vector3)req.m_sysUser2;
		Vector3 rotation = (Vector3)req.m_sysUser3;
		string parentPath = (string)req.m_sysUser4;

		var mountObj = UnityEngine.Object.Instantiate(req.m_loadObj as GameObject);

		var data = new DramaMountData(){ m_mountObj = mountObj, m_parentPath = parentPath, m_position = position, m_rotation = rotation, m_scale = scale };
		mountObjDic[parentPath] = data;

		if(obj != null)
		{
			setMountObj(data.m_mountObj,data.m_position,data.m_rotation,data.m_scale,data.m_parentPath);
		}
	}

	//设置挂载物体的状态
	void setMountObj(GameObject go, Vector3 position, Vector3 rotation, Vector3 scale, string parentPath)
	{
		// parentPath is a child path relative to the model, as Transform.Find takes it; when it is
		// not found, the object is left unparented and only an error is logged.
		var target = obj.transform.Find(parentPath);
		if(target == null)
		{
			NKDebugTool.LogError("------------------------------【剧情策划】挂载点路径错误 parentPath === " + parentPath);
			return;
		}
		go.transform.SetParent(target);
		go.transform.localScale = scale;
		go.transform.localPosition = position;
		go.transform.localRotation = Quaternion.Euler(rotation);
	}

	//创建特效
	public void CreateEffect(string res, Vector3 position, Vector3 rotation, Vector3 scale, string parentUnit ,string parentPath ,float delayShow)
	{
		// Effects are keyed by mount path plus resource, so two different effects can share one
		// mount point.
		string key = parentPath + "/" + res;
		//有重复创建挂载物体
		if(effectDic.ContainsKey(key))
		{
			NKDebugTool.LogError("------------------【策划】重复创建挂载对象：CreateMountObj == unit");
		}

		var data = new DramaEffectData(){ m_parentPath = parentPath, m_position = position, m_rotation = rotation, m_scale = scale, m_res = res, m_delayShow = delayShow};

		//创建物体
		NKAssetBundleLoadMgr.Instance.OnRegistCallBack(res, createEffectDone, data, null,null, true, true, false);
	}

	void createEffectDone(NKAssetBundleLoadRequest req)
	{
		if (req.m_loadObj == null)
		{
			NKDebugTool.LogError("++++++++++++【剧情】创建失败: createMountObjDone.req.m_loadObj == null named == " + req.m_path);
			return;
		}

		var mountObj = UnityEngine.Object.Instantiate(req.m_loadObj as GameObject);
		GlobalMethod.EffectShowOrHideByQualityOrLowMemory (mountObj);
		var data = req.m_sysUser as DramaEffectData;
		data.m_mountObj = mountObj;

		string key = data.m_parentPath + "/" + data.m_res;
		effectDic[key] = data;
		// Delayed effects start inactive and are switched on by Update once their delay runs out.
		if(data.m_delayShow > 0f)
		{
			data.m_mountObj.SetActive(false);
		}
		// Effects loaded before the model are attached later, when LoadComplete replays them.
		if(obj != null)
		{
			setEffectObj(data.m_mountObj, data.m_position, data.m_rotation, data.m_scale, data.m_parentPath ,data.m_delayShow);
		}
	}

	//设置特效的位置状态
	void setEffectObj(GameObject go, Vector3 position, Vector3 rotation, Vector3 scale, string parentPath ,float delayShow)
	{
		var target = obj.transform.Find(parentPath);
		if(target == null)
		{
			NKDebugTool.LogError("------------------------------【剧情策划】挂载点路径错误 parentPath === " + parentPath);
			return;
		}
		go.transform.SetParent(target);
		go.transform.localScale = scale;
		go.transform.localPosition = position;
		go.transform.localRotation = Quaternion.Euler(rotation);
	}

    void setParentDefault(Transform target, Transform parent)
    {
        if (target == null)
        {
            return;
        }
        // SetParent with worldPositionStays false, followed by a full local reset, puts the child
        // at the parent's origin with unit scale and no rotation.
        target.transform.SetParent(parent,false);
        target.transform.localScale = Vector3.one;
        target.transform.localPosition = Vector3.zero;
        target.transform.localRotation = Quaternion.identity;
    }

	void confuseString(ref string str){
		
		// Only the first matching prefix is remapped, e.g. "gamemodels/npcparts/a" becomes
		// "NPC/a"; Replace swaps every occurrence of that prefix, and paths that match no prefix
		// stay unchanged.
		if (str.StartsWith ("gamemodels/monsterparts/")) {
			str = str.Replace ("gamemodels/monsterparts/", "Monster/");
		} else if (str.StartsWith ("gamemodels/roleparts/")) {
			str = str.Replace ("gamemodels/roleparts/", "Equip/");
		} else if (str.StartsWith ("scenerelated/scenemodel/")) {
			str = str.Replace ("scenerelated/scenemodel/", "Map/");
		} else if (str.StartsWith ("scenerelated/sceneconfig/")) {
			str = str.Replace ("scenerelated/sceneconfig/", "MapConfig/");
		}else if (str.StartsWith ("gamemodels/npcparts/")) {
			str = str.Replace ("gamemodels/npcparts/", "NPC/");
		} else if (str.StartsWith ("gamemodels/goodsparts/")) {
			str = str.Replace ("gamemodels/goodsparts/", "Goods3d/");
		} else if (str.StartsWith ("gamemusic/")) {
			str = str.Replace ("gamemusic/", "Audio/");
		} else if (str.StartsWith ("gameimages/loadgame/")) {
			str = str.Replace ("gameimages/loadgame/", "LoadGame/");
		}
	}

    public void Destroy()
    {
		if (!string.IsNullOrEmpty (patch)) {
			if (patch.Contains ("NPC/")) {
				string diKey = string.Empty;
				if (NPCResManager.Instance.DramaNPCObjDic != null) {
					// This model is removed from every list that holds it, and the last such key
					// is the one passed to TryUnloadNpcAB.
					foreach (KeyValuePair<string, List<GameObject>> diData in NPCResManager.Instance.DramaNPCObjDic) {
						if (diData.Value.Contains (obj)) {
							diData.Value.Remove (obj);
							diKey = diData.Key;
						}
					}
				}
				if (!string.IsNullOrEmpty (diKey)) {
					NPCResManager.Instance.TryUnloadNpcAB (diKey);
				}
			}
		}

		// Mount objects are destroyed one by one and the dictionary is cleared, including mounts
		// that were never attached.
		if(mountObjDic != null)
		{
			foreach(var k in mountObjDic.Values)
			{
				GameObject.Destroy(k.m_mountObj);
			}
			mountObjDic.Clear();
		}

		if (obj != null) {
			// For an object tagged Leader, one reference is released on the bundle named by entry
			// 3 of the animator string list, when that list has more than three entries.
			if (obj.CompareTag ("Leader")) {
				var diAnimator = NDKRoleSpore.Instance.GetAnimatorString(GameGlobal.Data.roleData.Occupation, GameGlobal.Data.roleData.RoleSex);
				if (diAnimator != null && diAnimator.Count > 3) {
					AssetbundleLoader diAssetLoad = AssetbundleLoader.Get(diAnimator[3], false, false);
					diAssetLoad.RemoveRefCount(true);
				}
			}
			GameObject.Destroy (obj);
		}
		if(objRoot != null) GameObject.Destroy(objRoot);

		// In low-memory mode the cached load requests for the model path and the last mount path
		// are also dropped.
		if(GameGlobal.ISLowMemory)
		{
			if (!string.IsNullOrEmpty (patch)) {
				NKAssetBundleLoadMgr.Instance.RemoveLoadRequestByDic (patch);

			}

			if (!string.IsNullOrEmpty (Mountpatch)) {
				NKAssetBundleLoadMgr.Instance.RemoveLoadRequestByDic (Mountpatch);
			}
		}
    }

	//销毁挂载点
	public void MountDestroy(string unit ,string mountPath, string expland)
	{
		// Mounts are looked up by their mount path alone, and an unknown path does nothing.
		if(mountObjDic.ContainsKey(mountPath))
		{
			GameObject.Destroy(mountObjDic[mountPath].m_mountObj);
			mountObjDic.Remove(mountPath);
		}
	}

}
