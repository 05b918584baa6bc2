/*
 * Holds the runtime data of one NPC or monster on top of NKCharacterInfo. LoadData fills it from a
 * MonsterData record and the ConfigMonsters node that record points to, skills included.
 * LoadNpcData fills a smaller set of fields from a ConfigNPCs node. Reset returns selected fields
 * to their defaults so the instance can be loaded again. Most other members are plain properties
 * over the fields declared here.
 */
using System;
using System.Collections.Generic;
using TeldeRia.Client.Entity;
using UnityEngine;
using TeldeRia.Client;
using TeldeRia.Common.Manager;
using TeldeRia.Common.Resource;
using TeldeRia.Common.Data;
using TeldeRia.Client.Scene;
using TeldeRia.Common;
using TeldeRia.Util;
using TeldeRia.Common.Enum;

namespace TeldeRia.Client.GameObjects
{
    // 此类型仅用于Npc运行
    [Serializable]
    public class NpcInfo : NKCharacterInfo
    {

        /// <summary>
        /// Stores this instance in the base's m_CastNpcInfo field, in addition to passing the id to
        /// the base constructor.
        /// </summary>
        public NpcInfo(int id)
            :base(id)
        {
            m_CastNpcInfo = this;
        }

        #region basic data
        /// <summary>
        /// Uses an as cast, so it is null whenever m_view is not an NpcView.
        /// </summary>
        public NpcView View
        {
            get
            {
                return m_view as NpcView;
            }
        }
        
        /// <summary>
        /// Null until LoadData finds a ConfigMonsters node; neither Reset nor LoadNpcData assigns
        /// it.
        /// </summary>
        public MonsterNode Node
        {
            get
            {
                return m_monsterNode;
            }
        }


        public float OriginFace { get; set; }
        public MonsterNode m_monsterNode;
        public NPCInfoNode m_NPCInfoNode;
        public NPCRole npcRole;
        /// <summary>
        /// The record passed to LoadData, kept even when its config node is missing; Reset sets it
        /// back to null.
        /// </summary>
        TeldeRia.Common.Data.MonsterData monster_Data;

        public TeldeRia.Common.Data.MonsterData Monster_Data
        {
            get
            {
                return monster_Data;
            }
        }
        
        int m_NpcType;
        int m_NpcFigure;
        /// <summary>
        /// Starts at 1 and is overwritten by the Scale of whichever config node is loaded.
        /// </summary>
        float m_Scale = 1f;

        bool m_CanMove = true;
        bool m_CanRotate = true;
        bool m_CanHitMove = true;
        bool m_IsArenaPartner;

        float m_OriginPushSpd;
        int m_DropMoney;
        /// <summary>
        /// -1 at start and after Reset; apart from those, only the SummonOwnerId setter writes it.
        /// </summary>
        int m_SummonOwnerId = -1;
        bool m_IsSimulateMove = false;
        int m_CreatorId;
        /// <summary>
        /// -1 at start and after Reset; apart from those, only the LifeEndTime setter writes it.
        /// </summary>
        long m_LifeEndTime = -1;
        long m_BornTime;
        int m_BornAnimTimeMs;
        bool m_NeedDelete;
        public bool isNeedGuide;
        public GameObject GuideObj;
        public bool isMonsterActive;
        public long createTick;
        bool m_IsAttachControler;
        string m_AttachNodeName = string.Empty;
        bool m_IsTaunt;
        long m_MeetEnemyStayTime;
        long m_MeetEnemyWalkTime;
        /// <summary>
        /// Defaults to true and is not touched by Reset, so a reused instance keeps its last value.
        /// </summary>
        bool m_FollowSummonerDead = true;
        bool _usingFxProEffect;
        int m_DeadSkillId;
        int m_SignForSkill;
        string m_TauntSound = string.Empty;
        bool m_IsSuppressedByFightingScore;

        #endregion
        #region properties

        public float Scale { get { return m_Scale; } }

        public bool CanHitMove { get { return m_CanHitMove; } }

        public bool CanRotate
        {
            get
            {
                return m_CanRotate;
            }
        }
        public bool IsAttachControler
        {
            get
            {
                return m_IsAttachControler;
            }
            set
            {
                // The setter stores the given value.
                m_IsAttachControler = value;
            }
        }
        public string AttachNodeName 
        {
            get
            {
                return m_AttachNodeName;
            }
        }
        public int DropMoney
        {
            get 
            {
                return m_DropMoney;
            }
            set
            {
                m_DropMoney = value;
            }
        }

        public int SummonOwnerId
        {
            get 
            {
                return m_SummonOwnerId; 
            }
            set
            {
                m_SummonOwnerId = value;
            }        
        }

        public bool IsSimulateMove
        {
            get 
            {
                return m_IsSimulateMove;
            }
            set
            {
                m_IsSimulateMove = value;
            }
        }

        public long LifeEndTime
        {
            get
            {
                return m_LifeEndTime;
            }
            set
            {
                m_LifeEndTime = value;
            }
        }

        public int CreatorId
        {
            get 
            {
                return m_CreatorId;
            }
            set
            {
                m_CreatorId = value;
            }
        }

        public int BornAnimTimeMs
        {
            get 
            {
                return m_BornAnimTimeMs;
            }
        }

        public long BornTime
        {
            get
            {
                return m_BornTime;
            }
            set
            {
                m_BornTime = value;
            }
        }
        public bool IsBorning { get; set; }
        public bool IsTaunt
        {
            get
            {
                return m_IsTaunt;
            }
            set
            {
                m_IsTaunt = value;
            }
        }

        /// <summary>
        /// 是否是需要删除的npc（用于删除不触发死亡状态机但是需要删除的npc）
        /// </summary>
        public bool NeedDelete
        {
            get
            {
                return m_NeedDelete;
            }
            set
            {
                m_NeedDelete = value;
            }
        }

        public long MeetEnemyStayTime
        {
            get
            {
                return m_MeetEnemyStayTime;
            }
            set
            {
                m_MeetEnemyStayTime = value;
            }
        }
        public long MeetEnemyWalkTime
        {
            get
            {
                return m_MeetEnemyWalkTime;
            }
            set
            {
                m_MeetEnemyWalkTime = value;
            }
        }
        public int NpcType { get { return m_NpcType; } }

        public int NpcFigure { get { return m_NpcFigure; } }

        public bool IsArenaPartner
        {
            get { return m_IsArenaPartner; }
            set { m_IsArenaPartner = value; }
        }

        public bool FollowSummonerDead
        {
            get
            {
                return m_FollowSummonerDead;
            }
            set
            {
                m_FollowSummonerDead = value;
            }
        }

        public int SignForSkill 
        {
            get
            {
                return m_SignForSkill;
            }
            set
            {
                m_SignForSkill = value;
            }
        }

        public int DeadSkillId
        {
            get
            {
                return m_DeadSkillId;
            }
        }

        public string TauntSound 
        {
            get
            {
                return m_TauntSound;
            }
        }

        public bool IsSuppressedByFightingScore 
        {
            get
            {
                return m_IsSuppressedByFightingScore;
            }
        }
        #endregion

        /// <summary>
        /// Changes only Id; loaded config data and skills stay as they are.
        /// </summary>
        public void InitId(int id)
        {
            Id = id;
        }

        /// <summary>
        /// Restores only the fields listed below, then calls ResetCharacterInfo. Private fields
        /// such as m_NpcType, m_Scale, m_DeadSkillId and m_FollowSummonerDead keep their values
        /// until a later load overwrites them.
        /// </summary>
        public void Reset()
        {
            if (ObjInfo != null)
            {
                // ObjInfo may be null, so the path-finding flag is turned off only when it exists.
                ObjInfo.IsAutoFindRoadControl = false;
            }
            monster_Data = null;
            m_NeedDelete = false;
            m_SummonOwnerId = -1;
            m_IsSimulateMove = false;
            _usingFxProEffect = false;
            m_LifeEndTime = -1;
            ResetCharacterInfo();
        }

        /// <summary>
        /// True only when m_NpcType, compared as an int, equals one of the six MonsterType values
        /// listed.
        /// </summary>
        public bool IsCombatNpc()
        {
            return (m_NpcType == (int)MonsterType.Combat ||
                m_NpcType == (int)MonsterType.PassiveCombat ||
                m_NpcType == (int)MonsterType.WarriorCombat ||
                m_NpcType == (int)MonsterType.ArcherCombat ||
                m_NpcType == (int)MonsterType.WallTurret ||
                m_NpcType == (int)MonsterType.FriendlySummon);
        }

        /// <summary>
        /// data.ExtensionID serves as both the new LinkId and the ConfigMonsters key. When no node
        /// is found, only LinkId, monster_Data and m_monsterNode (set to null) change, and no
        /// skills are added. When a node is found, name, stiffness, sounds, model, effects, actions
        /// and skills come from it.
        /// </summary>
        public void LoadData(TeldeRia.Common.Data.MonsterData data)
        {
            int id = data.ExtensionID;
            LinkId = id;
            this.monster_Data = data;
            MonsterNode node = DataTableManager.Get<ConfigMonsters>().GetMonsterXmlNodeByID(id);
            m_monsterNode = node;
            if (node != null)
            {
                Name = node.SName;
                // Cross2StandTime here and MoveSpeed below are fixed values, not read from the
                // node.
                Cross2StandTime = 0.1f;
                m_NpcType = node.MonsterType;
                m_NpcFigure = node.NpcFigure;
                m_Range = node.monsterrange;
                m_Scale = node.Scale;
                m_CauseStiff = node.CauseStiff;
                m_AcceptStiff = node.AcceptStiff;
                m_AcceptStiffEffect = node.AcceptStiffEffect;
                m_BornAnimTimeMs = node.BornAnimTime;
                m_HitSounds = node.HitSound;
                m_DieSound = node.DieSound;
                MoveAudio = node.MoveAudio;
                ReleaseTime = node.ReleaseTime;
                MoveSpeed = 1f;
                Model = node.ResName;
                BornEffect = node.BornEffect;
                BornEffectTime = node.BornEffectTime;
                ActionList = node.ActionId;
                List<int> skillListData = node.SkillList;
                // A transfiguration replaces both the skill list and ActionList, but only when its
                // node exists and has at least one skill; with an empty list, the monster's own
                // skills and actions stay. For example, a SkillList of 101 and 102 with a
                // transfiguration listing only 201 adds skill 201 alone.
                if(data.MonsterTransfiguration != null)
                {
                    MonsterTransfigurationNode transNode = DataTableManager.Get<ConfigMonsterTransfiguration>().GetNodeById(data.MonsterTransfiguration.ID);
                    if (transNode != null && transNode.skillIds.Count > 0)
                    {
                        skillListData = transNode.skillIds;
                        ActionList = transNode.ActionId;
                    }
                }
                // Each listed skill is added with 0 as the second SkillInfo argument; this loop
                // removes no skill added earlier.
                for (int i = 0; i < skillListData.Count; i++)
                {
                    SkillInfo info = new SkillInfo(skillListData[i], 0);
                    SkillStateInfo.AddSkill(info);
                }

                // The death skill is added only if SkillStateInfo does not already hold it, so a
                // DeadSkill of 500 that is also in the skill list is registered once;
                // m_DeadSkillId is set either way. A DeadSkill of 0 or less leaves m_DeadSkillId
                // unchanged.
                if (node.DeadSkill > 0)
                {
                    if (SkillStateInfo.GetSkillInfoById(node.DeadSkill) == null)
                    {
                        SkillInfo info = new SkillInfo(node.DeadSkill, 0);
                        SkillStateInfo.AddSkill(info);
                    }
                    m_DeadSkillId = node.DeadSkill;
                }
                // The get-up skill follows the same rule and sets the base's m_GetUpSkill.
                if (node.GetUpSkill > 0)
                {
                    if (SkillStateInfo.GetSkillInfoById(node.GetUpSkill) == null)
                    {
                        SkillInfo info = new SkillInfo(node.GetUpSkill, 0);
                        SkillStateInfo.AddSkill(info);
                    }
                    m_GetUpSkill = node.GetUpSkill;
                }
            }
        }

        /// <summary>
        /// Sets only the model, the scale, the two GuaJie fields and a fixed m_NpcType of 1 from
        /// ConfigNPCs. m_monsterNode, monster_Data and skills are left as they were. When no node
        /// is found, only LinkId and m_NPCInfoNode (set to null) change.
        /// </summary>
        public void LoadNpcData(int resId)
        {
            LinkId = resId;
            NPCInfoNode node = DataTableManager.Get<ConfigNPCs>().GetNPCVOByID(resId);
            m_NPCInfoNode = node;
            if (node != null)
            {
                Model = node.ResName;
                m_NpcType = 1;
                m_Scale = node.Scale;
                m_GuaJieDian = node.GuaJieDian;
                m_GuaJieTeXiao = node.GuaJieTeXiao;
            }
        }
    }
   
}
