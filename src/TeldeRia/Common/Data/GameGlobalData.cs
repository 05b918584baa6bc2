/*
 * Holds the client's running game state in one object: account strings, the chosen role's data,
 * auto-fight and auto-road settings, the team, other roles and monsters, task targets and many UI
 * or transition flags. A few statics are process-wide switches shared by every instance and
 * untouched by ResetData. RoleID bridges choosing a role and loading its data. ResetData clears
 * the per-world collections and a few flags when the world is left.
 */
using System;
using System.Collections.Generic;
using TeldeRia.Common.Enum;
using UnityEngine;

namespace TeldeRia.Common.Data
{
    /// <summary>
    /// The running game's state (GameGlobal.Data). The login session is this same object, so
    /// CurrentSession.roleData and roleData are one value; RoleID, RoleName and RoleSex come from it.
    /// </summary>
    public class GameGlobalData
    {
        public static AutoFindRoadSetting AutoFindRoadSetting = new AutoFindRoadSetting();
        public static bool bAutoFightOperationFlag;
        public static bool IsToFollowLeader;
        public static bool needAutoFindRoadClickNpc;
        public static int ShareID;

        public GameGlobalData CurrentSession { get { return this; } }

        public RoleData roleData;
        public bool PlayGame;
        public string UserID = string.Empty;
        public string UserName = string.Empty;
        public string UserToken = string.Empty;
        public int UserIsAdult;
        public int RoleRandToken;
        public string RolePathString = string.Empty;
        public int GameServerID = 1;

        /// <summary>
        /// -1 is the id RoleID reports before any role is chosen and while no role data is loaded.
        /// </summary>
        private int roleID = -1;
        private RoleData roleDataBefore;  // the role data held when a role was chosen (an earlier role's)

        // The role's id: that of roleData once the chosen role's data has come.
        public int RoleID
        {
            // Compares by reference. Example: with role A's data loaded, setting RoleID = 7 stores
            // 7 and remembers A's object; the getter returns 7 until roleData becomes a different
            // object B, then returns B.RoleID. Reassigning A itself does not switch over, and a
            // null roleData always yields the stored id.
            get { return roleData != null && roleData != roleDataBefore ? roleData.RoleID : roleID; }
            set { roleID = value; roleDataBefore = roleData; }
        }
        /// <summary>
        /// With no role data, the name is empty and the sex is 0, rather than null or an error.
        /// </summary>
        public string RoleName { get { return roleData != null ? roleData.RoleName : string.Empty; } }
        public int RoleSex { get { return roleData != null ? roleData.RoleSex : 0; } }

        public SystemSettingData SysSetting = new SystemSettingData();
        public GameAutoFightData AutoFightData = new GameAutoFightData();
        public Dictionary<int, float> m_AutoFightSkillCdEndTime = new Dictionary<int, float>();
        public bool isSelfControlAutoFight;
        public bool isBreakAutoFightState;
        public bool isResumeAutoFight;
        public long LastAddLifeTicks;
        public long LastAddMagicTicks;

        public TeamData CurrentTeamData;
        public int createTeamType;
        /// <summary>
        /// Two independent indexes of other roles, by id and by name; nothing here keeps them in
        /// step, and ResetData clears both together.
        /// </summary>
        public Dictionary<int, RoleData> OtherRoles = new Dictionary<int, RoleData>();
        public Dictionary<string, RoleData> OtherRolesByName = new Dictionary<string, RoleData>();
        public Dictionary<int, MonsterData> SystemMonsters = new Dictionary<int, MonsterData>();

        public TaskNode selectTargetTask;
        public NPCData selectTargetNpcData;
        /// <summary>
        /// -1 means no target NPC; ResetData clears selectTargetNpcData but leaves this id as it
        /// was.
        /// </summary>
        public int TargetNpcID = -1;
        public long TaskLeftTimer;
        public InitMasterAndPrenticData masterData = new InitMasterAndPrenticData();  // the server's reply replaces it (closed, no relations till then)
        public FreightTaskSaveClientData freightTaskClientData;
        public FirmOrderClientData FirmOrderClientData;
        public SwornBrotherOnlineData CurrentSwornData;
        public SwornBrotherData CurrentSwornBrotherData;
        public BreakThroughLevelResData currentBreakThroughLevelResData;
        public MallLimitBuyNumListData mallLimitBuyNumListData;
        public int mallSurplusNum;
        public List<RedPacketBase> RedWorld = new List<RedPacketBase>();
        public List<RedPacketBase> RedSociety = new List<RedPacketBase>();
        public List<GoodsData> RecycleGoods;

        public int AutoRoadMapCode;
        public Vector3 AutoRoadPoint;
        public int AutoRoadOffset;
        public int AutoRoadCancelNum;
        /// <summary>
        /// These auto-road values describe one pending path request; ResetData drops only
        /// AutoRoadItemsList, keeping the map code, point, offset and action type.
        /// </summary>
        public ExtActionTypes AutoRoadExtActionType = ExtActionTypes.EXTACTION_NONE;
        public List<RoadItem> AutoRoadItemsList;
        /// <summary>
        /// Starts null, unlike the other dictionaries here, so a lookup needs a null check first.
        /// </summary>
        public Dictionary<int, MapTeleports> MapTeleportsDict;

        public bool WaitingForMapChange;
        public bool IsChangeMap;
        public bool m_ChangeMapFreeze;
        public bool IsWaitChangeModel;
        public bool IsTransDissolvePlaying;
        public bool IsTransparentLighttingPlaying;
        public bool IsUsingMainUIProgress;
        public bool m_TransFigureNow;
        public bool m_PlayDramaNow;
        public bool m_GuideNow;
        public bool m_Move2PosNow;
        public bool m_OpenControll;
        public bool m_PreNewBeeFight;
        public bool inRoleSlide;
        public bool realShangMa;
        /// <summary>
        /// Starts at -100 rather than 0, so time elapsed since it is at least 100 before any real
        /// value is stored, for any current time of 0 or more.
        /// </summary>
        public float LastMountOffByAttackTime = -100f;

        public DateTime ExamLeftTime;
        public int ExamType;
        public bool bAutoOpenAnswer;
        public bool bExpanded;
        public bool isJobPk;
        public bool isYTL_Out;
        public bool isShareDone;
        public int shareDoneRoleId = -1;
        public bool isSaveQuickUseDrug;
        public bool IsCustomerService;
        public bool IsAutocheckBox = true;  // the server's master suggestions show; the popup's own check box turns them off (MainGame.noShowBaishiPop)
        public bool ClearBaoTuNpc;
        public long AutoUserBaotuID;
        public long equipLoadId;
        public int SetSevenIconActive;
        public int LANVAREX_macketIndex;
        public int LANVAREX_macketSellId = -1;
        public int OffLineTime;
        public long OffLineExp;

        // Head-display defaults for the player's own name lines (0xAARRGGBB) and life bar width.
        public uint FactionBrushColor = 0xFF00FF00;
        /// <summary>
        /// Reading 0xAARRGGBB: 0xFF00FF00 is opaque green, 0xFFFFFF00 opaque yellow and 0xFFFFFFFF
        /// opaque white.
        /// </summary>
        public uint OtherNameBrushColor = 0xFFFFFF00;
        public uint SnameBrushColor = 0xFFFFFFFF;
        public double LifeTotalWidth = 100;

        // Clears the per-role state kept between maps when the player leaves the game world.
        public void ResetData()
        {
            // Only these fields are reset; account strings, settings, statics, RoleID and roleData
            // keep their values on this object.
            CurrentTeamData = null;
            // Clearing rather than replacing keeps any held references to these dictionaries
            // pointing at the live, now empty, maps.
            OtherRoles.Clear();
            OtherRolesByName.Clear();
            SystemMonsters.Clear();
            selectTargetTask = null;
            selectTargetNpcData = null;
            AutoRoadItemsList = null;
            m_AutoFightSkillCdEndTime.Clear();
            // Only Fighting is cleared; the player's auto-fight options, such as the radius and
            // pick-up colors, are kept.
            AutoFightData.Fighting = false;
            WaitingForMapChange = false;
            IsChangeMap = false;
        }
    }
}
