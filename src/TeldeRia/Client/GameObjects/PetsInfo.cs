/*
 * Describes a pet as a character and manages every pet on the client. PetsManager keeps live pets
 * in a dictionary keyed by the monster data's RoleID and recycles finished PetsInfo objects
 * through a bounded queue. Adding a pet first evicts any pet with the same master, then takes a
 * pooled or new PetsInfo and fills it from the pet data, the monster data and the monster config
 * node. Removing a pet destroys its game object, drops its network events, clears the world target
 * if it pointed at the pet and returns the info to the pool. Egg helpers compute remaining hatch
 * time, and two methods show or hide pet objects according to system settings.
 */
using System.Collections.Generic;
using TeldeRia.Client.Kernel;
using TeldeRia.Common;
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;
using TeldeRia.Util;
using UnityEngine;

namespace TeldeRia.Client.GameObjects {
    [System.Serializable]
    public class PetsInfo : NKCharacterInfo {
        private int m_RoleID;
        private int m_PetID;
        private int m_PetLevel;
        private PetClientData m_rolePetData;
        private MonsterData m_PetMonsterdata;
        public int lockTargetID;
        private float m_Scale;
        private int m_BornAnimTimeMs;
        protected List<string> m_EmptyNamesList;
        private CombatStatisticInfo m_CombatStatisticInfo;
        private int m_DeadSkillId;

        /// <summary>
        /// Storing itself as the cast pet info lets code holding the base character type get back
        /// this PetsInfo; the combat statistics are bound to this instance for its whole life,
        /// including reuse from the pool.
        /// </summary>
        public PetsInfo(int id)
            : base(id) {
            m_CastRolePetInfo = this;
            m_CombatStatisticInfo = new CombatStatisticInfo(this);
        }


        public int RoleID
        {
            get { return m_RoleID; }
            set { m_RoleID = value; }
        }

        public int PetId
        {
            get { return m_PetID; }
            set { m_PetID = value; }
        }

        public int PetLevel
        {
            get { return m_PetLevel; }
            set { m_PetLevel = value; }
        }

        public PetClientData PetData
        {
            get { return m_rolePetData; }
            set { m_rolePetData = value; }
        }

        public MonsterData PetMonsterData
        {
            get { return m_PetMonsterdata; }
            set { m_PetMonsterdata = value; }
        }

        public float Scale
        {
            get { return m_Scale; }
            set { m_Scale = value; }
        }

        public int BornAnimTimeMs
        {
            get { return m_BornAnimTimeMs; }
        }

        public List<string> EmptyNamesList
        {
            get { return m_EmptyNamesList; }
            set { m_EmptyNamesList = value; }
        }

        public CombatStatisticInfo CombatStatisticInfo
        {
            get { return m_CombatStatisticInfo; }
            set { m_CombatStatisticInfo = value; }
        }

        public Client.Entity.PetsView View
        {
            get { return this.m_view as Client.Entity.PetsView; }
        }

        /// <summary>
        /// Used when a pooled object is reused: the pet's Id becomes the role id, not the pet
        /// database id, and the movement mode is reset to walking.
        /// </summary>
        internal void InitId(int id, int roleid) {
            this.PetId = id;
            this.RoleID = roleid;
            this.Id = RoleID;
            this.IsPet = true;
            this.MovementStateInfo.MovementMode = MovementMode.Walk;
        }

        /// <summary>
        /// Returns a pooled pet to an empty state, with a pet id of -1 and zero HP and level. The
        /// sound and action lists get new empty lists rather than being cleared, because
        /// LoadPetData stores the config node's own lists in these fields, and clearing them would
        /// empty the shared config data.
        /// </summary>
        public void Reset() {
            this.ResetCharacterInfo();
            this.PetMonsterData = null;
            this.LinkId = 0;
            this.RoleID = 0;
            this.PetData = null;
            this.Name = string.Empty;
            this.m_PetID = -1;
            this.m_Hp = 0;
            this.m_PetLevel = 0;
            this.m_GetUpSkill = 0;
            this.m_MoveAudio = new List<string>();
            this.m_HitSounds = new List<string>();
            this.m_DieSound = null;
            this.MoveAudio = new List<string>();
            this.ReleaseTime = 0;
            this.SelectRadius = 0f;
            this.ActionList = new List<int>();
        }

        /// <summary>
        /// Fills the pet from the server monster data and the monster config node found by
        /// ExtensionID. The node is dereferenced without a check, so an ExtensionID missing from
        /// the config throws here.
        /// </summary>
        public void LoadPetData(PetClientData cudata, MonsterData monsterData) {
            this.LinkId = monsterData.ExtensionID;
            this.RoleID = monsterData.RoleID;
            this.IsPet = true;
            MonsterNode node = DataTableManager.Get<ConfigMonsters>().GetMonsterXmlNodeByID(monsterData.ExtensionID);
            this.PetData = cudata;
            this.PetMonsterData = monsterData;
            this.Name = GameGlobal.GetLang(cudata.PetName);
            this.MoveSpeed = 1f;
            this.Model = node.ResName;
            this.m_HpMAX = (int)monsterData.MaxLifeV;
            this.m_PetID = monsterData.PetDBID;
            this.m_Hp = (int)monsterData.LifeV;
            this.m_PetLevel = monsterData.Level;
            this.m_GetUpSkill = node.GetUpSkill;
            this.m_MoveAudio = node.MoveAudio;
            this.m_HitSounds = node.HitSound;
            this.m_DieSound = node.DieSound;
            this.MoveAudio = node.MoveAudio;
            this.ReleaseTime = node.ReleaseTime;
            this.SelectRadius = node.SelectRadius;
            this.ActionList = node.ActionId;
            // The null check sits in the loop condition, so a pet with no PetSkills list simply
            // gets no skills from the server.
            for (int i = 0; monsterData.PetSkills != null && i < monsterData.PetSkills.Count; i++) {
                SkillInfo skillInfo = new SkillInfo(monsterData.PetSkills[i], 0);
                this.SkillStateInfo.AddSkill(skillInfo);
            }
            // The death skill and the get-up skill are added only when configured (greater than 0)
            // and not already among the server skills, so a skill present in both places is never
            // added twice.
            if (node.DeadSkill > 0) {
                if (this.SkillStateInfo.GetSkillInfoById(node.DeadSkill) == null) {
                    SkillInfo skillInfo2 = new SkillInfo(node.DeadSkill, 0);
                    this.SkillStateInfo.AddSkill(skillInfo2);
                }
                this.m_DeadSkillId = node.DeadSkill;
            }
            if (node.GetUpSkill > 0) {
                if (this.SkillStateInfo.GetSkillInfoById(node.GetUpSkill) == null) {
                    SkillInfo skillInfo2 = new SkillInfo(node.GetUpSkill, 0);
                    this.SkillStateInfo.AddSkill(skillInfo2);
                }
                this.m_GetUpSkill = node.GetUpSkill;
            }
            // HP ends at the pet data's MaxHP rather than the LifeV stored above; AddPet later
            // overwrites it again with LifeV.
            this.Hp = this.PetData.MaxHP;
        }
    }

    public sealed class PetsManager {
        public DamageDelegation OnDamage;
        public GainMoneyDelegation OnGainMoney;
        public RageDelegation OnRage;
        /// <summary>
        /// m_NextInfoId is reset to this start value.
        /// </summary>
        private const int c_StartId = 1;
        private const int c_MaxIdNum = 19999;

        private SceneContextInfo m_SceneContext;

        /// <summary>
        /// Live pets keyed by the monster data's RoleID, as AddPet stores them.
        /// </summary>
        private Dictionary<int, PetsInfo> m_RolePets = new Dictionary<int, PetsInfo>();

        /// <summary>
        /// Recycled PetsInfo objects; RecycleRolePetInfo stops adding once the count reaches
        /// m_RolePetPoolSize.
        /// </summary>
        private Queue<PetsInfo> m_UnusedRoles = new Queue<PetsInfo>();

        private int m_RolePetPoolSize = 1024;

        private int m_NextInfoId = c_StartId;

        /// <summary>
        /// poolSize caps how many recycled pet infos are kept; extra ones are simply not queued.
        /// </summary>
        public PetsManager(int poolSize) {
            m_RolePetPoolSize = poolSize;
        }

        public Dictionary<int, PetsInfo> RolePets {
            get { return m_RolePets; }
        }

        public void SetSceneContext(SceneContextInfo context) {
            m_SceneContext = context;
        }
        /// <summary>
        /// Returns null when no pet is registered under the id.
        /// </summary>
        public PetsInfo GetRolePetInfo(int id) {
            PetsInfo rolePet = null;
            m_RolePets.TryGetValue(id, out rolePet);
            return rolePet;
        }
        /// <summary>
        /// 修改人物名字
        /// </summary>
        /// <param name="id"></param>
        /// <param name="name"></param>
        public void UpdatePetName(int id, string name) {
            // Unknown ids are ignored, as in UpdatePetLevel.
            if (m_RolePets.ContainsKey(id)) {
                m_RolePets[id].Name = name;
            }
        }

        public void UpdatePetLevel(int id, int level) {
            if (m_RolePets.ContainsKey(id)) {
                m_RolePets[id].PetLevel = level;
            }
        }

        /// <summary>
        /// Uses the dictionary indexer, so a RoleID with no registered pet throws
        /// KeyNotFoundException.
        /// </summary>
        public void UpdatePetHP(MonsterData monsterData) {
            PetsInfo petInfo = m_RolePets[monsterData.RoleID];
            petInfo.Hp = (int)monsterData.LifeV;
            petInfo.HpMAX = (int)monsterData.MaxLifeV;
        }

        /// <summary>
        /// Enforces one pet per master: the first stored pet whose monster data has the same
        /// MasterRoleID is removed before the new one is built. The break is required because
        /// RemovePet changes m_RolePets, and continuing the foreach after that would throw. Every
        /// stored pet must have PetMonsterData set, since it is read without a null check.
        /// </summary>
        public PetsInfo AddPet(PetClientData petdata, MonsterData monsterData) {
            foreach (var v in m_RolePets.Values) {
                if (v.PetMonsterData.MasterRoleID == monsterData.MasterRoleID) {
                    this.RemovePet(v.RoleID);
                    break;
                }
            }
            {
                PetsInfo petInfo = NewRolePetInfo(petdata, monsterData);
                petInfo.LoadPetData(petdata, monsterData);
                petInfo.SceneContext = m_SceneContext;
                petInfo.Hp = (int)monsterData.LifeV;
                petInfo.HpMAX = (int)monsterData.MaxLifeV;
                petInfo.IsPet = true;
                // A pet already stored under the same RoleID is replaced, not duplicated.
                if (m_RolePets.ContainsKey(monsterData.RoleID)) {
                    m_RolePets[monsterData.RoleID] = petInfo;
                } else {
                    m_RolePets.Add(monsterData.RoleID, petInfo);
                }
                return petInfo;
            }
        }

        /// <summary>
        /// The game object is destroyed by id first, whether or not the dictionary knows the pet. A
        /// pet with a view also clears the world target when that target is this pet, and drops its
        /// AI state machine. An id with no stored pet still has its network events removed by pet
        /// id.
        /// </summary>
        public void RemovePet(int id) {
            GameSystem.DestroyGameObject(id);
            PetsInfo petInfo = this.GetRolePetInfo(id);
            if (petInfo != null) {
                int playerId = petInfo.OwnerId;
                NDKPetSpore.Instance.RemoveNetEvent(playerId);
                if (petInfo.View == null) {
                    m_RolePets.Remove(id);
                    this.RecycleRolePetInfo(petInfo);
                } else {
                    if (Scene.WorldSystem.Instance.TragetCharInfo != null) {
                        if (Scene.WorldSystem.Instance.TragetCharInfo.CastRolePetInfo() != null) {
                            if (id == Scene.WorldSystem.Instance.TragetCharInfo.CastRolePetInfo().RoleID) {
                                Scene.WorldSystem.Instance.ClearTargetCharInfo();
                            }
                        }
                    }

                    petInfo.SceneContext = m_SceneContext;
                    m_RolePets.Remove(id);
                    this.RecycleRolePetInfo(petInfo);
                    AIPetMachineMgr.Instance.OnRemovePetStateMachine(id);
                }
            } else {
                NDKPetSpore.Instance.RemoveNetEventBypetid(id);
            }
        }

        public void RemoveAllPets() {
            // Ids are collected first and removed afterwards, because RemovePet edits the
            // dictionary being enumerated. The local player's own pets and pets without a game
            // object are kept.
            List<int> petList = new List<int>();
            Dictionary<int, PetsInfo>.Enumerator pets = this.RolePets.GetEnumerator();
            while (pets.MoveNext()) {
                PetsInfo petInfo = pets.Current.Value;
                if (petInfo != null && petInfo.OwnerId != Scene.WorldSystem.Instance.PlayerSelfId && petInfo.GameObj != null) {
                    petList.Add(petInfo.Id);
                }
            }
            for (int i = 0; i < petList.Count; i++) {
                this.RemovePet(petList[i]);
            }
        }

        /// <summary>
        /// Clears the live pets and the pool without destroying game objects or recycling the
        /// infos.
        /// </summary>
        public void Reset() {
            m_RolePets.Clear();
            m_UnusedRoles.Clear();
            m_NextInfoId = c_StartId;
        }

        /// <summary>
        /// A pooled object is reset and re-identified with the role id, while a new object is built
        /// with the pet database id as its base id.
        /// </summary>
        private PetsInfo NewRolePetInfo(PetClientData petdata, MonsterData monsterData) {
            PetsInfo petInfo = null;
            if (m_UnusedRoles.Count > 0) {
                petInfo = m_UnusedRoles.Dequeue();
                petInfo.Reset();
                petInfo.InitId(petdata.DbID, monsterData.RoleID);
            } else {
                petInfo = new PetsInfo(petdata.DbID);
            }

            return petInfo;
        }

        /// <summary>
        /// Before the info is reset and queued, the foot effect child object found by name is
        /// deactivated so a reused pet does not show it. When the pool is full, the info is not
        /// queued.
        /// </summary>
        private void RecycleRolePetInfo(PetsInfo petinfo) {
            if (petinfo != null && m_UnusedRoles.Count < m_RolePetPoolSize) {
                GameObject footEffect = GameUtility.FindGameObjectByName(petinfo.GameObj, "quan.unity3d");
                if (footEffect != null) {
                    footEffect.gameObject.SetActive(false);
                }
                petinfo.Reset();
                m_UnusedRoles.Enqueue(petinfo);
            }
        }
        public bool HasPet(int id) {
            return m_RolePets.ContainsKey(id);
        }
        #region 宠物卵   
        /// <summary>
        /// An item counts as a pet egg only when it carries egg info and its goods config node has
        /// category 833 or 834; a missing node gives false.
        /// </summary>
        public bool IsPetGoods(GoodsData goodsData) {
            if (goodsData == null || goodsData.petEggInfo == null) {
                return false;
            }
            GoodNode gn = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(goodsData.GoodsID);
            if (gn == null) {
                return false;
            }
            if (gn.Categoriy == 833 || gn.Categoriy == 834) {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Returns 0 for non-eggs or a zero EggCreateTime. Otherwise, for example, an EggCreateTime
        /// of 1,005,000 and a corrected local tick of 1,000,000 give 5000 × 0.001 = 5. A time
        /// already passed is clamped to 0.
        /// </summary>
        public int GetTimePetHatching(GoodsData goodsData) {
            int second = 0;
            if (!IsPetGoods(goodsData)) {
                return second;
            }
            if (goodsData.petEggInfo == null) {
                return second;
            }
            if (goodsData.petEggInfo.EggCreateTime == 0) {
                return second;
            }
            second = (int)((goodsData.petEggInfo.EggCreateTime - Util.TimeManager.GetCorrectLocalTimeTick()) * 0.001f);
            return second > 0 ? second : 0;
        }

        #endregion   
        /// <summary>
        /// Other players' pets are hidden when ShowRoleCount is 0 or HidePet is set, and shown
        /// otherwise. The local player's pets are skipped and keep their current state.
        /// </summary>
        public void SetOtherPetState() {
            bool petState = true;
            if (GameGlobal.Data.SysSetting.ShowRoleCount == 0) {
                petState = false;
            }
            if (GameGlobal.Data.SysSetting.HidePet) {
                petState = false;
            }
            var petLis = this.RolePets.GetEnumerator();
            while (petLis.MoveNext()) {
                PetsInfo pet = petLis.Current.Value;
                if (pet.OwnerId == Scene.WorldSystem.Instance.PlayerSelfId) {
                    continue;
                }
                if (pet == null || pet.GameObj == null) {
                    continue;
                }
                pet.GameObj.SetActive(petState);
            }
        }

        /// <summary>
        /// Unlike SetOtherPetState, a ShowRoleCount of 0 hides this pet even when it belongs to the
        /// local player, while HidePet hides only other players' pets.
        /// </summary>
        public void SetOneState(PetsInfo pet) {
            bool petState = true;
            if (GameGlobal.Data.SysSetting.ShowRoleCount == 0) {
                petState = false;
            }
            if (GameGlobal.Data.SysSetting.HidePet) {
                if (pet != null && pet.OwnerId != Scene.WorldSystem.Instance.PlayerSelfId) {
                    petState = false;
                }
            }
            if (pet != null && pet.GameObj != null) {
                pet.GameObj.SetActive(petState);
            }
        }
    }
}
