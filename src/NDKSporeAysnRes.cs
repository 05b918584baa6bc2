/*
 * Waits for a role's asset bundle to load, then builds the role's display object in the scene.
 * Init stores the role's id, path, shared info, position and facing, and registers loadDoneFunc
 * with the bundle loader. When loading completes, loadDoneFunc passes the loaded object to
 * OnCreateRoleObj. OnCreateRoleObj first tries a pooled painted avatar for roles without a
 * transfiguration id, and otherwise instantiates the prefab, binds an Agent and sets up names,
 * layers and shadows. Both routes register the object with GameSystem and, for roles found in
 * OtherRoles, refresh the name colour and the team and world boss tags.
 */
using System.Collections.Generic;
using TeldeRia.Client.GameObjects;
using TeldeRia.Common.Data;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Client.Kernel;
using TeldeRia.Client.Scene;
using TeldeRia.Common.Effect;
using TeldeRia.Common.Resource;
using TeldeRia.Common;
using TeldeRia.Util;
using UnityEngine;

public class NDKSporeAysnRes
{
 
    public enum LoadState
    {
        loading,
        done
    }

  
    /// <summary>
    /// Set to done in loadDoneFunc after OnCreateRoleObj returns, including when it returned early
    /// without creating anything.
    /// </summary>
    private LoadState _eLoadState;

    /// <summary>
    /// Becomes true only at the end of the instantiate route; the pooled painted avatar route
    /// returns without setting it.
    /// </summary>
    public bool m_bFinished;
    public int m_id; //role ID
    public string m_path = string.Empty; //skillXX/avatarXXX...
    public SharedGameObjectInfo m_info;
    public Vector3 m_pos = new Vector3(0,0,0);
    public float m_faceDir;
    public string m_assetName;
    public GameObject m_resObj;

    public List<TeldeRia.Common.Data.GoodsData> Current = new List<TeldeRia.Common.Data.GoodsData>();
    public void Init(int id, string path, SharedGameObjectInfo info, Vector3 pos, float faceDir)
    {
        m_id = id;
        m_path = path;
        m_info = info;
        m_pos = pos;
        m_faceDir = faceDir;
        // The last path segment is passed to GetAssetName, so "skill01/avatar002" gives
        // "avatar002"; with no '/', LastIndexOf returns -1 and the whole path is used.
        m_assetName = GamePathUtility.GetAssetName(path.Substring(path.LastIndexOf('/') + 1));

        string filename = path + ".unity3d";
        NKAssetBundleLoadMgr.Instance.OnRegistCallBack(filename, loadDoneFunc, false);
    }
    void loadDoneFunc(NKAssetBundleLoadRequest req)
    {
        // The "as" cast yields null when the loaded object is not a GameObject, and
        // OnCreateRoleObj then returns at once.
        OnCreateRoleObj(m_id, m_path, m_info, m_pos, m_faceDir, req.m_loadObj as GameObject);
              
        _eLoadState=LoadState.done;
    }
    public void Update()
    {
    }

    /// <summary>
    /// 创建角色显示对象完成
    /// </summary>
    public void OnCreateRoleObj(int id, string path, SharedGameObjectInfo info, Vector3 pos, float faceDir,GameObject resobj)
    {
        RoleData roleData = null;//临时变量
        // With no loaded resource nothing is created and m_bFinished stays false.
        if (resobj == null)
        {
            return;
        }

        RoleInfo roleInfo=GameSystem.Instance.GetRoleInfo(id);
        if (roleInfo == null)
            return;
		
        RoleData role = roleInfo.RoleData;
	
	    //是否低内存（手机）
        if (GameGlobal.ISLowMemory &&  role.Occupation!=GameGlobal.Data.roleData.Occupation)
		{
			return;
		}

        int nWeaponId = GameGlobal.GetTransfigrationId(0, role);

        // A transfiguration id of zero or less tries the avatar pool first; a positive id goes
        // straight to instantiation.
        if (nWeaponId <= 0)
        {
           
				NKPaintedAvatarMgr.Instance.OnCheckCreatePool("Player_Other", path);
				// Pool fullness is read before taking an object, so a null result from
				// GetPaintedAvatar still knows whether to stop or fall through to instantiation.
				bool bPoolFull = NKPaintedAvatarMgr.Instance.OnCheckPoolFull(path);
				
				GameObject paintedAvatar = GetPaintedAvatar(id, path, info, pos, faceDir);
				
				if (paintedAvatar != null)
				{
					if (GameGlobal.Data.OtherRoles.TryGetValue(id, out roleData))
					{
						PKModeManager.Instance.AddNameColor(roleData);
						LogicEvnetSystem.Publish("viewUpdateTeamTag", "Team", null);
                        LogicEvnetSystem.Publish("updateWBKeyTag", "WorldBoss", roleData.RoleID, roleData.IsKeyGoods);
					}
					GameGlobal.AddStrongEffect2Role(role.RoleID, paintedAvatar, role.GoodsDataList, role.Occupation, true);
					LogicEvnetSystem.Publish(LogicEventType.EVE_GetModelComplete);
					
					NDKPetSpore.Instance.CreatePet(id);
	
					roleInfo.AddBuff();
					
					//主动回调一下
					if (null != paintedAvatar)
					{
						paintedAvatar.SendMessage("OnBornReset", SendMessageOptions.DontRequireReceiver);
					}

					//改变无敌盾
					bool isAddBuf = false;
					bool isSelf = false;
					if (roleInfo != null && roleInfo.RoleData != null)
						isSelf = (roleInfo.RoleData.RoleID == GameGlobal.Data.RoleID);
					if (roleInfo != null && roleInfo.RoleData != null && roleInfo.RoleData.BufferDataList != null)
					{
						foreach (BufferData buf in roleInfo.RoleData.BufferDataList)
						{
							// The shield effect is applied if any buffer in the list has this id;
							// otherwise DelPlayerUnreal runs, but only when the role has an
							// OrignalMeshDic.
							if (buf.BufferID == 8000073)
							{
								isAddBuf = true;
							}
						}
					}
					if (isAddBuf)
					{
						NKEffectInterface.Instance.SetPlayerUnreal(paintedAvatar, isSelf);
					}
					else
					{
						if (roleInfo.OrignalMeshDic != null)
							NKEffectInterface.Instance.DelPlayerUnreal(paintedAvatar, roleInfo.OrignalMeshDic, isSelf);
					}
					
					if (roleInfo != null && !roleInfo.IsDead())
					{
						LogicEvnetSystem.Publish("MapView", "AddMember", id);
					}
	
	                // A move that arrived before the model existed is applied now and then
	                // removed, so it runs once; x and z are scaled by 1000, so (1.5, 0, 2.0)
	                // becomes (1500, 2000) with height 0.
	                if (WorldSystem.Instance.OtherRoleWaitMovePos.ContainsKey(roleInfo.RoleData.RoleID))
	                {
	                    Vector3 newPos = WorldSystem.Instance.OtherRoleWaitMovePos[roleInfo.RoleData.RoleID];
	                    WorldSystem.Instance.SyncOtherRoleMove(roleInfo.RoleData.RoleID,new Vector2(newPos.x*1000,newPos.z*1000),newPos.y);
	                    WorldSystem.Instance.OtherRoleWaitMovePos.Remove(roleInfo.RoleData.RoleID);
	                }
	                return;
	            }

                if (bPoolFull == true)
                {
                    //如果第一次创建，返回时为false，还需要继续之后代码创建				
                    return;
                }

            
        }

        GameObject obj = Object.Instantiate(resobj);

        obj.layer = 18;
        obj.transform.position = pos;
        // faceDir is in radians and is converted to degrees for the yaw angle.
        obj.transform.rotation = Quaternion.Euler(0, GameSystem.RadianToDegree(faceDir), 0);

        GameSystem.Instance.RememberGameObject(id, obj, info);
        Agent agent = obj.AddComponent<Agent>();

        agent.BindRole(id);
        if (info.IsPlayer)
        {
            if (info.m_ActorId == WorldSystem.Instance.PlayerSelfId)
            {

                obj.name = "Leader";
                info._PlayerDefaultLayerName = "Leader";

                //角色身体部分加载完成
                if (GameObject.Find("ShadowPorject") == null)
                {
                    NDKSporeMgr.Instance.m_shadowPorject = Object.Instantiate(NKForeverCachMgr.Instance.GetShadowProjector());
                    NDKSporeMgr.Instance.m_shadowPorject.name = "ShadowPorject";
                    GameUtility.ReplaceLayerInChildren(NDKSporeMgr.Instance.m_shadowPorject, LayerMask.GetMask("Leader"), null);

                    // The prefab must contain a child at "Effectroot/yingzi"; the leader's circle
                    // is hidden and handed to the manager, whose RefreshLeaderShadow then decides
                    // how the shadow is shown.
                    GameObject objyz = obj.transform.Find("Effectroot/yingzi").gameObject;
                    objyz.SetActive(false);

                    NDKSporeMgr.Instance.m_shadowCircle = objyz;
                    NDKSporeMgr.Instance.RefreshLeaderShadow();
                }
            }
            else
            {

                obj.name = "Other";
                GameObject ba = obj.transform.Find("Effectroot/yingzi").gameObject;
                ba.layer = 18;
                // Only the first child of the shadow circle is moved to layer 18, so that circle
                // needs at least one child.
                ba.transform.GetChild(0).gameObject.layer = 18;
                ba.SetActive(true);
            }
            info.RoleLoader();
        }

        m_bFinished = true;
        if (info.m_ActorId == WorldSystem.Instance.PlayerSelfId)
        {
            GameSystem.MarkPlayerSelf(info.m_ActorId);
            // The camera snaps to the local player's actor as soon as its object exists.
            GameSystem.SendMessage(GameGlobal.GAME_ROOT_NAME, "CameraFollowImmediately", info.m_ActorId, false);
        }
        if (GameGlobal.Data.OtherRoles.TryGetValue(id, out roleData))
        {
            PKModeManager.Instance.AddNameColor(roleData);
            LogicEvnetSystem.Publish("viewUpdateTeamTag", "Team", null);
            LogicEvnetSystem.Publish("updateWBKeyTag", "WorldBoss", roleData.RoleID, roleData.IsKeyGoods);
        }
    }

    /// <summary>
    /// Returns null for a null or empty list, otherwise part positions as keys with value 1;
    /// duplicates collapse, so categories 400 and 401 give keys 0, 1, 2, 3 and 4.
    /// </summary>
    Dictionary<int, int> GetUnPutOnEquip(List<ClothesNode> list)
    {
        Dictionary<int, int> dic = new Dictionary<int, int>();
        if (list == null || list.Count == 0)
        {
            return null;
        }

        foreach (var item in list)
        {
            if (item == null)
                continue;
            List<int>  listParts = GetPartByDressCategority(item.Categoriy);
            if (listParts == null)
                continue;
            foreach (var partpos in listParts)
            {
                dic[partpos] = 1;
            }
        }
        return dic;
    }

    /// <summary>
    /// Category 400 maps to part 0 and 401 to parts 1 to 4; any other category gives an empty list,
    /// never null.
    /// </summary>
    List<int> GetPartByDressCategority(int categority)
    {
        List<int> listArr = new List<int>();
        if (categority == 400)
        {
            listArr.Add(0);
        }
        else if (categority == 401)
        {
            listArr.Add(1);
            listArr.Add(2);
            listArr.Add(3);
            listArr.Add(4);
        }

        return listArr;
    }

    /// <summary>
    /// Returns null when the pool has no object for the path; a pooled object must carry an Agent,
    /// which is rebound to this role before info is told the avatar is ready.
    /// </summary>
    public GameObject GetPaintedAvatar(int id, string path, SharedGameObjectInfo info, Vector3 pos, float faceDir)
    {
        var paintedAvatar = NKPaintedAvatarMgr.Instance.OnGetPoolObject(path);
        if (paintedAvatar != null)
        {
            paintedAvatar.transform.position = pos;
            paintedAvatar.transform.rotation = Quaternion.Euler(0, GameSystem.RadianToDegree(faceDir), 0);
            GameSystem.Instance.RememberGameObject(id, paintedAvatar, info);
            
            var chunameAgent = paintedAvatar.GetComponent<Agent>();
            chunameAgent.BindRole(id);
            info.OnRoleDonePaintedAvatar(paintedAvatar);
        }

        return paintedAvatar;
    }
}
