/*
 * Describes a player role as a character on the client. LoadData fills model, sounds, actions and
 * view settings from the player config node chosen by resource id, then rebuilds the skill list
 * from that node. Skill levels come from the local role's saved skill data only when this role is
 * the local role, and cooldown end times come from the stored auto-fight table. CurrentState,
 * NextState and ChangMapData hold the role's pending state change and map change.
 */
using System.Collections.Generic;
using TeldeRia.Client.Entity;
using TeldeRia.Common;
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;
using TeldeRia.Util;

//客户端使用

namespace TeldeRia.Client.GameObjects {
    public class RoleInfo : NKCharacterInfo {
        protected List<string> m_EmptyNamesList;

        /// <summary>
        /// 职业
        /// </summary>
        protected int m_Occupation;

        private CombatStatisticInfo m_CombatStatisticInfo;
        public int lockTargetID;
        private RoleData m_roleData;

        /// <summary>
        /// 客户端状态
        /// </summary>
        public RoleState CurrentState;
        /// <summary>
        /// 准备切换的状态
        /// </summary>
        public RoleState NextState;

        public ChangeMapData ChangMapData;

        public string m_strCombiePartsName = string.Empty;

        /// <summary>
        /// Storing itself as the cast role info lets code holding the base character type get back
        /// this RoleInfo.
        /// </summary>
        public RoleInfo(int id)
            : base(id) {
            m_CastRoleInfo = this;
            m_CombatStatisticInfo = new CombatStatisticInfo(this);
        }

        public enum RoleState {
            None, 
            ShangMa, 
            XiaMa,
            ChuanSong
        }

        public List<string> EmptyNamesList
        {
            get { return m_EmptyNamesList; }
            set { m_EmptyNamesList = value; }
        }

        /// <summary>
        /// RoleData, when present, overrides the stored value; the setter writes only the fallback
        /// field, so a value set here is not returned while RoleData is non-null.
        /// </summary>
        public int Occupation
        {
            get
            {
                if (RoleData != null)
                {
                    return RoleData.Occupation;
                }
                else
                {
                    return m_Occupation;
                }
            }
            set { m_Occupation = value; }
        }

        public CombatStatisticInfo CombatStatisticInfo
        {
            get { return m_CombatStatisticInfo; }
            set { m_CombatStatisticInfo = value; }
        }

        public RoleView View
        {
            get { return this.m_view as RoleView; }
        }

        public RoleData RoleData
        {
            get { return m_roleData; }
            set { m_roleData = value; }
        }
        internal void InitId(int id) {
            this.m_Id = id;
        }

        /// <summary>
        /// Also resets the combat statistics, which stay bound to this role.
        /// </summary>
        public void Reset() {
            this.ResetCharacterInfo();
            this.CombatStatisticInfo.Reset(this);
        }

        /// <summary>
        /// sexindex 0 picks the male model field and any other value picks the female one. HP
        /// starts at a fixed 1000. When the config has no node for resId, only LinkId changes and
        /// an error is logged.
        /// </summary>
        public void LoadData(int resId, int level=-1, int sexindex = 0) {
            LinkId = resId;
            PlayerNode PlayerData = DataTableManager.Get<ConfigPlayer>().GetPlayerXmlNodeByID(resId);
            if (PlayerData != null) {
                Name = PlayerData.Name;
                if (sexindex == 0) {
                    Model = PlayerData.m_Model;
                }
                else {
                    Model =PlayerData.f_Model;
                }
                MoveSpeed = 1f;
                Occupation = PlayerData.Occupation;
                ActionList = PlayerData.ActionId;
                m_Combat2IdleSkill = PlayerData.m_Combat2IdleSkill;
                m_Cross2RunTime    = PlayerData.Cross2RunTime;
                m_Cross2StandTime  = PlayerData.Cross2StandTime;
                m_EmptyNamesList   = PlayerData.EmptyNamesList;
                m_GetUpSkill = PlayerData.m_GetUpSkill;
                m_MoveAudio = PlayerData.m_MoveAudio;
                m_HitSounds = PlayerData.HitSound;
                m_DieSound = PlayerData.DieSound;
                MoveAudio = PlayerData.m_MoveAudio;
                ReleaseTime = PlayerData.ReleaseTime;
                Rage = PlayerData.ViewRange;
                SelectRadius = PlayerData.SelectRadius;
                Hp = 1000;
                // Must come after LinkId is set, because ResetSkillInfos looks up the config node
                // by LinkId.
                this.ResetSkillInfos();
            }
            else {
                LogSystem.Error("load playernode{0} error,not have playernode", resId);
            }
        }
        /// <summary>
        /// Rebuilds the skills from scratch: pre-skills go through initSkillInfo to get the role's
        /// level and cooldown, and fixed skills are added with their configured ids unchanged. The
        /// node is dereferenced without a check, so LinkId must name an existing player node.
        /// </summary>
        public void ResetSkillInfos() {
            this.SkillStateInfo.m_SkillList.Clear();
            //重新将人物技能ID加入SkillStateInfo列表中。
            PlayerNode PlayerData = DataTableManager.Get<ConfigPlayer>().GetPlayerXmlNodeByID(this.LinkId);

            if (this.SkillStateInfo.m_SkillList.Count <= 0) {
                for (int i = 0; i < PlayerData.PreSkillList.Count; i++) {
                    SkillInfo skillInfo = initSkillInfo(PlayerData.PreSkillList[i]);
                    this.SkillStateInfo.AddSkill(skillInfo);
                }
                for (int i = 0; i < PlayerData.FixedSkillList.Count; i++) {
                    this.SkillStateInfo.AddSkill(new SkillInfo(PlayerData.FixedSkillList[i], 1));
                }
            }
        }
        /// <summary>
        /// A full skill id is the base skill times 1000 plus a level. For example, 12003 gives base
        /// skill 12; if the local role's saved skill data lists skill 12 at level 4, the result is
        /// 12004. Any other role gets level 1. A skill missing from the auto-fight cooldown table
        /// gets a cooldown end time of 0.
        /// </summary>
        private SkillInfo initSkillInfo(int fullskllid) {
            int realSkill = (fullskllid) / 1000;
            int skillLevel = 1;
            if (this.m_Id == GameGlobal.Data.RoleID && GameGlobal.IsRoleExist() && GameGlobal.Data.roleData.SkillDataList != null) {
                SkillData sk= GameGlobal.Data.roleData.SkillDataList.Find(x => x.SkillID == realSkill);
                if(sk!=null)
                {
                    skillLevel = sk.SkillLevel;                   
                }
            }
            float skillCdEndTime=0;
            GameGlobal.Data.m_AutoFightSkillCdEndTime.TryGetValue(realSkill,out skillCdEndTime);
            fullskllid = realSkill * 1000 + skillLevel;
            SkillInfo info = new SkillInfo(fullskllid, 1);
            info.m_CDEndTime = skillCdEndTime;
            return info;
        }
    }
}
