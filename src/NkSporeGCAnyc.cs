/*
 * Runs a per-frame cleanup budget during a map change and sends the map-change request. A caller
 * sets the state with ChangeState, stores the destination with SetChangeMapInfo and calls Update
 * each frame. Nothing is cleaned until SetChangeMapInfo has run while the state is not CLOSE. Each
 * Update grants frameCleanCount units and spends them first on resource cleanup; in FREEZE only,
 * what is left goes to removing NPCs, then other players' pets, then other roles, one unit per
 * removed object. SpriteMapConversion sends the stored destination once that gate is open, and
 * Reset returns everything to CLOSE.
 */
using UnityEngine;
using TeldeRia.Client.Scene;
using TeldeRia.Client.GameObjects;
using TeldeRia.Common;
using TeldeRia.Common.Data;
using TeldeRia.Common.Resource;
using TeldeRia.Util;
using System;
using Kernel = TeldeRia.Client.Kernel;
using ResManager = TeldeRia.Client.ResManager;

    public class NkSporeGCAnyc
    {

        /// <summary>
        /// CLOSE turns cleanup off, OPEN cleans resources only, and FREEZE also removes NPCs, pets
        /// and roles and raises the global freeze flag.
        /// </summary>
        public enum CleanType
        {
            CLOSE,
            OPEN,
            FREEZE
        }

        private static NkSporeGCAnyc instance;

        /// <summary>
        /// Budget granted at the start of each Update; with 1, a single unit per frame is shared by
        /// every clean step.
        /// </summary>
        private int frameCleanCount = 1;
        private CleanType _state;
        /// <summary>
        /// Units left in the current frame; every clean step reads and lowers it, so the call order
        /// in Update decides which step gets the budget.
        /// </summary>
        private int _cleanCount;
        /// <summary>
        /// Gate for both sending the map change and running Update; set by SetChangeMapInfo outside
        /// CLOSE and cleared only by Reset.
        /// </summary>
        private bool _allowChangeMap;
        private int _mapCode;
        private int _playerselfX;
        private int _playerselfY;
        private int _dir;

        public static NkSporeGCAnyc Instance
        {
            get
            {
                if (instance == null)
                    instance = new NkSporeGCAnyc();

                return instance;
            }
        }

        /// <summary>
        /// 发送数据,正式切换场景
        /// </summary>
        public void SpriteMapConversion()
        {
            // Without a prior SetChangeMapInfo in OPEN or FREEZE, no request is sent and only an
            // error is logged.
            if (_allowChangeMap)
            {
                NKDebugTool.Log("_______________NKSporeGCAnyc ====发送正式切换场景协议");
                GameNetworkManager.SpriteMapConversion(-1,_mapCode, _playerselfX, _playerselfY, _dir);
            }
            else
                NKDebugTool.Log("_______________NKSporeGCAnyc ====切换场景出错");

        }

        /// <summary>
        /// Stores the destination even in CLOSE, but arms _allowChangeMap only outside CLOSE;
        /// returns false only in FREEZE.
        /// </summary>
        public bool SetChangeMapInfo(int mapCode, int playerselfX, int playerselfY,int dir = 0)
        {
            _dir = dir;
            _mapCode = mapCode;
            _playerselfX = playerselfX;
            _playerselfY = playerselfY;

            if (_state != CleanType.CLOSE)
            {
                NKDebugTool.Log("_______________NKSporeGCAnyc ====准备正式切换场景的数据");
                _allowChangeMap = true;
            }

            return _state == CleanType.CLOSE || _state == CleanType.OPEN;
        }

        /// <summary>
        /// 改变状态
        /// </summary>
        public void ChangeState(CleanType state)
        {
            _state = state;
            // The global flag mirrors FREEZE, so every state change through here keeps it in step.
            GameGlobal.Data.m_ChangeMapFreeze = _state == CleanType.FREEZE;
        }

        public void Reset()
        {
            NKDebugTool.Log("_______________NKSporeGCAnyc ====重置切换场景的数据");
            ChangeState(CleanType.CLOSE);
            _allowChangeMap = false;
        }

        public void Update()
        {
            if (GetCurState() == CleanType.CLOSE)
                return;
            
            // Budget is reset each frame, so units left over are not carried into the next one.
            _cleanCount = frameCleanCount;

            // Resources get first claim and the value CleanCount returns is what NPCs, pets and
            // roles may use. For example, with a budget of 1 and CleanCount returning 1, cleanNpcs
            // removes one NPC, the count drops to 0, and cleanPets and cleanRoles return at once.
            cleanRes();

            if (GetCurState() == CleanType.FREEZE)
            {

                cleanNpcs();
                cleanPets();

                cleanRoles();

            }

        }

        /// <summary>
        /// Effective state: whatever _state holds, Update does nothing until the gate is armed.
        /// </summary>
        private CleanType GetCurState()
        {
            if (!_allowChangeMap)
                return CleanType.CLOSE;
            else
                return _state;
        }

        private void cleanRes()
        {
            _cleanCount = ResourceManager.Instance.CleanCount(_cleanCount);
        }

        private void cleanNpcs()
        {
            
            if (_cleanCount <= 0)
                return;

            // Snapshot in a pooled list, so removals inside the loop do not change what is
            // iterated; the finally block returns the list to the pool even on early return or
            // exception.
            var npcs = WorldSystem.Instance.Npcs.GetValues(ListCache<NpcInfo>.Acquire(16));

            try
            {
                for (int i = 0; i < npcs.Count; i++)
                {
                    var npc = npcs[i];
                    WorldSystem.Instance.NpcMgr.RemoveNpc(npc.Id);
                    Kernel.GameSystem.DestroyGameObject(npc.Id);

                    // Stops as soon as the budget is spent, leaving the remaining NPCs for later
                    // frames.
                    if (refreshCleanCount())
                        return;
                }

            }
            catch (Exception e)
            {
                NKDebugTool.LogException(e);
            }
            finally
            {
                ListCache<NpcInfo>.Release(ref npcs);

            }
        }

        /// <summary>
        /// Removes every NPC at once with no budget and hides its selection ring first. When
        /// RecycleWillHideNpc returns true, only the NPC record is removed and the game object is
        /// not destroyed here.
        /// </summary>
        public void cleanNpcsAll()
        {

            var npcs = WorldSystem.Instance.Npcs.GetValues(ListCache<NpcInfo>.Acquire(16));
            for (int i = 0; i < npcs.Count; i++)
            {
                var npc = npcs[i];
                var ring = GameUtility.FindGameObjectByName(npc.GameObj, "quan.unity3d");
                if (ring == null)
                    ring = GameUtility.FindGameObjectByName(npc.GameObj, "guaiwuxuanzhong.unity3d");
                if (ring != null)
                    ring.gameObject.SetActive(false);
                if (!ResManager.NPCResManager.Instance.RecycleWillHideNpc(npc.Id))
                {
                    WorldSystem.Instance.NpcMgr.RemoveNpc(npc.Id);
                    Kernel.GameSystem.DestroyGameObject(npc.Id);
                }
                else
                {
                    WorldSystem.Instance.NpcMgr.RemoveNpc(npc.Id);
                }

            }
        }

        public void cleanRoles()
        {
            if (_cleanCount <= 0)
                return;

            var roles = WorldSystem.Instance.Roles.GetValues(ListCache<RoleInfo>.Acquire(16));

            try
            {
                for (int i = 0; i < roles.Count; i++)
                {
                    var role = roles[i];
                    if (role.Id == GameGlobal.Data.RoleID)   //不清理主角
                        continue;
                    GameObject go = Kernel.GameSystem.Instance.GetGameObject(role.Id);
                    if (go != null)
                    {
                        // Transforming roles get both effects reset on their object before it is
                        // destroyed.
                        if (role.View != null && role.View.CharacterAnimationInfo.IsTrans)
                        {
                            NKFxproMgr.Instance.OnSetTransferDissolve(-1, go, -1, false, true);
                            NKFxproMgr.Instance.OnSetTransparentLightting(-1, go, -1, false, true);
                        }

                        Kernel.GameSystem.DestroyGameObject(role.Id);

                    }
                    // Runs even when no game object exists, so the record is dropped either way
                    // and still costs a unit.
                    WorldSystem.Instance.RoleMgr.RemoveUser(role.Id);

                    if (refreshCleanCount())
                        return;


                }

            }
            catch (Exception e)
            {
                NKDebugTool.LogException(e);
            }
            finally
            {
                ListCache<RoleInfo>.Release(ref roles);
            }


        }

        private void cleanPets()
        {
            if (_cleanCount <= 0)
                return;

            var pets = WorldSystem.Instance.RolePets.GetValues(ListCache<PetsInfo>.Acquire(16));

            try
            {
                for (int i = 0; i < pets.Count; i++)
                {
                    var pet = pets[i];
                    if (pet.PetMonsterData.MasterRoleID == GameGlobal.Data.RoleID)  //不清理主角的宠物
                        continue;
                    var ring = GameUtility.FindGameObjectByName(pet.GameObj, "quan.unity3d");
                    if (ring != null)
                        ring.gameObject.SetActive(false);
                    AIPetMachineMgr.Instance.OnRemovePetStateMachine(pet.Id);
                    WorldSystem.Instance.RolePets.Remove(pet.Id);
                    Kernel.GameSystem.DestroyGameObject(pet.Id);

                    if (refreshCleanCount())
                        return;
                }

            }
            catch (Exception e)
            {
                NKDebugTool.LogException(e);
            }
            finally
            {
                ListCache<PetsInfo>.Release(ref pets);

            }


            // Reached only when the loop finishes without spending the last unit; an early return
            // inside try skips it, as does an empty budget at entry.
            AIPetMachineMgr.Instance.OnClear();
        }

        /// <summary>
        /// Budget-free version that covers all pets, including the player's own. Records are
        /// removed through NpcMgr, and as in cleanNpcsAll the object is destroyed only when
        /// RecycleWillHideNpc returns false.
        /// </summary>
        public void cleanAllPets()
        {
            var pets = WorldSystem.Instance.RolePets.GetValues(ListCache<PetsInfo>.Acquire(16));
            for (int i = 0; i < pets.Count; i++)
            {
                var pet = pets[i];
                var ring = GameUtility.FindGameObjectByName(pet.GameObj, "quan.unity3d");
                if (ring != null)
                    ring.gameObject.SetActive(false);
                AIPetMachineMgr.Instance.OnRemovePetStateMachine(pet.Id);
                if (!ResManager.NPCResManager.Instance.RecycleWillHideNpc(pet.Id))
                {
                    WorldSystem.Instance.NpcMgr.RemoveNpc(pet.Id);
                    Kernel.GameSystem.DestroyGameObject(pet.Id);
                }
                else
                {
                    WorldSystem.Instance.NpcMgr.RemoveNpc(pet.Id);
                }

            }

            ListCache<PetsInfo>.Release(ref pets);

            AIPetMachineMgr.Instance.OnClear();
        }

        private void checkOpenState()
        {
            if (_cleanCount > 0)
                _state = CleanType.CLOSE;
        }

        /// <summary>
        /// Spends one unit and reports exhaustion: at 1 it drops to 0 and returns true, and at 0 it
        /// stays 0 and still returns true.
        /// </summary>
        private bool refreshCleanCount()
        {
            if (_cleanCount > 0)
                _cleanCount--;

            return _cleanCount <= 0;
        }

    }
