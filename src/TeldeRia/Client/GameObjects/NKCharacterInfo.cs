/*
 * NKCharacterInfo keeps one character's runtime state, and the file adds delegate and enum types
 * used around characters. Update drives a character each frame: impacts tick first, then each buff
 * ticks and inactive ones with data are dropped, then the skill controller runs. Hit stun pairs
 * BeHitState, which sets a local-time deadline and the Stiffness bit in the state flag, with
 * BeHitTick, which must be called to clear them. IsBeHitState and IsUnderControl read that flag.
 * AddBuff refreshes a held buff id instead of adding it twice, and ResetCharacterInfo blanks the
 * state so the object can be reused.
 */
using ScriptRuntime;
using UnityEngine;
using TeldeRia.Client.GameObjects;
using GameModule.Skill;
using GameModule.Impact;
using ImpactSystem;
using TeldeRia.Common;
using System.Collections.Generic;
using TeldeRia.Client.Kernel;
using TeldeRia.Client.Skill;
using TeldeRia.Common.Data;
using TeldeRia.Common.Enum;
using TeldeRia.Common.Manager;
using TeldeRia.Util;

namespace TeldeRia.Client.GameObjects
{
    /// <summary>
    /// What roles, NPCs and pets share: identity, table data, hit points, buffs, movement, skill
    /// state and the view that shows the character in the scene.
    /// </summary>
    public class NKCharacterInfo
    {
        protected int m_Id;
        internal TeldeRia.Client.Entity.CharacterView m_view;
        protected RoleInfo m_CastRoleInfo;
        protected NpcInfo m_CastNpcInfo;
        protected PetsInfo m_CastRolePetInfo;
        /// <summary>
        /// Created once with the object and never replaced; ResetCharacterInfo resets them in
        /// place.
        /// </summary>
        private MovementStateInfo m_MovementStateInfo = new MovementStateInfo();
        private SkillStateInfo m_SkillStateInfo = new SkillStateInfo();

        public int LinkId;
        public string Name = string.Empty;
        public string Model = string.Empty;
        public float MoveSpeed = 1f;
        public List<int> ActionList = new List<int>();
        public int m_Combat2IdleSkill;
        public float m_Cross2RunTime;
        public float m_Cross2StandTime;
        public int m_GetUpSkill;
        public List<string> m_MoveAudio = new List<string>();
        public List<string> m_HitSounds = new List<string>();
        public string m_DieSound;
        public List<string> MoveAudio = new List<string>();
        public long ReleaseTime;
        public float Rage;
        public float SelectRadius;
        public float m_Range;
        public bool m_CauseStiff;
        public bool m_AcceptStiff;
        public bool m_AcceptStiffEffect;
        public string BornEffect;
        public long BornEffectTime;
        public string m_GuaJieDian;
        public string m_GuaJieTeXiao;
        public int m_Hp;
        public int m_HpMAX;
        public int Energy;
        public int EnergyMAX;
        public bool IsPet;
        /// <summary>A pet's master, -1 for none.</summary>
        public int OwnerId = -1;
        public int CampId;
        public int UnitId;
        public long DeadTime;
        public bool UltraArmor;
        public float LastFightTime;
        public UnityEngine.Vector3 WaitMove;
        /// <summary>
        /// Local-time deadline in ms for the current stun; 0 means none is pending.
        /// </summary>
        private long m_BeHitEndTime;
        public SceneContextInfo SceneContext;
        public List<Buff> m_buffs = new List<Buff>();
        public bool m_IsCompleted;
        public List<GameObject> m_WeaponObjs = new List<GameObject>();
        public Dictionary<Renderer, Material[]> OrignalMeshDic;
        /// <summary>
        /// Bit set of GameCharacterState_Type values joined with OR; any set bit counts as a hit
        /// reaction in IsBeHitState.
        /// </summary>
        private int m_GameStateFlag;

        /// <summary>
        /// Seconds, compared against Time.time in IsFighting.
        /// </summary>
        private const float c_FightKeepTime = 5f;

        public NKCharacterInfo(int id)
        {
            m_Id = id;
        }

        public int Id
        {
            get { return m_Id; }
            set { m_Id = value; }
        }

        public int Hp
        {
            get { return m_Hp; }
            set { m_Hp = value; }
        }

        public int HpMAX
        {
            get { return m_HpMAX; }
            set { m_HpMAX = value; }
        }

        public float Cross2StandTime
        {
            get { return m_Cross2StandTime; }
            set { m_Cross2StandTime = value; }
        }

        public int Combat2IdleSkill
        {
            get { return m_Combat2IdleSkill; }
        }

        /// <summary>
        /// True only when NPC table data has been cast onto this character.
        /// </summary>
        public bool IsNpc
        {
            get { return m_CastNpcInfo != null; }
        }

        public MovementStateInfo MovementStateInfo
        {
            get { return m_MovementStateInfo; }
        }

        public SkillStateInfo SkillStateInfo
        {
            get { return m_SkillStateInfo; }
        }

        /// <summary>Set by the world when it creates the character.</summary>
        public TeldeRia.Client.Skill.SwordManSkillController SkillController { get; set; }

        /// <summary>The scene object of this character's view (the actor id is the character id).</summary>
        public GameObject GameObj
        {
            get { return m_view != null ? GameSystem.Instance.GetGameObject(m_view.Actor) : null; }
        }

        public TeldeRia.Client.Entity.CharacterView View
        {
            get { return m_view; }
        }

        public SharedGameObjectInfo ObjInfo
        {
            get { return m_view != null ? m_view.ObjectInfo : null; }
        }

        /// <summary>Where the scene object stands in the world (also while a view has it lent), or the logic position while there is none.</summary>
        public UnityEngine.Vector3 Pos
        {
            // When there is no scene object, the ScriptRuntime vector from the movement state is
            // copied field by field into a Unity vector.
            get
            {
                GameObject obj = GameObj;
                if (obj != null)
                    return NKRolesSpore.Instance.GetWorldPosition(obj);
                ScriptRuntime.Vector3 pos = m_MovementStateInfo.GetPosition3D();
                return new UnityEngine.Vector3(pos.X, pos.Y, pos.Z);
            }
        }

        public RoleInfo CastRoleInfo()
        {
            return m_CastRoleInfo;
        }

        public NpcInfo CastNpcInfo()
        {
            return m_CastNpcInfo;
        }

        public PetsInfo CastRolePetInfo()
        {
            return m_CastRolePetInfo;
        }

        /// <summary>
        /// Zero or any negative value counts as dead, so overkill damage still reads as dead.
        /// </summary>
        public bool IsDead()
        {
            return m_Hp <= 0;
        }

        public void SetCampId(int campId)
        {
            CampId = campId;
        }

        /// <summary>True while a hit reaction (stiffness, knock-up, knock-down, grab) holds the character.</summary>
        public bool IsBeHitState()
        {
            SharedGameObjectInfo info = ObjInfo;
            // Any set bit counts, not only Stiffness, and so does an impact animation flagged on
            // the shared object info.
            return m_GameStateFlag != 0 || (info != null && info.IsImpactGameAnimation);
        }

        /// <summary>A hit stuns the character for time ms; a big hit also cuts its skill.</summary>
        public void BeHitState(float time, bool isBigHit)
        {
            // Example: local time 10000 and time 350.7 give the deadline 10350, because the cast
            // drops the fraction. A later call replaces the deadline instead of keeping the later
            // of the two.
            m_BeHitEndTime = TimeManager.GetCorrectLocalTime() + (long)time;
            SetGameStateFlag(GameCharacterState_Type.Stiffness, true);
            // Only a big hit cuts the skill, and only when a controller is set.
            if (isBigHit && SkillController != null)
                SkillController.ForceInterruptCurSkill();
        }

        /// <summary>Per-frame: the stun ends once its time has passed.</summary>
        public void BeHitTick()
        {
            // The check uses >=, so the stun ends on the exact deadline. Setting the deadline back
            // to 0 keeps later ticks from clearing the flag again.
            if (m_BeHitEndTime > 0 && TimeManager.GetCorrectLocalTime() >= m_BeHitEndTime)
            {
                m_BeHitEndTime = 0;
                SetGameStateFlag(GameCharacterState_Type.Stiffness, false);
            }
        }

        /// <summary>True while a hit reaction or stun holds the character.</summary>
        public bool IsUnderControl()
        {
            // Either source is enough: an impact control from the skill state or any hit-reaction
            // flag.
            return m_SkillStateInfo.IsImpactControl() || IsBeHitState();
        }

        /// <summary>The death animation waits until the last hit reaction is over.</summary>
        public bool CanPlayDeadAnim()
        {
            // Reads only the impact control, not the hit-reaction flags.
            return !m_SkillStateInfo.IsImpactControl();
        }

        public bool IsSkilling
        {
            get { return m_SkillStateInfo.IsSkillActivated(); }
        }

        /// <summary>True for 5 s after the character last fought.</summary>
        public bool IsFighting()
        {
            // LastFightTime 0 means the character has never fought. Example: LastFightTime 12 and
            // Time.time 16.5 give 4.5 < 5, so it is fighting; at 17 it no longer is.
            return LastFightTime > 0 && Time.time - LastFightTime < c_FightKeepTime;
        }

        /// <summary>Back to the character's own blend times after a skill changed them.</summary>
        public void ResetCross2StandRunTime()
        {
            // Restores both times from the character's own fields into the skill state.
            m_SkillStateInfo.CrossToStandTime = m_Cross2StandTime;
            m_SkillStateInfo.CrossToRunTime = m_Cross2RunTime;
        }

        public bool IsHaveGameStateFlag(GameCharacterState_Type flag)
        {
            // For a flag made of several bits, this is true when any one of them is set.
            return (m_GameStateFlag & (int)flag) != 0;
        }

        public void SetGameStateFlag(GameCharacterState_Type flag, bool set)
        {
            // Example: flags 0b101 with Stiffness 0b100 cleared become 0b001; setting a bit leaves
            // the others alone.
            m_GameStateFlag = set ? (m_GameStateFlag | (int)flag) : (m_GameStateFlag & ~(int)flag);
        }

        /// <summary>Adds the buff, or refreshes the one with the same id; refresh also restarts its effect.</summary>
        public Buff AddBuff(BufferData data, bool refresh = false)
        {
            // Matching is by BufferID, so a second add with the same id reactivates the held buff
            // with the new data.
            Buff buff = m_buffs.Find(b => b.id == data.BufferID);
            if (buff != null)
            {
                buff.Active(data);
                if (refresh && buff.node != null)
                    buff.CheckEffect(buff.node.Effect);
                return buff;
            }
            NodeBuff node = DataTableManager.Get<ConfigBuff>().GetNodeByID(data.BufferID);
            // Without a config node the buff is built from the id and this character's id and then
            // activated; with a node, the constructor gets the data, the node and this character.
            if (node == null)
            {
                buff = new Buff(data.BufferID, m_Id);
                buff.Active(data);
            }
            else
            {
                buff = new Buff(data, node, this);
            }
            m_buffs.Add(buff);
            return buff;
        }

        /// <summary>Shows the effects of the buffs held once the model is there.</summary>
        public void AddBuff()
        {
            // Only really active buffs with a config node get their effect rechecked.
            foreach (Buff buff in m_buffs)
            {
                if (buff.IsRealActive() && buff.node != null)
                    buff.CheckEffect(buff.node.Effect);
            }
        }

        public Buff RemoveBuff(int buffId)
        {
            // Returns the removed buff, or null when no buff with that id is held.
            Buff buff = m_buffs.Find(b => b.id == buffId);
            if (buff != null)
            {
                buff.DisActive();
                m_buffs.Remove(buff);
            }
            return buff;
        }

        public void RemoveAllBuff()
        {
            // Each buff is deactivated before the list is cleared.
            foreach (Buff buff in m_buffs)
                buff.DisActive();
            m_buffs.Clear();
        }

        public bool IsHaveNoSkillBuff()
        {
            // Only really active buffs count, here and in the move check below.
            return m_buffs.Exists(b => b.IsRealActive() && b.IsNoSkillBuff());
        }

        public bool IsHaveNoMoveBuff()
        {
            return m_buffs.Exists(b => b.IsRealActive() && b.IsNoMoveBuff());
        }

        /// <summary>Buffs that stop movement and skills alike (numbness, freezing).</summary>
        public bool IsHaveCantMoveBuff()
        {
            // Numbness and DongJie count whatever their other settings.
            return m_buffs.Exists(b => b.IsRealActive() && (b.m_effectType == Buff.EffectType.Numb || b.m_effectType == Buff.EffectType.DongJie));
        }

        public void PlayAnimation(string animName)
        {
            // Does nothing while there is no view.
            if (m_view != null)
                GameSystem.PlayMecAnimator(m_view.Actor, animName, 0.1f, true);
        }

        /// <summary>Per-frame upkeep: expires buffs, runs the hit reactions and the skill controller.</summary>
        public void Update()
        {
            // Order per frame: impacts, then buffs, then the skill controller.
            ImpactSystem.ImpactSystem.Instance.Tick(this);
            // Walking backwards keeps RemoveAt from skipping the next buff. An inactive buff
            // without bufferData stays in the list.
            for (int i = m_buffs.Count - 1; i >= 0; --i)
            {
                m_buffs[i].Tick();
                if (!m_buffs[i].IsRealActive() && m_buffs[i].bufferData != null)
                    m_buffs.RemoveAt(i);
            }
            if (SkillController != null)
                SkillController.OnTick();
        }

        /// <summary>Back to a blank character before it is pooled or reused.</summary>
        public void ResetCharacterInfo()
        {
            // Id, Name, Model, LinkId, the cast table data and SkillController are kept.
            // Everything else listed here goes back to zero, null or empty.
            m_view = null;
            m_Hp = 0;
            m_HpMAX = 0;
            Energy = 0;
            EnergyMAX = 0;
            DeadTime = 0;
            UltraArmor = false;
            m_BeHitEndTime = 0;
            LastFightTime = 0;
            WaitMove = UnityEngine.Vector3.zero;
            m_GameStateFlag = 0;
            IsPet = false;
            OwnerId = -1;
            CampId = 0;
            SceneContext = null;
            m_IsCompleted = false;
            m_WeaponObjs.Clear();
            OrignalMeshDic = null;
            // RemoveAllBuff deactivates each buff before the list is emptied.
            RemoveAllBuff();
            m_MovementStateInfo.Reset();
            m_SkillStateInfo.Reset();
        }
    }

    public delegate void MonsterHpChange(int monsterID);
	public delegate void BossHpChange(int monsterID);
	public delegate void HighlightPromptDelegation(int userId, int dict, object[] args);
	public delegate void OnBeginAttackEvent();

	public enum StoryListenFlagEnum
	{
		/// <summary>
		/// A flag value, so further members would need their own bits to be combined.
		/// </summary>
		Damage = 0x1,
	}

	/// <summary>
	/// Starts at 1, so a default ImpactType (0) names no type.
	/// </summary>
	public enum ImpactType
	{
		BUFF		= 1,
		INSTANT	= 2,
		PASSIVE	= 3
	}

	public enum NpcFigureEnum
	{
		Normal = 0,
		Big = 1
	}

	public enum DropNpcTypeEnum
	{
		/// <summary>
		/// Fixed ids in the 110001–110005 range, one per drop kind.
		/// </summary>
		GOLD = 110001,
		HP = 110002,
		MP = 110003,
		MUTI_GOLD = 110004,
		Rage = 110005
	}

	public enum HilightType
	{
		kNone = 0,
		kBurnType = 1,
		kFrozenType = 2,
		kShineType = 3
	}

	public enum MovementMode
	{
		Run = 0,
		Walk = 1
	}

    public enum PropertyIndex
    {
        IDX_HP = 0,
        IDX_MP = 1,
        IDX_STATE = 2
    }

    /// <summary>
    /// SP_None is 0, so an unset slot reads as no slot.
    /// </summary>
    public enum SlotPosition
    {
        SP_None = 0,
        SP_A = 1,
        SP_B = 2,
        SP_C = 3,
        SP_D = 4,
    }
    /// <summary>
    /// 跳状态
    /// </summary>
    public enum JumpState
    {
        /// <summary>无</summary>
        None ,
        /// <summary>上跳</summary>
        JumpUp ,

        /// <summary>下跳</summary>
        JumpDown ,
    }
}
