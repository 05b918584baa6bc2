/*
 * Runs client-side skill casting: it validates and aims a requested skill, then either starts it
 * at once or queues it while the caster walks into range. Init registers the skill-script trigger
 * factories by name. PushSkill checks buffs, map rules, cooldown, target choice, range and line of
 * sight before notifying GameSystem to start a category. The StartSkill variants take pooled
 * SkillInstance objects into m_SkillLogicInfos, and Tick advances them each frame, recycling
 * finished ones. Tick also retries the single queued request in m_WaitSkillCategoryList until its
 * target comes into attack distance.
 */
using TeldeRia.Client;
using TeldeRia.Client.Kernel;
using TeldeRia.Client.Scene;
using TeldeRia.Client.GameObjects;
using System.Collections.Generic;
using UnityEngine;
using SkillSystem;
using TeldeRia.Common.Data;
using ScriptableData;
using System.IO;
using TeldeRia.Common;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Util;




namespace GameModule.Skill
{
	/// <summary>
	/// Signature of the static OnGameSkillStart callback, which receives the casting object and the
	/// id of the skill about to start.
	/// </summary>
	public delegate void GameSkillStartHandler(GameObject obj, int skillId);

	public sealed class GameSkillSystem
	{
        /// <summary>
        /// Static delegate field that no code in this class reads or invokes.
        /// </summary>
        public static SendStoryMsgDelegation OnSendStoryMsg;

        /// <summary>
        /// Created eagerly with the class, so Instance never returns null; the public constructor
        /// still allows other instances with their own separate lists and pool.
        /// </summary>
        private static GameSkillSystem s_Instance = new GameSkillSystem();
		/// <summary>
		/// Invoked by each StartSkill variant and FaceStartSkill just before the animation-start
		/// notification, once per skill that actually starts; stays null until a subscriber assigns
		/// it.
		/// </summary>
		public static GameSkillStartHandler OnGameSkillStart = null;

		/// <summary>
		/// A deferred cast request that PushSkill stores when the target is out of reach; Tick
		/// later re-checks it and issues the start notification.
		/// </summary>
		internal class SkillCategoryInfo
		{
            /// <summary>
            /// Character id of the caster; during the pre-newbie fight Tick re-resolves obj from
            /// this id, since the stored GameObject reference may no longer match the character.
            /// </summary>
            public int charId;
			public GameObject obj;
			public TeldeRia.Common.Data.SkillCategory category;
			public NKCharacterInfo target;
			/// <summary>
			/// Direction value passed unchanged to GameSystem.NotifyGameStartSkill when the request
			/// finally fires.
			/// </summary>
			public int dir;

			internal SkillCategoryInfo(GameObject obj, TeldeRia.Common.Data.SkillCategory category, NKCharacterInfo target, int charId = 0,int dir = 0)
			{
				this.obj = obj;
				this.category = category;
				this.target = target;
                this.charId = charId;
                this.dir = dir;
			}
		}

		/// <summary>
		/// Holds at most one request: PushSkill clears the list before each AddLast, and Tick only
		/// ever reads and removes the first node.
		/// </summary>
		private LinkedList<SkillCategoryInfo> m_WaitSkillCategoryList = new LinkedList<SkillCategoryInfo>();

		/// <summary>
		/// One pooled skill instance; m_IsUsed marks whether it currently belongs to a running
		/// entry in m_SkillLogicInfos or is free for reuse.
		/// </summary>
		public class SkillInstanceInfo
		{
			public int m_SkillId;
			public int m_ResID;
			public SkillInstance m_SkillInstance;
			public bool m_IsUsed;
			/// <summary>
			/// Id of the character the instance was created or last reused for, or 0 when no target
			/// was given.
			/// </summary>
			public int m_targetId;
		}
		
		/// <summary>
		/// Pairs the casting GameObject with the pooled instance it is running; the properties read
		/// straight through to the shared SkillInstanceInfo, so recycling that info is visible
		/// here.
		/// </summary>
		private class SkillLogicInfo
		{
			private GameObject m_Sender;
			private SkillInstanceInfo m_SkillInfo;
            
			public SkillLogicInfo(GameObject obj, SkillInstanceInfo info)
			{
				this.m_Sender = obj;
				this.m_SkillInfo = info;
			}

			public GameObject Sender
			{
				get { return m_Sender; }
			}

			public int SkillId
			{
				get { return m_SkillInfo.m_SkillId; }
			}

			public int SkillResId
			{
				get { return m_SkillInfo.m_ResID; }
			}

			public SkillInstance SkillInst
			{
				get { return m_SkillInfo.m_SkillInstance; }
			}

			public SkillInstanceInfo Info
			{
				get { return m_SkillInfo; }
			}
		}

		/// <summary>
		/// Skills currently running. The start methods refuse a second entry with the same sender
		/// and skill id; StopSkill and Tick iterate it backwards so RemoveAt does not skip
		/// elements.
		/// </summary>
		private List<SkillLogicInfo> m_SkillLogicInfos = new List<SkillLogicInfo>();
		/// <summary>
		/// Pool keyed by skill id. Entries are appended and never removed, only flagged free by
		/// RecycleSkillInstance, so the list for a skill grows to the largest number of
		/// simultaneous casts of it; ClearSkillConfig drops the whole pool.
		/// </summary>
		private Dictionary<int, List<SkillInstanceInfo>> m_SkillInstancePool = new Dictionary<int, List<SkillInstanceInfo>>();
        public GameSkillSystem()
		{
		}

		public static GameSkillSystem Instance
		{
			get { return s_Instance; }
		}

		/// <summary>
		/// Maps each lowercase name to a factory for one trigger type on the shared
		/// SkillTrigerManager. Several names differ from their type names, such as "findmovetarget"
		/// for ChooseTargetTrigger, "summonnpc" for SummonObjectTrigger and "addbuff2self" for
		/// AddBuffTrigger, so a name can't be found by searching for the type.
		/// </summary>
		public void Init()
		{
			SkillTrigerFactoryHelper<Trigers.MoveControlTriger> tmp00 = new SkillTrigerFactoryHelper<Trigers.MoveControlTriger>();
			SkillTrigerManager.Instance.RegisterTrigerFactory("movecontrol", tmp00);

			SkillTrigerFactoryHelper<Trigers.GravityControlTriger> tmp01 = new SkillTrigerFactoryHelper<Trigers.GravityControlTriger>();
			SkillTrigerManager.Instance.RegisterTrigerFactory("gravitycontrol", tmp01);

			SkillTrigerFactoryHelper<Trigers.AnimationTriger> tmp02 = new SkillTrigerFactoryHelper<Trigers.AnimationTriger>();
			SkillTrigerManager.Instance.RegisterTrigerFactory("animation", tmp02);

			SkillTrigerFactoryHelper<Trigers.AreaDamageTriger> tmp056 = new SkillTrigerFactoryHelper<Trigers.AreaDamageTriger>();
			SkillTrigerManager.Instance.RegisterTrigerFactory("areadamage", tmp056);

			// "colliderdamage" gets a factory only when client-side fighting is switched on;
			// otherwise that name stays unregistered.
			if (NDKSporeMgr.Instance.m_bUseClientFight)
			{
				SkillTrigerFactoryHelper<Trigers.ColliderDamageTriger> tmp057 = new SkillTrigerFactoryHelper<Trigers.ColliderDamageTriger>();
				SkillTrigerManager.Instance.RegisterTrigerFactory("colliderdamage", tmp057);
			}

			SkillTrigerFactoryHelper<Trigers.Rectangledamage> tmp058 = new SkillTrigerFactoryHelper<Trigers.Rectangledamage>();
			SkillTrigerManager.Instance.RegisterTrigerFactory("rectangledamage", tmp058);

			SkillTrigerFactoryHelper<Trigers.PlaySoundTriger> tmp04 = new SkillTrigerFactoryHelper<Trigers.PlaySoundTriger>();
			SkillTrigerManager.Instance.RegisterTrigerFactory("playsound", tmp04);

			SkillTrigerFactoryHelper<Trigers.StopSoundTrigger> tmp041 = new SkillTrigerFactoryHelper<Trigers.StopSoundTrigger>();
			SkillTrigerManager.Instance.RegisterTrigerFactory("stopsound", tmp041);

			SkillTrigerFactoryHelper<Trigers.CharacterEffectTriger> tmp05 = new SkillTrigerFactoryHelper<Trigers.CharacterEffectTriger>();
			SkillTrigerManager.Instance.RegisterTrigerFactory("charactereffect", tmp05);
			
			SkillTrigerFactoryHelper<Trigers.SceneEffectTriger> tmp06 = new SkillTrigerFactoryHelper<Trigers.SceneEffectTriger>();
			SkillTrigerManager.Instance.RegisterTrigerFactory("sceneeffect", tmp06);
						
			SkillTrigerFactoryHelper<Trigers.TimeScaleTriger> tmp08 = new SkillTrigerFactoryHelper<Trigers.TimeScaleTriger>();
			SkillTrigerManager.Instance.RegisterTrigerFactory("timescale", tmp08);
			
			SkillTrigerFactoryHelper<Trigers.AddImpactToSelfTrigger> tmp09 = new SkillTrigerFactoryHelper<Trigers.AddImpactToSelfTrigger>();
			SkillTrigerManager.Instance.RegisterTrigerFactory("addimpacttoself", tmp09);

			SkillTrigerFactoryHelper<Trigers.LockFrameTriger> tmp11 = new SkillTrigerFactoryHelper<Trigers.LockFrameTriger>();
			SkillTrigerManager.Instance.RegisterTrigerFactory("lockframe", tmp11);

			SkillTrigerFactoryHelper<Trigers.MoveChildTrigger> tmp12 = new SkillTrigerFactoryHelper<Trigers.MoveChildTrigger>();
			SkillTrigerManager.Instance.RegisterTrigerFactory("movechild", tmp12);

			SkillTrigerFactoryHelper<Trigers.BreakSectionTrigger> tmp13 = new SkillTrigerFactoryHelper<Trigers.BreakSectionTrigger>();
			SkillTrigerManager.Instance.RegisterTrigerFactory("addbreaksection", tmp13);

			SkillTrigerFactoryHelper<Trigers.CurveMovementTrigger> tmp14 = new SkillTrigerFactoryHelper<Trigers.CurveMovementTrigger>();
			SkillTrigerManager.Instance.RegisterTrigerFactory("startcurvemove", tmp14);

			SkillTrigerFactoryHelper<Trigers.ShakeCamera2Trigger> tmp15 = new SkillTrigerFactoryHelper<Trigers.ShakeCamera2Trigger>();
			SkillTrigerManager.Instance.RegisterTrigerFactory("shakecamera2", tmp15);

			SkillTrigerFactoryHelper<Trigers.AnimationSpeedTrigger> tmp16 = new SkillTrigerFactoryHelper<Trigers.AnimationSpeedTrigger>();
			SkillTrigerManager.Instance.RegisterTrigerFactory("setanimspeed", tmp16);

			SkillTrigerFactoryHelper<Trigers.SetCrossFadeTimeTrigger> tmp17 = new SkillTrigerFactoryHelper<Trigers.SetCrossFadeTimeTrigger>();
			SkillTrigerManager.Instance.RegisterTrigerFactory("setcross2othertime", tmp17);

			SkillTrigerFactoryHelper<Trigers.ChooseTargetTrigger> tmp18 = new SkillTrigerFactoryHelper<Trigers.ChooseTargetTrigger>();
			SkillTrigerManager.Instance.RegisterTrigerFactory("findmovetarget", tmp18);

			SkillTrigerFactoryHelper<Trigers.PullTargetsTrigger> tmp19 = new SkillTrigerFactoryHelper<Trigers.PullTargetsTrigger>();
			SkillTrigerManager.Instance.RegisterTrigerFactory("pulltargets", tmp19);

			SkillTrigerFactoryHelper<Trigers.AddLockInputTimeTrigger> tmp20 = new SkillTrigerFactoryHelper<Trigers.AddLockInputTimeTrigger>();
			SkillTrigerManager.Instance.RegisterTrigerFactory("addlockinputtime", tmp20);

			SkillTrigerFactoryHelper<Trigers.SummonObjectTrigger> tmp21 = new SkillTrigerFactoryHelper<Trigers.SummonObjectTrigger>();
			SkillTrigerManager.Instance.RegisterTrigerFactory("summonnpc", tmp21);

			SkillTrigerFactoryHelper<Trigers.SetTransformTrigger> tmp22 = new SkillTrigerFactoryHelper<Trigers.SetTransformTrigger>();
			SkillTrigerManager.Instance.RegisterTrigerFactory("settransform", tmp22);

			SkillTrigerFactoryHelper<Trigers.DestroySelfTrigger> tmp23 = new SkillTrigerFactoryHelper<Trigers.DestroySelfTrigger>();
			SkillTrigerManager.Instance.RegisterTrigerFactory("destroyself", tmp23);

			SkillTrigerFactoryHelper<Trigers.DestroySummonObjectTrigger> tmp24 = new SkillTrigerFactoryHelper<Trigers.DestroySummonObjectTrigger>();
			SkillTrigerManager.Instance.RegisterTrigerFactory("destroysummonnpc", tmp24);

			SkillTrigerFactoryHelper<Trigers.SetChildVisibleTrigger> tmp25 = new SkillTrigerFactoryHelper<Trigers.SetChildVisibleTrigger>();
			SkillTrigerManager.Instance.RegisterTrigerFactory("setchildvisible", tmp25);

			SkillTrigerFactoryHelper<Trigers.RotateTrigger> tmp26 = new SkillTrigerFactoryHelper<Trigers.RotateTrigger>();
			SkillTrigerManager.Instance.RegisterTrigerFactory("rotate", tmp26);

			SkillTrigerFactoryHelper<Trigers.SetEnableTrigger> tmp27 = new SkillTrigerFactoryHelper<Trigers.SetEnableTrigger>();
			SkillTrigerManager.Instance.RegisterTrigerFactory("setenable", tmp27);

			SkillTrigerFactoryHelper<Trigers.GotoSectionTrigger> tmp28 = new SkillTrigerFactoryHelper<Trigers.GotoSectionTrigger>();
			SkillTrigerManager.Instance.RegisterTrigerFactory("gotosection", tmp28);

			SkillTrigerFactoryHelper<Trigers.ClearDamagePoolTrigger> tmp29 = new SkillTrigerFactoryHelper<Trigers.ClearDamagePoolTrigger>();
			SkillTrigerManager.Instance.RegisterTrigerFactory("cleardamagepool", tmp29);

			SkillTrigerFactoryHelper<Trigers.ClearDamageStateTrigger> tmp30 = new SkillTrigerFactoryHelper<Trigers.ClearDamageStateTrigger>();
			SkillTrigerManager.Instance.RegisterTrigerFactory("cleardamagestate", tmp30);

			SkillTrigerFactoryHelper<Trigers.CheckOnGroundTrigger> tmp31 = new SkillTrigerFactoryHelper<Trigers.CheckOnGroundTrigger>();
			SkillTrigerManager.Instance.RegisterTrigerFactory("checkonground", tmp31);

			SkillTrigerFactoryHelper<Trigers.StopCurSectionTrigger> tmp32 = new SkillTrigerFactoryHelper<Trigers.StopCurSectionTrigger>();
			SkillTrigerManager.Instance.RegisterTrigerFactory("stopcursection", tmp32);

			SkillTrigerFactoryHelper<Trigers.EnableChangeDirTrigger> tmp33 = new SkillTrigerFactoryHelper<Trigers.EnableChangeDirTrigger>();
			SkillTrigerManager.Instance.RegisterTrigerFactory("enablechangedir", tmp33);

			SkillTrigerFactoryHelper<Trigers.StopEffectTrigger> tmp34 = new SkillTrigerFactoryHelper<Trigers.StopEffectTrigger>();
			SkillTrigerManager.Instance.RegisterTrigerFactory("stopeffect", tmp34);

			SkillTrigerFactoryHelper<Trigers.SetCameraFollowSpeed> tmp35 = new SkillTrigerFactoryHelper<Trigers.SetCameraFollowSpeed>();
			SkillTrigerManager.Instance.RegisterTrigerFactory("setcamerafollowspeed", tmp35);

            SkillTrigerFactoryHelper<Trigers.ResetCameraFollowSpeed> tmp36 = new SkillTrigerFactoryHelper<Trigers.ResetCameraFollowSpeed>();
            SkillTrigerManager.Instance.RegisterTrigerFactory("resetcamerafollowspeed", tmp36);

            SkillTrigerFactoryHelper<Trigers.MoveCameraTrigger> tmp37 = new SkillTrigerFactoryHelper<Trigers.MoveCameraTrigger>();
		    SkillTrigerManager.Instance.RegisterTrigerFactory("movecamera", tmp37);

            SkillTrigerFactoryHelper<Trigers.FaceToTargetTrigger> tmp38 = new SkillTrigerFactoryHelper<Trigers.FaceToTargetTrigger>();
            SkillTrigerManager.Instance.RegisterTrigerFactory("facetotarget", tmp38);

            SkillTrigerFactoryHelper<Trigers.RotateCameraTrigger> tmp39 = new SkillTrigerFactoryHelper<Trigers.RotateCameraTrigger>();
            SkillTrigerManager.Instance.RegisterTrigerFactory("rotatecamera", tmp39);

            SkillTrigerFactoryHelper<Trigers.SetlifeTimeTrigger> tmp40 = new SkillTrigerFactoryHelper<Trigers.SetlifeTimeTrigger>();
            SkillTrigerManager.Instance.RegisterTrigerFactory("setlifetime", tmp40);

            SkillTrigerFactoryHelper<Trigers.SimulateMoveTrigger> tmp41 = new SkillTrigerFactoryHelper<Trigers.SimulateMoveTrigger>();
            SkillTrigerManager.Instance.RegisterTrigerFactory("simulatemove", tmp41);

            SkillTrigerFactoryHelper<Trigers.ExchangePositionTrigger> tmp42 = new SkillTrigerFactoryHelper<Trigers.ExchangePositionTrigger>();
            SkillTrigerManager.Instance.RegisterTrigerFactory("exchangeposition", tmp42);

            SkillTrigerFactoryHelper<Trigers.FruitNinjiaTrigger> tmp43 = new SkillTrigerFactoryHelper<Trigers.FruitNinjiaTrigger>();
            SkillTrigerManager.Instance.RegisterTrigerFactory("fruitninjia", tmp43);

            SkillTrigerFactoryHelper<Trigers.OnInputTrigger> tmp46 = new SkillTrigerFactoryHelper<Trigers.OnInputTrigger>();
            SkillTrigerManager.Instance.RegisterTrigerFactory("oninput", tmp46);

            SkillTrigerFactoryHelper<Trigers.Move2TargetPosTrigger> tmp47 = new SkillTrigerFactoryHelper<Trigers.Move2TargetPosTrigger>();
            SkillTrigerManager.Instance.RegisterTrigerFactory("move2targetpos", tmp47);

            SkillTrigerFactoryHelper<Trigers.CrossSummonMoveTrigger> tmp48 = new SkillTrigerFactoryHelper<Trigers.CrossSummonMoveTrigger>();
            SkillTrigerManager.Instance.RegisterTrigerFactory("crosssummonmove", tmp48);

            SkillTrigerFactoryHelper<Trigers.StorePosTrigger> tmp49 = new SkillTrigerFactoryHelper<Trigers.StorePosTrigger>();
            SkillTrigerManager.Instance.RegisterTrigerFactory("storepos", tmp49);

            SkillTrigerFactoryHelper<Trigers.RestorePosTrigger> tmp50 = new SkillTrigerFactoryHelper<Trigers.RestorePosTrigger>();
            SkillTrigerManager.Instance.RegisterTrigerFactory("restorepos", tmp50);

            SkillTrigerFactoryHelper<Trigers.SetUIVisibleTrigger> tmp51 = new SkillTrigerFactoryHelper<Trigers.SetUIVisibleTrigger>();
            SkillTrigerManager.Instance.RegisterTrigerFactory("setuivisible", tmp51);

            SkillTrigerFactoryHelper<Trigers.BlackSceneTrigger> tmp52 = new SkillTrigerFactoryHelper<Trigers.BlackSceneTrigger>();
            SkillTrigerManager.Instance.RegisterTrigerFactory("blackscene", tmp52);

            SkillTrigerFactoryHelper<Trigers.BlackSceneOldTrigger> tmp53 = new SkillTrigerFactoryHelper<Trigers.BlackSceneOldTrigger>();
            SkillTrigerManager.Instance.RegisterTrigerFactory("blacksceneold", tmp53);

            SkillTrigerFactoryHelper<Trigers.AddImpactToTargetTrigger> tmp55 = new SkillTrigerFactoryHelper<Trigers.AddImpactToTargetTrigger>();
            SkillTrigerManager.Instance.RegisterTrigerFactory("addimpacttotarget", tmp55);

            SkillTrigerFactoryHelper<Trigers.GrabTargetTrigger> tmp56 = new SkillTrigerFactoryHelper<Trigers.GrabTargetTrigger>();
            SkillTrigerManager.Instance.RegisterTrigerFactory("grabtarget", tmp56);

            SkillTrigerFactoryHelper<Trigers.OnCrossTrigger> tmp57 = new SkillTrigerFactoryHelper<Trigers.OnCrossTrigger>();
            SkillTrigerManager.Instance.RegisterTrigerFactory("oncross", tmp57);

            SkillTrigerFactoryHelper<Trigers.FieldOfViewTrigger> tmp58 = new SkillTrigerFactoryHelper<Trigers.FieldOfViewTrigger>();
            SkillTrigerManager.Instance.RegisterTrigerFactory("fieldofview", tmp58);

            SkillTrigerFactoryHelper<Trigers.ForbidNextSkillTrigger> tmp59 = new SkillTrigerFactoryHelper<Trigers.ForbidNextSkillTrigger>();
            SkillTrigerManager.Instance.RegisterTrigerFactory("forbidnextskill", tmp59);

            SkillTrigerFactoryHelper<Trigers.PlayPartAnimTrigger> tmp60 = new SkillTrigerFactoryHelper<Trigers.PlayPartAnimTrigger>();
            SkillTrigerManager.Instance.RegisterTrigerFactory("playpartanimation", tmp60);

            SkillTrigerFactoryHelper<Trigers.CullingMaskTrigger> tmp61 = new SkillTrigerFactoryHelper<Trigers.CullingMaskTrigger>();
            SkillTrigerManager.Instance.RegisterTrigerFactory("cullingmask", tmp61);

            SkillTrigerFactoryHelper<Trigers.ParryCheckTrigger> tmp64 = new SkillTrigerFactoryHelper<Trigers.ParryCheckTrigger>();
            SkillTrigerManager.Instance.RegisterTrigerFactory("parrycheck", tmp64);

            SkillTrigerFactoryHelper<Trigers.FaceToAttackerTrigger> tmp67 = new SkillTrigerFactoryHelper<Trigers.FaceToAttackerTrigger>();
            SkillTrigerManager.Instance.RegisterTrigerFactory("facetoattacker", tmp67);

            SkillTrigerFactoryHelper<Trigers.RemoveBreakSectionTrigger> tmp68 = new SkillTrigerFactoryHelper<Trigers.RemoveBreakSectionTrigger>();
            SkillTrigerManager.Instance.RegisterTrigerFactory("removebreaksection", tmp68);

            SkillTrigerFactoryHelper<Trigers.SkyboxMaterialTrigger> tmp69 = new SkillTrigerFactoryHelper<Trigers.SkyboxMaterialTrigger>();
            SkillTrigerManager.Instance.RegisterTrigerFactory("skyboxmaterial", tmp69);

            SkillTrigerFactoryHelper<Trigers.SonReleaseSkillTrigger> tmp70 = new SkillTrigerFactoryHelper<Trigers.SonReleaseSkillTrigger>();
            SkillTrigerManager.Instance.RegisterTrigerFactory("sonreleaseskill", tmp70);

            SkillTrigerFactoryHelper<Trigers.NpcCastSkillTrigger> tmp71 = new SkillTrigerFactoryHelper<Trigers.NpcCastSkillTrigger>();
            SkillTrigerManager.Instance.RegisterTrigerFactory("npccastskill", tmp71);

            SkillTrigerFactoryHelper<Trigers.TouchSwitchTrigger> tmp72 = new SkillTrigerFactoryHelper<Trigers.TouchSwitchTrigger>();
            SkillTrigerManager.Instance.RegisterTrigerFactory("touchswitch", tmp72);

            // Unlike the others, this trigger type is referenced without the Trigers namespace
            // prefix.
            SkillTrigerFactoryHelper<SendStoryMessageTrigger> tmp73 = new SkillTrigerFactoryHelper<SendStoryMessageTrigger>();
            SkillTrigerManager.Instance.RegisterTrigerFactory("sendstorymessage", tmp73);

            SkillTrigerFactoryHelper<Trigers.TraceMoveTrigger> tmp74 = new SkillTrigerFactoryHelper<Trigers.TraceMoveTrigger>();
            SkillTrigerManager.Instance.RegisterTrigerFactory("tracemove", tmp74);

            SkillTrigerFactoryHelper<Trigers.MoveToTrigger> tmp75 = new SkillTrigerFactoryHelper<Trigers.MoveToTrigger>();
            SkillTrigerManager.Instance.RegisterTrigerFactory("moveto", tmp75);

            SkillTrigerFactoryHelper<Trigers.LogTrigger> tmp76 = new SkillTrigerFactoryHelper<Trigers.LogTrigger>();
            SkillTrigerManager.Instance.RegisterTrigerFactory("log", tmp76);


            SkillTrigerFactoryHelper<Trigers.AddBuffTrigger> tmp77 = new SkillTrigerFactoryHelper<Trigers.AddBuffTrigger>();
            SkillTrigerManager.Instance.RegisterTrigerFactory("addbuff2self", tmp77);


            // The last few registrations pass the helper directly instead of through a local
            // variable; the effect is the same.
            SkillTrigerManager.Instance.RegisterTrigerFactory("targetdamage", new SkillTrigerFactoryHelper<Trigers.TargetDamageTriger>());
            SkillTrigerManager.Instance.RegisterTrigerFactory("targetdamage3", new SkillTrigerFactoryHelper<Trigers.TargetDamage3Triger>());
            SkillTrigerManager.Instance.RegisterTrigerFactory("animationandeffect", new SkillTrigerFactoryHelper<Trigers.AnimationAndEffectTrigger>());

            SkillTrigerManager.Instance.RegisterTrigerFactory("targetrecovery1", new SkillTrigerFactoryHelper<Trigers.TargetRecovery1Trigger>());
            SkillTrigerManager.Instance.RegisterTrigerFactory("targetrecovery2", new SkillTrigerFactoryHelper<Trigers.TargetRecovery2Trigger>());
        }

        /// <summary>
        /// Drops any queued out-of-range request so Tick will not fire it later; running skills in
        /// m_SkillLogicInfos are untouched.
        /// </summary>
        public void ClearSkill()
        {
            if (m_WaitSkillCategoryList.Count > 0)
                m_WaitSkillCategoryList.Clear();
        }

        /// <summary>
        /// Pure forwarder: the category change is handled by GameSystem's listeners.
        /// </summary>
        public void ChangeAttack(GameObject obj, TeldeRia.Common.Data.SkillCategory category)
        {
            GameSystem.NotifyGameChangeAttack(obj, category);
        }

        /// <summary>
        /// Halts the local player's attacking. It does nothing unless PlayerSelf, its View and
        /// ObjectInfo all exist. With stopall every running skill of the player is interrupted;
        /// otherwise the current skill is cut only when it can be broken by movement. The
        /// auto-attack flag is reset at the end in every case that passes the first check.
        /// </summary>
        public void StopAttack(bool isCancelAutoFight = true,bool stopall = true)
        {
            if (TeldeRia.Client.Scene.WorldSystem.Instance.PlayerSelf != null && TeldeRia.Client.Scene.WorldSystem.Instance.PlayerSelf.View != null && TeldeRia.Client.Scene.WorldSystem.Instance.PlayerSelf.View.ObjectInfo != null)
            {
                SharedGameObjectInfo objectInfo = TeldeRia.Client.Scene.WorldSystem.Instance.PlayerSelf.View.ObjectInfo;

                // The auto-fight agent is cancelled first, before any skills stop.
                if (isCancelAutoFight && TeldeRia.Client.Scene.WorldSystem.Instance.PlayerSelf.GameObj != null)
                {
                    var agent = TeldeRia.Client.Scene.WorldSystem.Instance.PlayerSelf.GameObj.GetComponent<TeldeRia.Client.GameObjects.Agent>();
                    if (agent != null)
                        agent.CancelAutoFight();
                }

                // Full stop: interrupt this system's running skills for the role, drop the queued
                // request, then clear waiting skills, interrupt the current one and stop attacking
                // through the skill controller.
                if (stopall)
                {
                    if (objectInfo != null)
                        StopSkill(objectInfo.RoleID, true);
                    this.ClearSkill();                    
                  
                    if (TeldeRia.Client.Scene.WorldSystem.Instance.PlayerSelf.SkillController != null)
                    {
                        TeldeRia.Client.Scene.WorldSystem.Instance.PlayerSelf.SkillController.WaiteSkillClear();
                        TeldeRia.Client.Scene.WorldSystem.Instance.PlayerSelf.SkillController.ForceInterruptCurSkill();
                        TeldeRia.Client.Scene.WorldSystem.Instance.PlayerSelf.SkillController.StopAttack();
                    }
                }
                else if (TeldeRia.Client.Scene.WorldSystem.Instance.PlayerSelf.SkillController.GetCurretnCategory() == TeldeRia.Common.Data.SkillCategory.kAttack)
                {
                    bool canbreak = true;
                    TeldeRia.Client.GameObjects.SkillInfo info = TeldeRia.Client.Scene.WorldSystem.Instance.PlayerSelf.SkillStateInfo.GetCurSkillInfo();
                    if (info != null
                        && info.IsSkillActivated
                        && !info.CanBreak(TeldeRia.Client.Skill.SwordManSkillController.MOVE_BREAK_TYPE))
                        canbreak = false;

                    if (canbreak)
                    {
                        if (objectInfo != null)
                            StopSkill(objectInfo.RoleID, true);
                        this.ClearSkill();
                    }

                    // Waiting skills are always cleared here, but the current skill is interrupted
                    // and attacking stopped only when the break check passed.
                    if (TeldeRia.Client.Scene.WorldSystem.Instance.PlayerSelf.SkillController != null)
                    {
                        TeldeRia.Client.Scene.WorldSystem.Instance.PlayerSelf.SkillController.WaiteSkillClear();
                        if (canbreak)
                        {
                            TeldeRia.Client.Scene.WorldSystem.Instance.PlayerSelf.SkillController.ForceInterruptCurSkill();
                            TeldeRia.Client.Scene.WorldSystem.Instance.PlayerSelf.SkillController.StopAttack();
                        }
                    }
                }
                else if (TeldeRia.Client.Scene.WorldSystem.Instance.PlayerSelf.SkillStateInfo.IsSkillActivated())
                {
                    if (TeldeRia.Client.Scene.WorldSystem.Instance.PlayerSelf.SkillController.IsCurSkillCanBreak(TeldeRia.Client.Skill.SwordManSkillController.MOVE_BREAK_TYPE))
                    {
                        if (TeldeRia.Client.Scene.WorldSystem.Instance.PlayerSelf.SkillController != null)
                        {
                            TeldeRia.Client.Scene.WorldSystem.Instance.PlayerSelf.SkillController.WaiteSkillClear();
                            TeldeRia.Client.Scene.WorldSystem.Instance.PlayerSelf.SkillController.ForceInterruptCurSkill();
                        }
                    }
                }
                else
                {
                    if (TeldeRia.Client.Scene.WorldSystem.Instance.PlayerSelf.SkillController != null)
                    {
                        TeldeRia.Client.Scene.WorldSystem.Instance.PlayerSelf.SkillController.WaiteSkillClear();
                        TeldeRia.Client.Scene.WorldSystem.Instance.PlayerSelf.SkillController.ForceInterruptCurSkill();
                    }
                }

                if (TeldeRia.Common.Data.GameGlobal.Data.AutoFightData != null)
                    TeldeRia.Common.Data.GameGlobal.Data.AutoFightData.IsAutoAttack = false;
            }

        }

        /// <summary>
        /// Validates and aims a cast request for the category's head skill, then either notifies
        /// GameSystem to start it or queues it and walks the caster toward the target. Each
        /// rejection publishes a hint event and returns without queuing. All exceptions are caught
        /// and logged, so a failure midway leaves whatever target changes were already made.
        /// </summary>
        public void PushSkill(GameObject obj, TeldeRia.Common.Data.SkillCategory category, NKCharacterInfo target = null, int dir = 0)
        {
            try
            {
                // Only characters known to the world can cast; unknown objects are dropped
                // silently.
                NKCharacterInfo charInfo = TeldeRia.Client.Scene.WorldSystem.Instance.GetCharInfoByObj(obj);
                if (charInfo == null)
                {
                    return;
                }
                TeldeRia.Client.Skill.SkillNode node = charInfo.SkillController.GetHead(category);

                // The buff checks read PlayerSelf even when obj is another character.
                if (TeldeRia.Client.Scene.WorldSystem.Instance.PlayerSelf.IsHaveNoSkillBuff())
                {
                    LogicEvnetSystem.Publish(TeldeRia.Common.EvnetSystem.LogicEventName.EVE_HINT_MSG, TeldeRia.Common.EvnetSystem.LogicEventName.GROUP_UI, TeldeRia.Util.StringUtils.substitute(TeldeRia.Common.Data.GameGlobal.GetLang("无法释放技能")));
                    return;
                }

                // A skill is blocked under a no-move buff when its id divided by 1000 (integer
                // division) is listed in cantMoveSkills; for example id 2005003 gives 2005, which
                // is compared with each list entry.
                if (TeldeRia.Client.Scene.WorldSystem.Instance.PlayerSelf.IsHaveCantMoveBuff())
                {
                    TeldeRia.Client.Skill.SkillNode nodeTemp = TeldeRia.Client.Scene.WorldSystem.Instance.PlayerSelf.SkillController.GetHead(category);
                    for (int i = 0; i < TeldeRia.Common.Data.GameGlobal.cantMoveSkills.Count; i++)
                    {
                        if (TeldeRia.Common.Data.GameGlobal.cantMoveSkills[i] == nodeTemp.SkillId / 1000)
                        {
                            LogicEvnetSystem.Publish(TeldeRia.Common.EvnetSystem.LogicEventName.EVE_HINT_MSG, TeldeRia.Common.EvnetSystem.LogicEventName.GROUP_UI, TeldeRia.Util.StringUtils.substitute(TeldeRia.Common.Data.GameGlobal.GetLang("无法释放技能")));
                            return;
                        }
                    }
                }
                SettingNode mapNode;
                int mapId = TeldeRia.Common.Data.GameGlobal.Data.roleData.MapCode;
                // In a map marked as safe area, head skills with TargetType 0 are refused; maps
                // missing from the table skip this check.
                if (TeldeRia.Common.Manager.DataTableManager.Get<ConfigSetting>().mapNodeDic.TryGetValue(mapId, out mapNode))
                {
                    if (mapNode.Anquanqu == 1 && node.TargetType == 0)
                    {
                        LogicEvnetSystem.Publish(TeldeRia.Common.EvnetSystem.LogicEventName.EVE_HINT_MSG, TeldeRia.Common.EvnetSystem.LogicEventName.GROUP_UI, TeldeRia.Util.StringUtils.substitute(TeldeRia.Common.Data.GameGlobal.GetLang("不能在安全区释放技能")));
                        return;
                    }
                }

                bool isjobPk = TeldeRia.Common.Data.GameGlobal.Data.isJobPk;
                if (isjobPk)
                {
                    LogicEvnetSystem.Publish(TeldeRia.Common.EvnetSystem.LogicEventName.EVE_HINT_MSG, TeldeRia.Common.EvnetSystem.LogicEventName.GROUP_UI, TeldeRia.Util.StringUtils.substitute(TeldeRia.Common.Data.GameGlobal.GetLang("战斗尚未开始，无法释放技能")));
                    return;
                }

                // Only the local player's own casts check category cooldown, and a cooldown hit
                // returns with no hint.
                if (obj == GameSystem.Instance.PlayerSelf)
                {
                    if (TeldeRia.Client.Scene.WorldSystem.Instance.PlayerSelf != null)
                    {
                        var skillController = TeldeRia.Client.Scene.WorldSystem.Instance.PlayerSelf.SkillController;
                        if (skillController.IsCategorySkillInCD(category))
                        {
                            return;
                        }
                    }

                    LogicEvnetSystem.Publish("MsgSpriteQiChengXia", "HouseView", false);
                }

                #region checkTarget
                // Target resolution runs only for skills that need a target; it starts from the
                // world's selected target, ignoring the target argument. TargetType 1 and 2 are
                // handled per friendly effect type, every other type follows the hostile rules.
                if (node.NeedTargrt)
                {
                    target = TeldeRia.Client.Scene.WorldSystem.Instance.TragetCharInfo;

                    if (node.TargetType == 1 || node.TargetType == 2)
                    {
                        // Resurrection: the selected target is kept only if it exists, is dead and
                        // is not attackable; otherwise a nearby candidate is searched with the
                        // flag true, and the cast fails with a hint when none is found.
                        if ((EffectType)node.EffectType == EffectType.Special_Resurre_FriendTarget)
                        {
                            //若目标死亡，在范围内找一个可以复活的目标（可复活距离正常不变）
                            if (target == null || !target.IsDead() || PKModeManager.Instance.CheckTargetCanAttack(target))
                            {
                                var findTarget = TeldeRia.Client.Scene.WorldSystem.Instance.FindTargetCharInfoBySkillType(TeldeRia.Client.Scene.WorldSystem.Instance.PlayerSelf.GameObj, true);
                                if (findTarget == null)
                                {
                                    LogicEvnetSystem.Publish(TeldeRia.Common.EvnetSystem.LogicEventName.EVE_HINT_MSG, TeldeRia.Common.EvnetSystem.LogicEventName.GROUP_UI, TeldeRia.Util.StringUtils.substitute(TeldeRia.Common.Data.GameGlobal.GetLang("不能对该目标释放此技能")));
                                    return;
                                }
                                else
                                {
                                    TeldeRia.Client.Scene.WorldSystem.Instance.TragetCharInfo = findTarget;
                                    target = findTarget;
                                }
                            }
                        }
                        else if ((EffectType)node.EffectType == EffectType.Special_ReplyLife_MagicAttack)
                        {
                            //默认都是自己，死亡时，在范围内找一个可以回血的目标（回血距离正常不变）
                            if (target == null || PKModeManager.Instance.CheckTargetCanAttack(target) || target.IsDead())
                            {
                                //获得自己
                                TeldeRia.Client.Scene.WorldSystem.Instance.TragetCharInfo = TeldeRia.Client.Scene.WorldSystem.Instance.PlayerSelf;
                                target = TeldeRia.Client.Scene.WorldSystem.Instance.TragetCharInfo;
                            }
                        }
                        else if ((EffectType)node.EffectType == EffectType.Special_ReplyLife_FriendTarget)
                        {
                            //若目标死亡或不存在或为自己或为敌对，在范围内找一个可以回血的目标（回血距离正常不变）
                            if (target == null || target.Id == TeldeRia.Client.Scene.WorldSystem.Instance.PlayerSelfId || PKModeManager.Instance.CheckTargetCanAttack(target) || target.IsDead())
                            {
                                var findTarget = TeldeRia.Client.Scene.WorldSystem.Instance.FindTargetCharInfoBySkillType(TeldeRia.Client.Scene.WorldSystem.Instance.PlayerSelf.GameObj, false);
                                if (findTarget == null)
                                {
                                    var petFindTarget = TeldeRia.Client.Scene.WorldSystem.Instance.GetCharacterById(TeldeRia.Client.Scene.WorldSystem.Instance.PetSelfID);
                                    if (petFindTarget != null)
                                    {
                                        TeldeRia.Client.Scene.WorldSystem.Instance.TragetCharInfo = petFindTarget;
                                    }
                                    else
                                    {
                                        //获得自己
                                        TeldeRia.Client.Scene.WorldSystem.Instance.TragetCharInfo = TeldeRia.Client.Scene.WorldSystem.Instance.PlayerSelf;

                                    }
                                    target = TeldeRia.Client.Scene.WorldSystem.Instance.TragetCharInfo;
                                }
                                else
                                {
                                    TeldeRia.Client.Scene.WorldSystem.Instance.TragetCharInfo = findTarget;
                                    target = findTarget;
                                }
                            }
                        }
                    }
                    else
                    {
                        // A player target survives only when the current map allows attacking and
                        // that target's PK state allows it to be attacked; target and
                        // TragetCharInfo are the same object at this point.
                        if (target is RoleInfo && (!PKModeManager.Instance.IsAttackCurMap() || !PKModeManager.Instance.GetStateIsAttacked(TeldeRia.Client.Scene.WorldSystem.Instance.TragetCharInfo)))
                        {
                            TeldeRia.Client.Scene.WorldSystem.Instance.TragetCharInfo = null;
                            target = null;
                        }

                        // NPC targets are dropped when not combat NPCs, and also when their
                        // monster camp value is 1; once cleared, the cast below yields null and
                        // skips the camp check.
                        if (target is NpcInfo)
                        {
                            if (!target.CastNpcInfo().IsCombatNpc())
                            {
                                TeldeRia.Client.Scene.WorldSystem.Instance.TragetCharInfo = null;
                                target = null;
                            }

                            NpcInfo npcInfo = target as NpcInfo;
                            if (npcInfo != null && npcInfo.m_monsterNode != null)
                            {
                                //阵营为亲友，不能打
                                if (npcInfo.m_monsterNode.Camp == 1)
                                {
                                    TeldeRia.Client.Scene.WorldSystem.Instance.TragetCharInfo = null;
                                    target = null;

                                }
                            }

                        }

                        // Pet targets are dropped when they are the player's own pet, or when
                        // their master's PK state does not allow attack.
                        if (target is PetsInfo)
                        {
                            var petInfo = target.CastRolePetInfo();
                            if (petInfo != null)
                            {
                                if (petInfo.Id == TeldeRia.Client.Scene.WorldSystem.Instance.PetSelfID)
                                {
                                    TeldeRia.Client.Scene.WorldSystem.Instance.TragetCharInfo = null;
                                    target = null;
                                }
                                else
                                if (!PKModeManager.Instance.GetPetStateIsAttacked(petInfo.PetMonsterData.MasterRoleID))
                                {
                                    TeldeRia.Client.Scene.WorldSystem.Instance.TragetCharInfo = null;
                                    target = null;
                                }
                            }
                        }

                        // A dead target is cleared both locally and from the world selection,
                        // after publishing an event to the boss UI.
                        if (target != null &&
                            target.IsDead())
                        {
                            //针对boss死亡隐藏血条
                            LogicEvnetSystem.Publish("SetBossBloodNotDispear", "BossFaceUI");

                            TeldeRia.Client.Scene.WorldSystem.Instance.ClearTargetCharInfo();
                            target = null;
                        }

                        // With no valid target left, a search from the player is accepted only if
                        // it finds a combat NPC or a player; the result is used for this cast but
                        // not written back to TragetCharInfo.
                        if (target == null)
                        {
                            var findTarget = TeldeRia.Client.Scene.WorldSystem.Instance.FindTargetCharInfo(TeldeRia.Client.Kernel.GameSystem.Instance.PlayerSelf, false);
                            if (findTarget != null)
                                if ((findTarget.CastNpcInfo() != null && findTarget.CastNpcInfo().IsCombatNpc())
                                    || findTarget.CastRoleInfo() != null)
                        {
                                target = findTarget;
                            }
                    }
                }
                }
                #endregion

                // PriorTarget lets the world's selected target override any target chosen above or
                // passed in, whether or not the skill needs a target.
                if (node.PriorTarget)
                {
                    if (TeldeRia.Client.Scene.WorldSystem.Instance.TragetCharInfo != null)
                    {
                        target = TeldeRia.Client.Scene.WorldSystem.Instance.TragetCharInfo;
                    }
                }

                // Missing required target: the hint is shown only when not auto-fighting, so
                // auto-fight retries stay silent.
                if (node.NeedTargrt && target == null)
                {
                    if (!TeldeRia.Common.Data.GameGlobal.IsAutoFighting())
                    {
                        LogicEvnetSystem.Publish(TeldeRia.Common.EvnetSystem.LogicEventName.EVE_HINT_MSG, TeldeRia.Common.EvnetSystem.LogicEventName.GROUP_UI, TeldeRia.Util.StringUtils.substitute(TeldeRia.Common.Data.GameGlobal.GetLang("附近没有可攻击目标")));
                    }
                    return;
                }

                float distance = 0;
                Vector3 vec = Vector3.zero;

                // Distance is horizontal: the caster's position uses the target's y, so height
                // differences are ignored.
                if (target != null && target.GameObj != null)
                {
                    distance = TeldeRia.Common.Geometry.Distance(new ScriptRuntime.Vector3(target.Pos.x, target.Pos.y, target.Pos.z),
                        new ScriptRuntime.Vector3(obj.transform.position.x, target.Pos.y, obj.transform.position.z));
                    vec = target.Pos;
                    if (target.CastNpcInfo() != null && obj != null)
                    {
                        MonsterNode monsterNode = target.CastNpcInfo().m_monsterNode;
                        // For monster id 10010 the reference point moves in front of the monster
                        // by target.m_Range along its forward vector, and distance is measured to
                        // that point instead of the monster's centre.
                        if (monsterNode.ID == 10010)
                        {
                            CharacterController controller = target.GameObj.GetComponent<CharacterController>(); ;
                            Vector3 center = controller.center * target.GameObj.transform.localScale.x;
                            //必须使用target.m_Range, 使用target.CharacterControll.radius会出错
                            vec = target.GameObj.transform.position + target.GameObj.transform.forward * target.m_Range;
                            distance = Vector3.Distance(vec, new Vector3(obj.transform.position.x, target.GameObj.transform.position.y, obj.transform.position.z));
                        }
                    }
                }                

                // Range rule: with no target the cast proceeds at once; otherwise it proceeds when
                // distance is at most RangeMax plus the target's m_Range, for example 3 + 1.5 =
                // 4.5 units.
                if (target == null
                    || target != null && (distance <= node.RangeMax + target.m_Range))
                {


					if (target != null && target.Pos != UnityEngine.Vector3.zero)
                    {
						// Atan2(dx, dz) measures the heading from +z toward +x; a target at dx =
						// 1, dz = 0 gives π/2, which becomes a yaw of 90 degrees below. Negative
						// results are shifted by 2π into the range 0 to 2π.
						float faceDir = UnityEngine.Mathf.Atan2(
                            ((target.Pos.x - obj.transform.position.x)),
                            ((target.Pos.z - obj.transform.position.z)));

						if (faceDir < 0)
							faceDir = faceDir + UnityEngine.Mathf.PI * 2;
                        // Face, move and skill directions are all set to the same heading, and the
                        // transform is rotated at once so the skill starts facing the target.
                        TeldeRia.Client.Scene.WorldSystem.Instance.GetCharInfoByObj(obj).MovementStateInfo.SetFaceDir(faceDir);
                        TeldeRia.Client.Scene.WorldSystem.Instance.GetCharInfoByObj(obj).MovementStateInfo.SetMoveDir(faceDir);
                        TeldeRia.Client.Scene.WorldSystem.Instance.GetCharInfoByObj(obj).MovementStateInfo.SetSkillDir(faceDir);
                        obj.transform.rotation = UnityEngine.Quaternion.Euler(0, faceDir * 180.0f / UnityEngine.Mathf.PI, 0);

                        // The agent's target rotation is updated too, so it does not turn the
                        // character back toward an older heading.
                        TeldeRia.Client.GameObjects.Agent agent = obj.GetComponent<TeldeRia.Client.GameObjects.Agent>();
                        if (agent != null)
                            agent.SetTargetRotation(UnityEngine.Quaternion.Euler(0, faceDir * 180.0f / UnityEngine.Mathf.PI, 0));
                    }
                    else
                    {
                        // With no target, or a target at the exact origin, the three directions
                        // are reset to the character's stored FaceDir.
                        TeldeRia.Client.Scene.WorldSystem.Instance.GetCharInfoByObj(obj).MovementStateInfo.SetFaceDir(TeldeRia.Client.Scene.WorldSystem.Instance.GetCharInfoByObj(obj).ObjInfo.FaceDir);
                        TeldeRia.Client.Scene.WorldSystem.Instance.GetCharInfoByObj(obj).MovementStateInfo.SetMoveDir(TeldeRia.Client.Scene.WorldSystem.Instance.GetCharInfoByObj(obj).ObjInfo.FaceDir);
                        TeldeRia.Client.Scene.WorldSystem.Instance.GetCharInfoByObj(obj).MovementStateInfo.SetSkillDir(TeldeRia.Client.Scene.WorldSystem.Instance.GetCharInfoByObj(obj).ObjInfo.FaceDir);
                    }


                    // 检查目标墙面积挡住了人，导致技能实际不可释放
                    if (CheckNavMesh(obj, category, true))
                        GameSystem.NotifyGameStartSkill(obj, category, target, dir);
                }
                else
                {
                    // Out of range: the queue is replaced by this single request, and the caster's
                    // agent is sent toward vec, which Tick later checks against attack distance
                    // each frame.
                    m_WaitSkillCategoryList.Clear();
                    m_WaitSkillCategoryList.AddLast(new SkillCategoryInfo(obj, category, target, charInfo.Id,dir));

                    obj.GetComponent<TeldeRia.Client.GameObjects.Agent>().SetDestination(vec, false, 1f, false);
                }
            }
            catch (System.Exception ex)
            {
                NKDebugTool.LogError("GameSkillSystem PushSkill=" + ex);
            }
        }

        /// <summary>
        /// Pure forwarder to GameSystem's break-skill notification.
        /// </summary>
        public void BreakSkill(GameObject obj, TeldeRia.Common.Data.SkillCategory category)
        {
            GameSystem.NotifyGameBreakSkill(obj, category);
        }

        /// <summary>
        /// Converts radians to degrees into a local value and applies nothing to obj; ChangeDir
        /// below is the version that rotates.
        /// </summary>
        public static void ChangeAllDir(UnityEngine.GameObject obj, float direction)
        {
            Vector3 vec = new Vector3(0, direction * 180.0f / UnityEngine.Mathf.PI, 0);
        }

        /// <summary>
        /// Line-of-sight test used before starting a cast; only head skills whose id divided by
        /// 1000 equals 1017 are checked, every other skill returns true. tip controls whether a
        /// blocked result shows a hint.
        /// </summary>
        public static bool CheckNavMesh(GameObject obj, TeldeRia.Common.Data.SkillCategory category, bool tip)
        {
            bool bRes = true;

            NKCharacterInfo charInfo = TeldeRia.Client.Scene.WorldSystem.Instance.GetCharInfoByObj(obj);
            if (charInfo != null)
            {
                TeldeRia.Client.Skill.SkillNode node = charInfo.SkillController.GetHead(category);
                if(node != null && node.SkillId/1000 == 1017)
                {
                    UnityEngine.AI.NavMeshPath pathTemp = new UnityEngine.AI.NavMeshPath();
                    UnityEngine.AI.NavMeshAgent agent = obj.GetComponent<UnityEngine.AI.NavMeshAgent>();
                    TeldeRia.Client.GameObjects.NKCharacterInfo targetInfo = TeldeRia.Client.Scene.WorldSystem.Instance.TragetCharInfo;
                    agent.enabled = true;
                    if (agent != null && targetInfo != null && agent.CalculatePath(targetInfo.Pos, pathTemp))
                    {
                        // A path with more than one corner means a detour; the cosine between the
                        // direction to the first path corner and the straight direction to the
                        // target measures how far it bends. A corner straight ahead gives 1 and a
                        // sideways corner gives 0; angleMin starts at 1 and keeps the smallest
                        // value.
                        if (pathTemp != null && pathTemp.corners.Length > 1)
                        {
                            float angleMin = 1;
                            for (int i = 0; i < pathTemp.corners.Length; i++)
                            {
                                Vector3 charDir = (pathTemp.corners[1] - obj.transform.position).normalized;
                                Vector3 targetDir = (targetInfo.Pos - obj.transform.position).normalized;
                                float cosTemp = Vector3.Dot(charDir, targetDir);
                                if (angleMin > cosTemp)
                                    angleMin = cosTemp;

                            }
                            // Below 0.86 the target counts as blocked and the cast is refused.
                            if (angleMin < 0.86f)
                            {
                                // 目标被阻挡不能释放技能
                                if (tip)
                                    LogicEvnetSystem.Publish(TeldeRia.Common.EvnetSystem.LogicEventName.EVE_HINT_MSG, TeldeRia.Common.EvnetSystem.LogicEventName.GROUP_UI, TeldeRia.Util.StringUtils.substitute(TeldeRia.Common.Data.GameGlobal.GetLang("目标被阻挡不能释放技能")));

                                bRes = false;
                            }
                        }
                    }
                    // This runs for every checked skill with a selected target, blocked or not, so
                    // the caster's agent is sent toward the selected target as a side effect. The
                    // path goes to the world's selected target, not to the target of the cast.
                    if (agent != null && targetInfo != null)
                        agent.SetDestination(targetInfo.Pos);
                }
            }
            return bRes;
        }



        /// <summary>
        /// Ends every running skill of the actor. isinterrupt only chooses between OnInterrupt and
        /// OnSkillStop on the instance; the stop, animation-finish and move-control notifications
        /// are sent in both cases, because StopSkillInstance is called with false. Unknown actor
        /// ids return without changes.
        /// </summary>
        public void StopSkill(int actorId, bool isinterrupt)
        {
            GameObject obj = GameSystem.Instance.GetGameObject(actorId);
            if (null == obj) return;

            int count = m_SkillLogicInfos.Count;
            for (int idx = count - 1; idx >= 0; --idx)
            {
                SkillLogicInfo info = m_SkillLogicInfos[idx];
                if (info != null && info.Sender == obj)
                {
                    if (isinterrupt)
                    {
                        info.SkillInst.OnInterrupt(obj, 0);
                    }
                    else
                    {
                        info.SkillInst.OnSkillStop(obj, 0);
                    }
                    StopSkillInstance(info,false);
                    m_SkillLogicInfos.RemoveAt(idx);
                }
            }
        }

        /// <summary>
        /// Finishes a running entry and returns its instance to the pool. With isInterrupt false it
        /// reports move-control finish (only if the skill controlled movement), animation finish
        /// and skill stop to GameSystem; with true it clears the move-control flag silently.
        /// </summary>
        private void StopSkillInstance(SkillLogicInfo info,bool isInterrupt)
        {
            if (!isInterrupt)
            {
                // if control move ==>
                if (info.SkillInst.IsControlMove)
                {
                    GameSystem.NotifyGameMoveControlFinish(info.Sender, info.SkillId, true);
                    info.SkillInst.IsControlMove = false;
                }

                GameSystem.NotifyGameAnimationFinish(info.Sender, true);

                GameSystem.NotifyGameStopSkill(info.Sender, info.SkillId);
            }
            else
            {
                // if control move ==>
                if (info.SkillInst.IsControlMove)
                {
                    info.SkillInst.IsControlMove = false;
                }
            }
            // Recycling always comes last, after the notifications have read SkillId and
            // SkillInst.
            RecycleSkillInstance(info.Info);
        }

        /// <summary>
        /// Resets the instance and frees the pool slot; the entry stays in its list so
        /// GetUnusedSkillInstanceInfoFromPool can hand it out again.
        /// </summary>
        private void RecycleSkillInstance(SkillInstanceInfo info)
        {
            info.m_SkillInstance.Reset();
            info.m_IsUsed = false;
        }
        
        /// <summary>
        /// Returns a pool entry already marked used, or null when no configuration or instance can
        /// be produced. A free pooled entry is reused with only its target id updated; otherwise a
        /// new instance is built and added to the pool.
        /// </summary>
        private SkillInstanceInfo NewSkillInstance(int skillId, NKCharacterInfo target)
        {
            SkillInstanceInfo info = GetUnusedSkillInstanceInfoFromPool(skillId);
            if (null == info)
            {
                // When role skill logic data is found, the script is assumed to be loaded already
                // and the instance is created directly (else branch below).
                SkillLogicData skillLogicData = NDKSporeSkill.Instance.GetRoleSkillLogic(skillId);
                if (null == skillLogicData)
                {
                    // Fallback to the skill config table; this path also loads the skill script
                    // before creating the instance.
                    skillLogicData = TeldeRia.Common.Manager.DataTableManager.Get<ConfigSkill>().ExtractData(TeldeRia.Common.Enum.SkillConfigType.SCT_SKILL, skillId) as SkillLogicData;
                    if (null == skillLogicData)
                    {
                        TeldeRia.Util.LogSystem.Error("Can't find skill config, skill:{0} !", skillId);
                        return null;
                    }

                    string sFileName = string.Empty;
                    sFileName = GamePathUtility.FileSteamingAssetsPath("Config/SkillDsl/" + skillLogicData.LogicDataFile);

                    // In the editor a script file under StreamingAssets is loaded from disk when
                    // it exists; otherwise it is read from the "GameRes" asset bundle by bare file
                    // name, and nothing is loaded if the bundle or name is missing.
                    if (Application.isEditor && File.Exists(sFileName))
                    {
                        SkillConfigManager.Instance.LoadSkillIfNotExist(skillLogicData.SkillId, skillLogicData.ResID, sFileName);
                    }
                    else
                    {
                        AssetBundle assetBundle = TeldeRia.Common.Manager.GameAssetBundleManager.GetAssetBundle("GameRes");
                        if (null != assetBundle)
                        {
                            string onlyname = GamePathUtility.GetOnlyFileName(skillLogicData.LogicDataFile);
                            if (!string.IsNullOrEmpty(onlyname))
                            {
                                ScriptableData.ScriptableDataFile scriptableDataFile = new ScriptableData.ScriptableDataFile();
                                scriptableDataFile.ReadDataFromStream(new BinaryReader(TeldeRia.Common.Data.GameGlobal.GetGameStream(onlyname)));
                                SkillConfigManager.Instance.LoadSkillScriptableDataFile(skillId, scriptableDataFile);
                            }
                        }
                    }

                    // Target id 0 stands for no target, both here and in m_targetId.
                    SkillInstance instance = SkillConfigManager.Instance.NewSkillInstance(skillLogicData.SkillId, target == null ? 0 : target.Id);
                    if (null == instance)
                    {
                        TeldeRia.Util.LogSystem.Error("Can't load skill config, skill:{0} !", skillId);
                        return null;
                    }

                    info = new SkillInstanceInfo();
                    info.m_SkillId = skillId;
                    info.m_ResID = skillLogicData.ResID;
                    info.m_SkillInstance = instance;
                    info.m_targetId = target == null ? 0 : target.Id;
                    info.m_IsUsed = true;

                    // The new entry joins the pool already marked used, so it can't be handed out
                    // again until recycled.
                    AddSkillInstanceInfoToPool(skillId, info);
                    return info;
                }
                else
                {
                    SkillInstance instance = SkillConfigManager.Instance.NewSkillInstance(skillLogicData.SkillId, target == null ? 0 : target.Id);
                    if (null == instance)
                    {
                        TeldeRia.Util.LogSystem.Error("Can't load skill config, skill:{0} !", skillId);
                        return null;
                    }

                    info = new SkillInstanceInfo();
                    info.m_SkillId = skillId;
                    info.m_ResID = skillLogicData.ResID;
                    info.m_SkillInstance = instance;
                    info.m_targetId = target == null ? 0 : target.Id;
                    info.m_IsUsed = true;

                    AddSkillInstanceInfoToPool(skillId, info);
                    return info;
                }
            }
            else
            {
                // Reused entries keep their SkillInstance object, so the target id must be
                // refreshed on both the instance and the info.
                info.m_IsUsed = true;
                info.m_SkillInstance.TargetId = target == null ? 0 : target.Id;
                info.m_targetId = target == null ? 0 : target.Id;
                return info;
            }
        }

        /// <summary>
        /// Linear scan returning the first entry with m_IsUsed false, or null when the skill id has
        /// no list or every entry is busy.
        /// </summary>
        private SkillInstanceInfo GetUnusedSkillInstanceInfoFromPool(int skillId)
        {
            SkillInstanceInfo skillInst = null;
            List<SkillInstanceInfo> lsInst = null;
            if( m_SkillInstancePool.TryGetValue(skillId, out lsInst) )
            {
                int count = lsInst.Count;
                for( int idx = 0; idx < count; ++idx )
                {
                    if (!lsInst[idx].m_IsUsed)
                    {
                        skillInst = lsInst[idx];
                        break;
                    }
                }
            }
            return skillInst;
        }

        /// <summary>
        /// Appends to the skill's list, creating it on first use; the same info added twice would
        /// appear twice.
        /// </summary>
        public void AddSkillInstanceInfoToPool(int skillId, SkillInstanceInfo info)
        {
            List<SkillInstanceInfo> lsInstmp = null;
            if( m_SkillInstancePool.TryGetValue(skillId, out lsInstmp))
            {
                lsInstmp.Add(info);
            }
            else
            {
                lsInstmp = new List<SkillInstanceInfo>();
                lsInstmp.Add(info);
                m_SkillInstancePool.Add(skillId, lsInstmp);
            }
        }

        /// <summary>
        /// Starts one skill for an actor from a skill node. It refuses while auto pathfinding is
        /// active, clearing the player's waiting skills instead. A skill already running for the
        /// same object and id is not restarted. On any exception the actor's waiting skills are
        /// cleared and the error is logged.
        /// </summary>
        public void StartSkill(int actorId, TeldeRia.Client.Skill.SkillNode node, NKCharacterInfo target)
        {
            try
            {
                if (TeldeRia.Common.Data.GameGlobalData.AutoFindRoadSetting.IsAutoFinding)
                {
                    NKDebugTool.LogError("----------------------->IsAutoFinding");
                    if (TeldeRia.Client.Scene.WorldSystem.Instance.PlayerSelf.SkillController != null)
                    {
                        TeldeRia.Client.Scene.WorldSystem.Instance.PlayerSelf.SkillController.WaiteSkillClear();
                    }
                    return;
                }

                GameObject obj = GameSystem.Instance.GetGameObject(actorId);
                if (null != obj)
                {
                    // 判断是否已启动的技能
                    var t = m_SkillLogicInfos.Find(info1 => info1.Sender == obj && info1.SkillId == node.SkillId);                    
                    if (t != null)
                    {
                        NKDebugTool.LogError("tester技能5");
                        return;
                    }

                    // Instance creation failure is reported as a stop, so listeners that saw the
                    // start request are told it ended.
                    SkillInstanceInfo info = NewSkillInstance(node.SkillId, target);
                    if (null != info)
                    {
                        m_SkillLogicInfos.Add(new SkillLogicInfo(obj, info));
                    }
                    else
                    {
                        GameSystem.NotifyGameStopSkill(obj, node.SkillId);
                        NKDebugTool.LogError("tester技能6");
                        return;
                    }

                    // The lookup finds the entry just added, since the duplicate check above
                    // ensures no older match exists.
                    t = m_SkillLogicInfos.Find(info1 => info1.Sender == obj && info1.SkillId == node.SkillId);                    
                    if (t != null)
                    {
                        // An instance already finished is left in the list without starting; the
                        // next Tick recycles it.
                        if (t.SkillInst.IsFinished)
                        {
                            NKDebugTool.LogError("tester技能7");
                            return;
                        }

                        if( null != OnGameSkillStart )
                        {
                            OnGameSkillStart(obj, node.SkillId);
                        }

                        GameSystem.NotifyGameAnimationStart(obj, true);

                        // Only player characters refresh the input control direction before the
                        // skill starts, so the skill reads the current stick direction.
                        NKCharacterInfo _srcInfo = WorldSystem.Instance.GetCharInfoByActorID(actorId);
                        if (_srcInfo.ObjInfo.IsPlayer)
                        {
                            TeldeRia.InputControl.PlayerControl.Instance.UpdateControlDir();
                        }

                        // Start comes after the start callback and animation notification so
                        // listeners are set up before triggers begin running.
                        t.SkillInst.Start(t.Sender);     

                        NKCharacterInfo _charInfo = WorldSystem.Instance.GetCharInfoByActorID(actorId);                        
                    }
                }
            }
            catch (System.Exception ex)
            {
                NKCharacterInfo _charInfo = WorldSystem.Instance.GetCharInfoByActorID(actorId);                
                    _charInfo.SkillController.WaiteSkillClear();

                NKDebugTool.LogError("StartSkill: skillid = "+node.SkillId+"   "+ex);
            }
        }

        /// <summary>
        /// Same start sequence as the node overload, but by skill id, without the auto-pathfinding
        /// check or player control-direction update; it returns before Start when the actor has no
        /// character info, leaving the entry for Tick to handle.
        /// </summary>
        public void StartSkill(int actorId, int skillId, NKCharacterInfo target = null)
        {
            try
            {
                GameObject obj = GameSystem.Instance.GetGameObject(actorId);
                if (null != obj)
                {
                    // 判断是否已启动的技能
                    SkillLogicInfo t = m_SkillLogicInfos.Find(info1 => info1.Sender == obj && info1.SkillId == skillId);
                    if( t != null )
                    {
                        return;
                    }

                    SkillInstanceInfo info = NewSkillInstance(skillId, target);
                    if (null != info)
                    {
                        m_SkillLogicInfos.Add(new SkillLogicInfo(obj, info));
                    }
                    else
                    {
                        GameSystem.NotifyGameStopSkill(obj, skillId);
                        return;
                    }

                    t = m_SkillLogicInfos.Find(info1 => info1.Sender == obj && info1.SkillId == skillId);

                    if( t != null )
                    {
                        if (t.SkillInst.IsFinished)
                        {
                            return;
                        }

                        if (null != OnGameSkillStart)
                        {
                            OnGameSkillStart(obj, skillId);
                        }

                        GameSystem.NotifyGameAnimationStart(obj, true);

                        NKCharacterInfo _srcInfo = WorldSystem.Instance.GetCharInfoByActorID(actorId);
                        if (_srcInfo == null) return;

                        t.SkillInst.Start(t.Sender);                        

                        NKCharacterInfo _charInfo = WorldSystem.Instance.GetCharInfoByActorID(actorId);
                    }
                }
            }
            catch (System.Exception ex)
            {
                NKCharacterInfo _charInfo = WorldSystem.Instance.GetCharInfoByActorID(actorId);
          
                    _charInfo.SkillController.WaiteSkillClear();

                NKDebugTool.LogError("StartSkill: skillid = " + skillId + "   " + ex);
            }
        }

        //服务器下发技能处理，指定朝向
        public void FaceStartSkill(int actorId, int skillId, float facedir,NKCharacterInfo target = null)
        {
            try
            {
                GameObject obj = GameSystem.Instance.GetGameObject(actorId);
                if (null != obj)
                {
                    // 判断是否已启动的技能
                    SkillLogicInfo t = m_SkillLogicInfos.Find(info1 => info1.Sender == obj && info1.SkillId == skillId);
                    if (t != null)
                    {
                        return;
                    }

                    ChangeDir(obj, facedir);

                    SkillInstanceInfo info = NewSkillInstance(skillId, target);
                    if (null != info)
                    {
                        m_SkillLogicInfos.Add(new SkillLogicInfo(obj, info));
                    }
                    else
                    {
                        GameSystem.NotifyGameStopSkill(obj, skillId);
                        return;
                    }

                    t = m_SkillLogicInfos.Find(info1 => info1.Sender == obj && info1.SkillId == skillId);
                    if (t != null)
                    {
                        if (t.SkillInst.IsFinished)
                        {
                            return;
                        }

                        if (null != OnGameSkillStart)
                        {
                            OnGameSkillStart(obj, skillId);
                        }

                        GameSystem.NotifyGameAnimationStart(obj, true);
                        t.SkillInst.Start(t.Sender);

                        NKCharacterInfo _charInfo = WorldSystem.Instance.GetCharInfoByActorID(actorId);
                    }
                }
            }
            catch (System.Exception ex)
            {
                NKCharacterInfo _charInfo = WorldSystem.Instance.GetCharInfoByActorID(actorId);
               
                    _charInfo.SkillController.WaiteSkillClear();
                UnityEngine.Debug.LogError("StartSkill="+ex);
            }
        }

        /// <summary>
        /// Sets yaw from radians, e.g. π gives 180 degrees; skipped entirely while the character
        /// has a no-move buff. Objects with no character info are still rotated.
        /// </summary>
        public static void ChangeDir(UnityEngine.GameObject obj, float direction)
        {
            Vector3 vec = new Vector3(0, direction * 180.0f / UnityEngine.Mathf.PI, 0);

            TeldeRia.Client.GameObjects.NKCharacterInfo info = TeldeRia.Client.Scene.WorldSystem.Instance.GetCharInfoByObj(obj);

            if (info != null && info.IsHaveNoMoveBuff())
                return;

            obj.transform.eulerAngles = vec;
        }

        /// <summary>
        /// Flattens the direction to the horizontal plane before assigning forward, so the object
        /// only yaws; also skipped under a no-move buff.
        /// </summary>
        public static void ChangeDir(UnityEngine.GameObject obj, Vector3 dir)
        {

            TeldeRia.Client.GameObjects.NKCharacterInfo info = TeldeRia.Client.Scene.WorldSystem.Instance.GetCharInfoByObj(obj);

            if (info != null && info.IsHaveNoMoveBuff())
                return;

            dir.y = 0;
            obj.transform.forward = dir;
            Vector3 ObjRqVec = obj.transform.rotation.eulerAngles;
        }

        /// <summary>
        /// Forwards a message id to the running instance of that skill on that actor; nothing
        /// happens if the skill is not running.
        /// </summary>
        public void SendMessage(int actorId, int skillId, string msgId)
        {
            GameObject obj = GameSystem.Instance.GetGameObject(actorId);
            if (null != obj)
            {
                SkillLogicInfo info = m_SkillLogicInfos.Find(info1 => info1.Sender == obj && info1.SkillId == skillId);
                if( info != null )
                {
                    if (info.SkillInst != null)
                        info.SkillInst.SendMessage(msgId);
                }
            }
        }

        /// <summary>
        /// Reused scratch vectors for the queued-request distance test in Tick, avoiding a new
        /// allocation each frame.
        /// </summary>
        ScriptRuntime.Vector3 TickVector1 = new ScriptRuntime.Vector3();
        ScriptRuntime.Vector3 TickVector2 = new ScriptRuntime.Vector3();

        /// <summary>
        /// Per-frame driver: first retries the queued out-of-range request, then advances every
        /// running skill and removes those whose object vanished or whose instance finished.
        /// Exceptions are logged and the outer profiler sample is always closed in finally.
        /// </summary>
        public void Tick()
        {
            try
            {
                NDKSporeMgr.Instance.ProfierBeginSample("GameSkillSystem.Tick");
                #region 处理优先级高的攻击指令
                if (m_WaitSkillCategoryList.First != null)
                {
                    SkillCategoryInfo c = m_WaitSkillCategoryList.First.Value;

                    // During the pre-newbie fight the caster's GameObject is re-resolved by
                    // charId; if it can't be found, the target's current skill is interrupted.
                    if(TeldeRia.Common.Data.GameGlobal.Data.m_PreNewBeeFight)
                    {
                        NKCharacterInfo characterInfo = TeldeRia.Client.Scene.WorldSystem.Instance.GetCharacterById(c.charId);
                        if (characterInfo != null)
                        {
                            c.obj = characterInfo.GameObj;
                        }

                        if (c.obj == null)
                        {
                            c.target.SkillController.ForceInterruptCurSkill();
                        }
                    }
                    NKCharacterInfo charInfo = TeldeRia.Client.Scene.WorldSystem.Instance.GetCharInfoByObj(c.obj);
                    if (charInfo != null && charInfo.SkillController != null)
                    {
                        TeldeRia.Client.Skill.SkillNode node = charInfo.SkillController.GetHead(c.category);

                        TickVector1.X = c.target.Pos.x;
                        TickVector1.Y = c.target.Pos.y;
                        TickVector1.Z = c.target.Pos.z;
                        TickVector2.X = c.obj.transform.position.x;
                        TickVector2.Y = c.obj.transform.position.y;
                        TickVector2.Z = c.obj.transform.position.z;
                        // Unlike PushSkill, this distance includes height and compares with
                        // getAttackDistance, which adds the selected target's monster range; the
                        // request stays queued on every tick it fails.
                        if (TeldeRia.Common.Geometry.Distance(TickVector1, TickVector2) <= getAttackDistance(node))
                        {
                            // 检查目标墙面积挡住了人，导致技能实际不可释放
                            if (CheckNavMesh(c.obj, c.category, false))
                            {
                                // Same heading formula as in PushSkill: Atan2(dx, dz) shifted into
                                // 0 to 2π before setting the three directions and the yaw.
                                float angle = UnityEngine.Mathf.Atan2(
                                    ((c.target.Pos.x - c.obj.transform.position.x)),
                                    ((c.target.Pos.z - c.obj.transform.position.z)));

                                if (angle < 0)
                                    angle = angle + UnityEngine.Mathf.PI * 2;

                                {
                                    TeldeRia.Client.Scene.WorldSystem.Instance.GetCharInfoByObj(c.obj).MovementStateInfo.SetFaceDir(angle);
                                    TeldeRia.Client.Scene.WorldSystem.Instance.GetCharInfoByObj(c.obj).MovementStateInfo.SetMoveDir(angle);
                                    TeldeRia.Client.Scene.WorldSystem.Instance.GetCharInfoByObj(c.obj).MovementStateInfo.SetSkillDir(angle);
                                    c.obj.transform.rotation = UnityEngine.Quaternion.Euler(0, angle * 180.0f / UnityEngine.Mathf.PI, 0);
                                }

                                GameSystem.NotifyGameStartSkill(c.obj, c.category, c.target, c.dir);
                                // Removal happens only after a successful start; a missing
                                // character or controller also leaves the request in place for
                                // later ticks.
                                m_WaitSkillCategoryList.Remove(m_WaitSkillCategoryList.First);
                            }
                        }
                    }
                }
                #endregion

                int count = m_SkillLogicInfos.Count;
                // Frame time in microseconds: a 0.016 s frame gives 16000.
                long deltaTimeTicks = (long)(UnityEngine.Time.deltaTime * 1000 * 1000);
                for (int idx = count - 1; idx >= 0; --idx)
                {
                    NDKSporeMgr.Instance.ProfierBeginSample("SkillLogicInfo:" + idx);
                    SkillLogicInfo info = m_SkillLogicInfos[idx];
                    // Skills whose sender no longer exists are not ticked; they get OnSkillStop
                    // and are then recycled in the same pass.
                    bool exist = GameSystem.Instance.ExistGameObject(info.Sender);
                    if (exist)
                    {
                        NDKSporeMgr.Instance.ProfierBeginSample("SkillLogicInfo:" + idx + ".Tick");
                        info.SkillInst.Tick(info.Sender, deltaTimeTicks);
                        NDKSporeMgr.Instance.ProfierEndSample();
                    }

                    if (!exist || info.SkillInst.IsFinished)
                    {
                        if (!exist)
                        {
                            NDKSporeMgr.Instance.ProfierBeginSample("OnSkillStop:" + idx);
                            info.SkillInst.OnSkillStop(info.Sender, 0);
                            NDKSporeMgr.Instance.ProfierEndSample();
                        }
                        // A finished skill still sends the stop, animation-finish and move-control
                        // notifications through StopSkillInstance.
                        StopSkillInstance(info);
                        m_SkillLogicInfos.RemoveAt(idx);
                    }
                    NDKSporeMgr.Instance.ProfierEndSample();
                }
            }
            catch (System.Exception ex)
            {
                UnityEngine.Debug.LogError("tester GameSkillSystem Tick:" + ex);
            }
            finally
            {
                NDKSporeMgr.Instance.ProfierEndSample();
            }
        }

        /// <summary>
        /// Attack distance is the head skill's RangeMax plus the monster range of the world's
        /// selected target, or of a searched target when none is selected; for example RangeMax 3
        /// and monsterrange 1.5 give 4.5. Non-monster targets add 0, and a null node returns 0.
        /// </summary>
        private float getAttackDistance(TeldeRia.Client.Skill.SkillNode node)
        {
            if (node == null)
            {
                return 0;
            }

            float monsterRange = 0;
            NKCharacterInfo targetCharInfo = TeldeRia.Client.Scene.WorldSystem.Instance.TragetCharInfo;
            if (targetCharInfo == null)
            {
                targetCharInfo = TeldeRia.Client.Scene.WorldSystem.Instance.FindTargetCharInfo(TeldeRia.Client.Scene.WorldSystem.Instance.PlayerSelf.GameObj, true);
            }

            if (targetCharInfo != null && targetCharInfo.CastNpcInfo() != null && targetCharInfo.CastNpcInfo().m_monsterNode != null)
            {
                monsterRange = targetCharInfo.CastNpcInfo().m_monsterNode.monsterrange;
            }

            return monsterRange + node.RangeMax;
        }

        /// <summary>
        /// Shorthand used by Tick that always takes the notifying, non-interrupt path.
        /// </summary>
        private void StopSkillInstance(SkillLogicInfo info)
        {
            StopSkillInstance(info, false);
        }

        /// <summary>
        /// Clears all loaded skill configs and the whole instance pool. Instances in
        /// m_SkillLogicInfos keep running from their own references but are no longer in the pool
        /// for reuse.
        /// </summary>
        public void ClearSkillConfig(UnityEngine.GameObject obj)
        {
            SkillConfigManager.Instance.Clear();
            m_SkillInstancePool.Clear();
        }
    }
}
