/*
 * Builds client role models and attaches their weapons. RoleLoader builds a RoleModelProfile for a
 * role, decides whether a transfiguration model replaces the normal one, and calls CreateModel.
 * CreateModel either loads a transfiguration prefab through CreateFigrationModel and
 * transformComplete, or loads the part list through RoleResManager and merges the meshes onto the
 * profile root. For untransformed roles, CreateRoleWeaponModel then grafts weapon parts onto
 * matching nodes and sets layers, tags, avatar caching and UI events. Every stage ends in an
 * asset-load callback, so results reach callers only through the complete delegates.
 */
using TeldeRia.Common;
using TeldeRia.Common.Data;
using TeldeRia.Client.GameObjects;
using TeldeRia.Common.Manager;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Util;
using UnityEngine;
using System.Collections.Generic;
using TeldeRia.Common.Resource;
using TeldeRia.Client.Scene;
using System;
using TeldeRia.Client.ResManager; 
using TeldeRia.Client.Kernel;
using UnityEngine.SceneManagement;

namespace TeldeRia.Client
{
    /// <summary>
    /// 角色工厂
    /// </summary>
    public class RoleFactory
    {
        public static MonoBehaviour m_MainGameCor;
        #region 初始化
        /// <summary>
        /// 单件
        /// </summary>
        private static RoleFactory _Instance;
        private static Shader _GBShader;
        /// <summary>
        /// Created lazily on first access and reused for all later calls.
        /// </summary>
        public static RoleFactory Instance
        {
            get
            {
                if (_Instance == null)
                {
                    _Instance = new RoleFactory();
                }
                return _Instance;
            }
        }

        /// <summary>
        /// Swaps the actor's children for the transfiguration prefab named by the transId node.
        /// When the node's ResName is empty, nothing is loaded and complete is never called.
        /// Otherwise the work continues asynchronously in transformComplete.
        /// </summary>
        public void CreateFigrationModel(int roleID, int transId, GameObject m_Actor,int layer, Action<GameObject> complete)
        {
            string resName = string.Empty;
            TransfigueNode modelIDTemp = DataTableManager.Get<ConfigTransfigure>().GetTransfigureNodeByID(transId);
            resName = modelIDTemp.ResName;
            // Stays 0 unless the role's transfiguration is active, in which case the node's
            // EffectTo value is used; it travels with the load request.
            int needLayer = 0;
            if (!string.IsNullOrEmpty(resName))
            {
                // Detaching before Destroy drops childCount at once, because Destroy only takes
                // effect later in the frame; without SetParent(null) this loop would never end.
                while (m_Actor.transform.childCount != 0)
                {
                    Transform tr = m_Actor.transform.GetChild(0);
                    tr.SetParent(null);
                    UnityEngine.Object.Destroy(tr.gameObject);
                }
                string objPath = string.Format("NPC/{0}", resName);
                // The local player's transfiguration state is read from GameGlobal.Data.roleData,
                // and other roles come from OtherRoles. A role missing from OtherRoles keeps
                // needLayer at 0.
                if (roleID == WorldSystem.Instance.PlayerSelfId)
                {
                    if (GameGlobal.Data.roleData.Transfiguration.bStart)
                    {
                        needLayer = modelIDTemp.EffectTo;
                    }
                }
                else
                {
                    RoleData roleData = null;
                    if (GameGlobal.Data.OtherRoles.TryGetValue(roleID, out roleData))
                    {
                        if (roleData.Transfiguration.bStart)
                        {
                             needLayer = modelIDTemp.EffectTo;
                        }
                    }
                }
                // The actor, both layer values, the callback and the role id ride along as user
                // data on the request and are read back in transformComplete.
                NKAssetBundleLoadMgr.Instance.OnRegistCallBack(objPath, transformComplete, m_Actor, needLayer, layer, complete, roleID, false,false,true,true);
            }
        }

        /// <summary>
        /// Load callback for CreateFigrationModel. It moves the loaded prefab's children under the
        /// actor and rebuilds the actor's Animator from the prefab's. It then restores the shadow,
        /// optional effect and NavMeshAgent, sets layers, and calls the caller's callback last. A
        /// failed load is only logged, and complete is not called.
        /// </summary>
        private void  transformComplete(NKAssetBundleLoadRequest req)
        {
            if (req.m_loadObj == null)
            {
                NKDebugTool.LogError("MonsterLoadDoneCallBack: req.m_loadObj == null named == " + req.m_path);
                return;
            }
            // These casts read back the user values in the order they were passed at registration,
            // so both places must change together.
            GameObject m_Actor = req.m_sysUser as GameObject;
            int transformID = (int)req.m_sysUser1;
            int needLayer = (int)req.m_sysUser2;
            Action<GameObject> complete = (Action<GameObject>)req.m_sysUser3;
            int roleID = (int)req.m_sysUser4;

            GameObject newModel = UnityEngine.Object.Instantiate(req.m_loadObj as GameObject);
            // The clone stays at zero scale while its children are moved out, and is set back to
            // one just before it is destroyed.
            newModel.transform.localScale = Vector3.zero;
            while (m_Actor.transform.childCount != 0)
            {
                Transform tr = m_Actor.transform.GetChild(0);
                tr.SetParent(null);
                UnityEngine.Object.Destroy(tr.gameObject);
            }

            // Each SetParent moves a child out of newModel, so childCount shrinks until every
            // child sits under the actor; worldPositionStays false keeps their local transforms.
            while (newModel.transform.childCount != 0)
            {
                Transform tr = newModel.transform.GetChild(0);
                tr.SetParent(m_Actor.transform, false);
            }
            // PlayerTransObjDic groups every actor built from the same asset path. The list for a
            // path is created on its first use.
            if (NPCResManager.Instance.PlayerTransObjDic.ContainsKey(req.m_path))
            {
                NPCResManager.Instance.PlayerTransObjDic[req.m_path].Add(m_Actor);
            }
            else
            {
                List<GameObject> objlist = new List<GameObject>();
                NPCResManager.Instance.PlayerTransObjDic.Add(req.m_path, objlist);
                NPCResManager.Instance.PlayerTransObjDic[req.m_path].Add(m_Actor);
            }
            // The shadow object is looked up under Effectroot first, then at top level. If found,
            // it is hidden and stored on NDKSporeMgr, and the leader shadow is refreshed either
            // way.
            Transform tar = m_Actor.transform.Find("Effectroot/yingzi");
            if (tar == null)
            {
                tar = m_Actor.transform.Find("yingzi");
            }
            if (tar != null)
            {
                GameObject shadowObj = tar.gameObject;
                shadowObj.SetActive(false);
                NDKSporeMgr.Instance.m_shadowCircle = shadowObj;
            }
            NDKSporeMgr.Instance.RefreshLeaderShadow();
            Animator ctActor = m_Actor.GetComponent<Animator>();
            Animator newAnimator = newModel.GetComponent<Animator>();
            // The Animator is rebuilt only when both the actor and the prefab have one.
            // DestroyImmediate removes the old Animator at once, so the one added next replaces
            // it. Controller, avatar, culling, update and root-motion settings are then copied
            // from the prefab.
            if (ctActor!=null&& newAnimator != null)
            {
                UnityEngine.Object.DestroyImmediate(ctActor);
                ctActor = m_Actor.AddComponent<Animator>();
                ctActor.runtimeAnimatorController = newAnimator.runtimeAnimatorController;
                ctActor.avatar = newAnimator.avatar;
                ctActor.cullingMode = newAnimator.cullingMode;
                ctActor.updateMode = newAnimator.updateMode;
                ctActor.applyRootMotion = newAnimator.applyRootMotion;
            }
            newModel.transform.localScale = Vector3.one;
            // For a positive value, the animator jumps to the state named start with a zero-length
            // crossfade. The effect is added only when the node for the role's current
            // Transfiguration.ID has IsBeShake false.
            if (transformID>0)
            {
                if (ctActor != null)
                {
                    ctActor.CrossFade("start", 0);
                }
                RoleData roleData = null;
                if (roleID == WorldSystem.Instance.PlayerSelfId)
                {
                    roleData = GameGlobal.Data.roleData;
                }
                else
                {
                    GameGlobal.Data.OtherRoles.TryGetValue(roleID, out roleData);
                }
                if (roleData!=null&& roleData.Transfiguration != null)
                {
                    TransfigueNode TransfigueNode = DataTableManager.Get<ConfigTransfigure>().GetTransfigureNodeByID(roleData.Transfiguration.ID);
                    if (TransfigueNode != null)
                    {
                        if (!TransfigueNode.IsBeShake)
                        {
                            GameGlobal.AddEffectToRole(m_Actor, transformID, 2, false, true, true, "EffectSingle", false);
                        }
                    }
                }
            }
            
            // The emptied clone is no longer needed once its children and Animator settings have
            // been moved to the actor.
            UnityEngine.Object.Destroy(newModel);
            // The actor always ends with an enabled NavMeshAgent, which is added if missing.
            UnityEngine.AI.NavMeshAgent agent = m_Actor.GetComponent<UnityEngine.AI.NavMeshAgent>();
            if (agent!=null)
            {
                agent.enabled = true;
            }
            else
            {
                agent = m_Actor.AddComponent<UnityEngine.AI.NavMeshAgent>();
                agent.enabled = true;
            }
            // A value of -1 skips the layer change; 0 and above is applied to the actor and all
            // its children.
            if(needLayer>-1)
               GameUtility.ReplaceLayerInChildren(m_Actor, needLayer);
            if (complete != null)
            {
                complete(m_Actor);
            }
        }
        /// <summary>
        /// 创建角色
        /// </summary>
        public void CreateModel(RoleModelProfile profile, int ToLayer, System.Action<UnityEngine.GameObject> complete, bool bMerge)
        {
            // A null profile is logged and complete is never called.
            if (profile == null)
            {
                NKDebugTool.LogError("CreateModel Error: profile为空");
                return;
            }
            int transId = profile.TransId;
            // A positive TransId skips the part merge and builds the transfiguration model
            // instead.
            if (transId > 0)
            {
                this.CreateFigrationModel(profile.RoleID, transId, profile.m_Root, ToLayer, complete);
                return;
            }
            
            // The part list loads asynchronously. In the callback, the parts are merged into one
            // skinned mesh on m_Root using the profile's skeleton name. They are destroyed instead
            // when there is no root or the list is empty.
            RoleResManager.Instance.OnRegistCallBack(profile.m_Root, profile.PartList, (gos) =>
            {
                try
                {
                    NDKSporeMgr.Instance.ProfierBeginSample("merge");
                    if (profile.m_Root != null && gos != null && gos.Count > 0)
                    {
                        // DontRequireReceiver makes this message a no-op when no script on the
                        // root handles StopNotSetMaterial.
                        profile.m_Root.SendMessage("StopNotSetMaterial", SendMessageOptions.DontRequireReceiver);
                        RoleObjectMerge.MergeMeshes(profile.SkeletonName, profile.m_Root, gos, false);
                        _setBoneQuality(profile.m_Root);
                    }
                    else if (gos != null)
                    {
                        for (int i = 0; i < gos.Count; ++i)
                        {
                            GameObject obj = gos[i];
                            GameObject.Destroy(obj);
                        }
                    }
                    NDKSporeMgr.Instance.ProfierEndSample("merge");
                }
                catch (System.Exception ex)
                {
                    NKDebugTool.LogError("CreateModel Error:" + ex);
                }

                // complete runs even after a logged exception and receives m_Root, which can be
                // null.
                if (complete != null)
                {
                    complete(profile.m_Root);
                }

            }, false);
            
        }

        /// <summary>
        /// Same flow as the other overload, except the callback also receives the profile. On the
        /// transfiguration path, a wrapper forwards the profile together with the built object.
        /// </summary>
        public void CreateModel(RoleModelProfile profile, int ToLayer, System.Action<RoleModelProfile, UnityEngine.GameObject> complete, bool bMerge)
        {
            if (profile == null)
            {
                NKDebugTool.LogError("CreateModel Error: profile为空");
                return;
            }

            int transId = profile.TransId;
            if (transId > 0)
            {
                this.CreateFigrationModel(profile.RoleID, transId, profile.m_Root, ToLayer, (UnityEngine.GameObject go) =>
                {
                    complete(profile, go);
                });
                return;
            }
           
            RoleResManager.Instance.OnRegistCallBack(profile.m_Root, profile.PartList, (gos) =>
            {
                try
                {
                    NDKSporeMgr.Instance.ProfierBeginSample("merge");
                    if (profile.m_Root != null && gos != null && gos.Count > 0)
                    {
                        profile.m_Root.SendMessage("StopNotSetMaterial", SendMessageOptions.DontRequireReceiver);
                        RoleObjectMerge.MergeMeshes(profile.SkeletonName, profile.m_Root, gos, false);
                        _setBoneQuality(profile.m_Root);
                    }
                    else if (gos != null)
                    {
                        for (int i = 0; i < gos.Count; ++i)
                        {
                            GameObject obj = gos[i];
                            GameObject.Destroy(obj);
                        }
                    }
                    NDKSporeMgr.Instance.ProfierEndSample("merge");
                }
                catch (System.Exception ex)
                {
                    NKDebugTool.LogError("CreateModel Error:" + ex);
                }

                if (complete != null)
                {
                    complete(profile, profile.m_Root);
                }

            }, false);
        }
        #region 质量调整
        /// <summary>
        /// 优化骨骼质量。
        /// </summary>
        private void _setBoneQuality(GameObject root)
        {
            // Only roots that carry a SkinnedMeshRenderer are changed. The local player's
            // character gets four bones per vertex; any other character, or an object with no
            // character info, gets two.
            SkinnedMeshRenderer skinned = root.GetComponent<SkinnedMeshRenderer>();
            if (skinned != null)
            {
                bool bSelf = false;
                NKCharacterInfo character = WorldSystem.Instance.GetCharInfoByObj(root);
                if (null != character)
                {
                    if (character.Id == WorldSystem.Instance.PlayerSelfId)
                    {
                        bSelf = true;
                    }
                }

                if (bSelf)
                {
                    skinned.quality = SkinQuality.Bone4;
                }
                else
                {
                    skinned.quality = SkinQuality.Bone2;
                }
            }
        }
        #endregion

        /// <summary>
        /// Loads a role's full model by id. TransId is settled first: for the local player it comes
        /// from the current transfiguration id, and for others from their OtherRoles entry. A
        /// transformed local player also gets a separate untransformed leader model for the UI.
        /// CreateModel then builds the visible model, and its callback finishes the role.
        /// </summary>
        public void RoleLoader(int roleId, GameObject root, int ToLayer, Action<GameObject> complete, bool bMerge)
        {
            if (null == root)
            {
                return;
            }
            RoleInfo roleinfo = GameSystem.Instance.GetRoleInfo(roleId);
            RoleData roleData = roleinfo.RoleData;
            RoleModelProfile profile = RoleModelProfileExtract.GetRoleModelProfile(roleData);
            profile.m_Root = root;
            
            if (roleId == WorldSystem.Instance.PlayerSelfId)
            {
                int templateID = GameGlobal.GetTransfigrationId(0, null);
                TransfigueNode TransfigueNode = DataTableManager.Get<ConfigTransfigure>().GetTransfigureNodeByID(templateID);
                // Example: a template id 7 whose node has an empty ResName leaves TransId
                // unchanged. Template id 7 with a ResName, or with no node at all, sets TransId to
                // 7.
                if (TransfigueNode != null && string.IsNullOrEmpty(TransfigueNode.ResName))
                {
                   
                }
                else
                {
                    profile.TransId = templateID;
                }
                  
            }
            else
            {
                RoleData otherRoleData = null;
                if (GameGlobal.Data.OtherRoles.TryGetValue(roleId, out otherRoleData))
                {
                    profile.TransId = GameGlobal.GetTransfigrationId(0, otherRoleData);
                }
            }

            // The leader model is built on the role's own skeleton with layer -1, then handed with
            // its weapon parts to UIModelWeaponLoaderComplete.
            if (profile.TransId > 0 && roleId == WorldSystem.Instance.PlayerSelfId)
            {
                string leaderFilePath = RoleFactory.GetRoleSkeletonPath(roleData.Occupation, roleData.RoleSex);
                GameObject leaderBaseModel = RoleFactory.GetRoleSkeleton(leaderFilePath);
                RoleModelProfile leaderModelProfile = RoleModelProfileExtract.GetRoleModelProfile(roleData);
                leaderModelProfile.m_Root = leaderBaseModel;
                CreateModel(leaderModelProfile, -1, (GameObject tempgo) =>
                {
                    CreateRoleWeaponModel(profile.Weapon, tempgo, this.UIModelWeaponLoaderComplete);
                }, false);
            }
            CreateModel(profile, ToLayer, (GameObject go) =>
                        {
                            // Transformed roles publish the mount event, drop cached weapon
                            // objects and call complete here. They get no weapon attachment below.
                            if (profile.TransId > 0)
                            {
                                LogicEvnetSystem.Publish(
                                            LogicEventName.EVE_CreateHorse,
                                            LogicEventName.GROUP_UI,
                                            go, roleinfo);
                                //清除之前的武器缓存
                                roleinfo.m_WeaponObjs.Clear();
                                if (complete != null)
                                {
                                    complete(go);
                                }
                            }
                            // When go is null, m_IsCompleted is set and the callback ends here; an
                            // untransformed role then never reaches complete.
                            if (null == go)
                            {
                                roleinfo.m_IsCompleted = true;
                                return;

                            }
                            if (null != go)
                            {
                            
                                go.SendMessage("OnBornReset", SendMessageOptions.DontRequireReceiver);
                            }
                            // A synchronization event is published only for roles other than the
                            // local one whose action is still running. Running means the corrected
                            // local tick is before StartTime plus ContinuedTime. Example: start
                            // 1000 and duration 500 qualify at tick 1200 but not at tick 1500.
                            if (roleinfo.RoleData.RoleAction != null && TimeManager.GetCorrectLocalTimeTick() < roleinfo.RoleData.RoleAction.StartTime + roleinfo.RoleData.RoleAction.ContinuedTime && roleinfo.RoleData.RoleID != GameGlobal.Data.RoleID)
                            {
                                LogicEvnetSystem.Publish(
                                                       LogicEventName.EVE_Synchronization,
                                                       LogicEventName.GROUP_UI, roleinfo);
                            }

                            // Untransformed roles reach complete through CreateRoleWeaponModel
                            // after the weapon load; transformed roles only publish the name
                            // event.
                            if (profile.TransId <= 0)
                            {
                                CreateRoleWeaponModel(roleId, profile.Weapon, go, ToLayer, complete);
                            }
                            else
                            {
                                if (null != roleinfo.GameObj)
                                {
                                    LogicEvnetSystem.Publish(
                                            LogicEventName.EVE_RoleName,
                                            LogicEventName.GROUP_UI, roleinfo.GameObj, roleinfo.RoleData.OtherName, roleinfo);
                                }
                            }

                        }, false);
        }

        #region 武器
        /// <summary>
        /// Finishes the UI leader model. It attaches each loaded weapon part, reparents the part's
        /// named nodes onto same-named nodes of gameObject, and switches everything to the UI
        /// layer. It then hands the model to the avatar cache and destroys gameObject. Null or
        /// empty input returns at once.
        /// </summary>
        public void UIModelWeaponLoaderComplete(GameObject gameObject, List<GameObject> gameObjectList)
        {
            if (null == gameObject || null == gameObjectList || gameObjectList.Count <= 0)
            {
                return;
            }
            for (int i = 0; i < gameObjectList.Count; i++)
            {
                GameObject tempGameObject = gameObjectList[i];
                if (null == tempGameObject)
                {
                    continue;
                }
                // The name list is read before the part is attached. Each name is looked up in
                // gameObject: a match receives the part's node of that name, and a missing match
                // destroys the whole part.
                List<string> listGameObjectName = GameUtility.FindGameObjectFirstChildName(gameObjectList[i]);
                GameUtility.AddChild(gameObject, gameObjectList[i], true);
                foreach (string gameObjectName in listGameObjectName)
                {
                    GameObject fromGameObjectName = GameUtility.FindGameObjectByName(gameObject, gameObjectName);
                    if (null == fromGameObjectName)
                    {
                        GameObject.Destroy(gameObjectList[i]);
                        continue;
                    }
                    GameObject toGameObjectName = GameUtility.FindGameObjectByName(gameObjectList[i], gameObjectName);
                    GameUtility.AddChild(fromGameObjectName, toGameObjectName, false);
                }
            }
            // The UI layer is set after all parts are attached so that every grafted node is
            // included.
            GameUtility.ReplaceLayerInChildren(
                                gameObject,
                                LayerMask.NameToLayer("UI"));
            // 换形象暂时不使用彩绘
            NKForeverCachMgr.Instance.SetLeaderAvatarModel(gameObject, true);

            // gameObject is destroyed only after SetLeaderAvatarModel has received it.
            GameObject.Destroy(gameObject);
            
        }
        /// <summary>
        /// 武器 以及 层
        /// </summary>
        public void CreateRoleWeaponModel(int roleId, List<string> PartList, GameObject root, int ToLayer, Action<GameObject> complete)
        {
            // Everything below runs in the load callback. complete(root) is called only when the
            // callback reaches its end without returning early or throwing.
            RoleResManager.Instance.OnRegistCallBack(root, PartList, (io_gameObjectList) =>
            {
                try
                {
                    // Parts loaded for a root that no longer exists are destroyed. A null list or
                    // root then ends the callback without calling complete, as does a missing
                    // character.
                    if (root == null && io_gameObjectList!=null)
                    {
                        for (int i = 0; i < io_gameObjectList.Count; ++i)
                        {
                            GameObject obj = io_gameObjectList[i];
                            GameObject.Destroy(obj);
                        }
                    }
                    if (io_gameObjectList == null || root == null)
                    {
                        return;
                    }
                    var c = WorldSystem.Instance.GetCharacterById(roleId);
                    var roleAction = GameSystem.Instance.GetRoleInfo(roleId);

                    if (c == null)
                    {
                        return;
                    }

                    // Removes the weapon attached by an earlier call, which that call renamed to
                    // weapon further down.
                    Transform oldWeapon = root.transform.Find("weapon");
                    if (oldWeapon != null)
                    {
                        GameObject.Destroy(oldWeapon.gameObject);
                    }

                    // The character's weapon list is reset to the newly loaded parts, and each
                    // grafted node is appended during the loop.
                    c.m_WeaponObjs.Clear();
                    c.m_WeaponObjs.AddRange(io_gameObjectList);

                    GameObject weapon = null ;
                    for (int i = 0; i < io_gameObjectList.Count; i++)
                    {
                        // Same grafting as UIModelWeaponLoaderComplete, except each reattached
                        // node is prefixed with weapon- and recorded on the character.
                        var list = GameUtility.FindGameObjectFirstChildName(io_gameObjectList[i]);
                        GameUtility.AddChild(root, io_gameObjectList[i],true);
                        foreach (string gameObjectName in list)
                        {
                            GameObject fromGameObjectName = GameUtility.FindGameObjectByName(root, gameObjectName);
                            if (null == fromGameObjectName)
                            {
                                GameObject.Destroy(io_gameObjectList[i]);
                                continue;
                            }
                            GameObject toGameObjectName = GameUtility.FindGameObjectByName(io_gameObjectList[i], gameObjectName);
                            c.m_WeaponObjs.Add(toGameObjectName);
                            toGameObjectName.name = "weapon-" + toGameObjectName.name;
                            GameUtility.AddChild(fromGameObjectName, toGameObjectName, false);
                            // The first part with at least one matched node becomes the weapon. It
                            // is renamed so that the next call's Find can locate and replace it.
                            if (weapon == null && io_gameObjectList[i]!=null)
                            {
                                weapon = io_gameObjectList[i];
                            }
                        }
                    }
                    
                    if (weapon != null)
                    {
                        weapon.name = "weapon";
                    }

                    // Roles whose Occupation is 999 keep the weapon loaded but hidden.
                    if (roleAction.Occupation == 999 && weapon!=null)
                    {
                        weapon.SetActive(false);
                    }

                    GameUtility.ReplaceLayerInChildren(
                                root, ToLayer);

                    // The role whose id equals GameGlobal.Data.RoleID gets the Leader tag; every
                    // other role gets Other.
                    if (roleId == GameGlobal.Data.RoleID)
                    {
                        GameUtility.ReplaceTagInChildren(root, "Leader");
                    }
                    else
                    {
                        GameUtility.ReplaceTagInChildren(root, "Other");
                    }

                    GameObject go = GameSystem.Instance.GetRoleInfo(roleId).GameObj;
                    
                    // For the local player, the avatar cache is refreshed only when untransformed,
                    // or when transformed into a node with an empty ResName. Example: id 0 caches,
                    // and id 7 with an empty ResName caches, but id 7 with a ResName does not. The
                    // CharacterController and NavMeshAgent are then enabled, and the agent is
                    // added if missing.
                    if (roleId == WorldSystem.Instance.PlayerSelfId)
                    {
                        ///判断是否变身了
                        int templateTran = GameGlobal.GetTransfigrationId(roleId, null);
                        TransfigueNode TransfigueNode = DataTableManager.Get<ConfigTransfigure>().GetTransfigureNodeByID(templateTran);
                        bool isOK = false;
                        if (TransfigueNode != null && string.IsNullOrEmpty(TransfigueNode.ResName))
                        {
                            isOK = true;
                        }
                        if (templateTran <= 0 || (templateTran > 0 && isOK != false))
                        {
                            NKForeverCachMgr.Instance.SetLeaderAvatarModel(c.GameObj, true);
                        }
                        CharacterController controller = go.GetComponent<CharacterController>();
                        if (controller != null)
                        {
                            controller.enabled = true;
                        }
                        UnityEngine.AI.NavMeshAgent agent = go.GetComponent<UnityEngine.AI.NavMeshAgent>();
                        if (agent != null)
                        {
                            agent.enabled = true;
                        }
                        else
                        {
                            agent = go.AddComponent<UnityEngine.AI.NavMeshAgent>();
                            agent.enabled = true;
                        }
                    }
                    else if(GameGlobal.GetTransfigrationId(roleId, null) <= 0 
                        && !GameSystem.IsSameTeamWithMe(roleId) 
                        && NDKRoleSpore.Instance.GetNDKRoleSporeState() != NDKRoleSpore.NDKRoleSporeState.NoSave
                        && !WorldSystem.Instance.MustCreateRoleList.Contains(roleId)
                        && roleAction != null 
                        && NKPaintedAvatarMgr.Instance.GetPool(roleAction.Model) != null)  // 别人
                    {
                        // Other roles enter the painted avatar pool only when all hold:
                        // untransformed, not a teammate, spore state not NoSave, not in
                        // MustCreateRoleList, and a pool exists for their model. The pool's
                        // preload count is raised before the object is registered with it.
                        NKPaintedAvatarMgr.Instance.GetPool(roleAction.Model).m_preLoadCount+=1;
                        NKPaintedAvatarMgr.Instance.OnCreatePoolObject("Player_Other", roleAction.Model, go, true, 20f);
                    }
                    if (roleId != WorldSystem.Instance.PlayerSelfId)
                    {
                        // Every material on a non-local role's skinned mesh gets _Color reset to
                        // opaque white.
                        SkinnedMeshRenderer skinMesh = go.GetComponent<SkinnedMeshRenderer>();

                        if (skinMesh.materials != null)
                        {
                            for (int i=0;i< skinMesh.materials.Length;i++)
                            {
                                skinMesh.materials[i].SetColor("_Color", new Color(1.0f, 1.0f, 1.0f, 1.0f));
                            }
                        }
                    }
                  
                    // Transformed roles keep the weapon hidden, as occupation 999 does.
                    if(GameGlobal.GetTransfigrationId(roleId,null)>0 && weapon!=null)
                        weapon.SetActive(false);

                    if (c != null)
                    {
                        if (null != c.GameObj && roleAction != null && roleAction.RoleData != null)
                        {
                            LogicEvnetSystem.Publish(
                                LogicEventName.EVE_RoleName,
                                LogicEventName.GROUP_UI, c.GameObj, roleAction.RoleData.OtherName, c);
                        }

                        // The scale is reset to one only when HorseDbID is 0 or below. The mount
                        // event is published in either case.
                        if (roleAction != null && roleAction.RoleData != null && roleAction.RoleData.HorseDbID <= 0)
                        {
                            go.transform.localScale = Vector3.one;
                        }
                        LogicEvnetSystem.Publish(
                        LogicEventName.EVE_CreateHorse,
                        LogicEventName.GROUP_UI, go, c);
                    }

                    // EVE_GetModelComplete is published for every role that gets this far, before
                    // complete runs.
                    LogicEvnetSystem.Publish(
                            LogicEventType.EVE_GetModelComplete);

                    if (complete != null)
                    {
                        complete(root);
                    }
                }
                catch (System.Exception ex)
                {
                    // On an exception, the role is still marked completed, but complete is not
                    // called.
                    NKDebugTool.LogError("CreateModel Error:" + ex);
                    RoleInfo roleAction = GameSystem.Instance.GetRoleInfo(roleId);
                    roleAction.m_IsCompleted = true;
                }
                

                
            }, false);
            
        }
        /// <summary>
        /// Loads parts for root and passes root and the unchanged loaded list to complete without
        /// attaching anything. RoleLoader pairs it with UIModelWeaponLoaderComplete.
        /// </summary>
        public void CreateRoleWeaponModel(List<string> PartList, GameObject root, Action<GameObject, List<GameObject>> complete)
        {
            RoleResManager.Instance.OnRegistCallBack(root, PartList, (gameObjectList) =>
            {
                if (complete != null)
                {
                    complete(root, gameObjectList);
                }
            }, false);
        }
        #endregion
        #endregion

        /// <summary>
        /// Appends .unity3d to path, instantiates the object NKAssetBundleLoadMgr returns, and has
        /// GameGlobal analyze the instance before returning it. It returns null when GetObject
        /// yields nothing, so path must be given without the extension.
        /// </summary>
        public static GameObject GetRoleSkeleton(string path)
        {
            // 动态取apk包中的bundle资源
            string newPath = path + ".unity3d";
            UnityEngine.Object obj = NKAssetBundleLoadMgr.Instance.GetObject(newPath, true);

            if (null != obj)
            {
                GameObject skeleton = UnityEngine.Object.Instantiate(obj) as GameObject;
                GameGlobal.PlayerGameObjectResAnalyze(newPath, skeleton);
                return skeleton;
            }
            return null;
        }

        /// <summary>
        /// Gender 0 selects the occupation's m_Model and any other value selects f_Model. An
        /// occupation with no node returns null.
        /// </summary>
        public static string GetRoleSkeletonPath(int occID, int genderID)
        {
            string str = null;
            PlayerNode node = DataTableManager.Get<ConfigPlayer>().GetPlayerXmlNodeByOccupation(occID);
            if (node != null)
            {
                str = genderID == 0 ? node.m_Model : node.f_Model;
            }
            return str;
        }
    }
}
