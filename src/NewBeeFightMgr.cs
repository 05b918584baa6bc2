/*
 * Runs the client-side tutorial fight through one lazily created instance. GoToNewBee caches the
 * player's position and map. Init marks the stay, builds the monster waves, switches on client
 * fight and registers the end event, and Update drives the monster controller each frame. When
 * that end event fires, the story is marked finished and LeaveNewBee undoes the fight state. Once
 * the player is outside the tutorial scene, CheckBackFormNewBee tells the server and moves the
 * player back to the cached position.
 */
using UnityEngine;
using TeldeRia.Common.Data;
using TeldeRia.Client.Scene;
using TeldeRia.Common.Enum;
using TeldeRia.Client.GameObjects;
using TeldeRia.Client.ResManager;
using TeldeRia.Common.Resource;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Client.Kernel;
using TeldeRia.Network.Core;
using TeldeRia.Network.EventSystem;

public class NewBeeFightMgr
{
    #region 外部接口

    private NewBeeFightMgr() { }
    private static NewBeeFightMgr _mgr;
    public static NewBeeFightMgr Mgr {
        get
        {
            if (_mgr == null)
            {
                _mgr = new NewBeeFightMgr();
            }
            return NewBeeFightMgr._mgr;
        }
    }

    /// <summary>
    /// 怪物管理
    /// </summary>
    NewBeeMonsteController _monsters;
    /// <summary>
    /// Created on first use and kept for the manager's lifetime; resetFactor clears its contents
    /// rather than replacing it.
    /// </summary>
    public NewBeeMonsteController Monsters
    {
        get 
        {
            if (_monsters == null) _monsters = new NewBeeMonsteController();
            return _monsters;
        }
    }

    /// <summary>
    /// 是否进行新手关
    /// </summary>
    bool isOpenNewBee = true;
    /// <summary>
    /// Stays true until the end event sets NewPlayerStoryEnd to 1, which also makes TryLeave do
    /// nothing from then on.
    /// </summary>
    public bool PreEnter
    {
        get {
            return (GameGlobal.Data.roleData != null &&
                    GameGlobal.Data.roleData.NewPlayerStoryEnd <= 0 &&
                    isOpenNewBee);
        }
    }

    /// <summary>
    /// 该为新手状态
    /// </summary>
    bool isStay;
    /// <summary>
    /// Set by Init and cleared by CheckBackFormNewBee.
    /// </summary>
    public bool IsStay {
        get { return isStay; }
    }

    #endregion

    #region 进入该模式

    int cacheMapId;
    /// <summary>
    /// Held in the role data's thousandths; for example, 12500 becomes 12.5 when
    /// CheckBackFormNewBee converts it.
    /// </summary>
    int playerPosX;
    int playerPosY;
    int cacheDir;

    public void GoToNewBee()
    {
        playerPosX = GameGlobal.Data.roleData.PosX;
        playerPosY = GameGlobal.Data.roleData.PosY;
        cacheMapId = GameGlobal.Data.roleData.MapCode;
        NetworkEventSystem.RegisterServerMsgType((int)TCPServerCmds.CMD_SPR_NEWPLAYER_STORY_END, null);
    }

    private void sendLevel2Net()
    {
        // The packet body is only the role ID as text, for example "1001", sent under the
        // story-end command.
        string sendstr = string.Format("{0}", GameGlobal.Data.roleData.RoleID);
        GameNetworkManager.tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(GameNetworkManager.tcpClient.OutPacketPool, sendstr, (int)TCPServerCmds.CMD_SPR_NEWPLAYER_STORY_END));
    }

    /// <summary>
    /// Shared teardown for TryLeave and LeaveNewBee. It empties monsters, skills, pools, AI and
    /// scene monster resources, and reverses what Init switched on: client fight is turned off, and
    /// the main UI children state is published as true where Init published false.
    /// </summary>
    private void resetFactor()
    {
        Monsters.Clear();
        NKSkillInterface.Instance.OnClear();

        TeldeRiaObjectPoolMgr.Instance.Destroy();
        AIMonsterMachineMgr.Instance.Clear();
        MonsterResManager.Instance.ClearWithScene();
        NDKSporeMgr.Instance.m_bUseClientFight = false;
        SpeechBubbleManager.single.gameObject.SetActive(true);
        MainGame.currentMainGame.m_MainCamera.gameObject.SetActive(true);
        LogicEvnetSystem.Publish(LogicEventName.EvE_MainUIViewChildState, LogicEventName.GROUP_UI, true);
        LogicEvnetSystem.Publish(LogicEventName.EVE_NewBeeFightSetSkill, LogicEventName.GROUP_UI, string.Empty, true);
    }

    public void TryLeave()
    {
        if (!PreEnter) return;
        resetFactor();
    }

    public void CheckBackFormNewBee()
    {
        // Acts once per stay: isStay is cleared in the same block, so later calls do nothing until
        // Init sets it again.
        if (GameGlobal.GetMapSceneUIClass(-1) != SceneUIClasses.NewBeeFightCopy && isStay)
        {
            sendLevel2Net();
            GameSystem.UpdateGameObjectLocalPosition2D(WorldSystem.Instance.PlayerSelfId, playerPosX * 0.001f, playerPosY * 0.001f);
            isStay = false;
        }
    }

    /// <summary>
    /// 离开新手战斗副本
    /// </summary>
    public void LeaveNewBee()
    {
        resetFactor();

        MainUI_SideBox.shared.RefreshTask(false);
        RoleInfo pRoleInfo = WorldSystem.Instance.PlayerSelf;
        // Role data gets the cached entry position back; the scene object is moved later, in
        // CheckBackFormNewBee.
        GameGlobal.Data.roleData.PosX = playerPosX;
        GameGlobal.Data.roleData.PosY = playerPosY;

        NKCharacterInfo ncharinfo = new NKCharacterInfo(100);
        SystemOpenManager.Instance.CheckOpenSystem(-1, -1);
        LogicEvnetSystem.Publish("SelfHpChanged", "RoleData");
        MainGame.currentMainGame.CameraControll.m_SetRot_y = 1;
        GlobalMethod.ShowWuqi(WorldSystem.Instance.PlayerSelf.GameObj);
        // Life and magic are refilled to their maxima, and the player entity's Hp is set to match
        // the new LifeV.
        GameGlobal.Data.roleData.LifeV = GameGlobal.Data.roleData.MaxLifeV;
        WorldSystem.Instance.PlayerSelf.Hp = GameGlobal.Data.roleData.LifeV;
        GameGlobal.Data.roleData.MagicV = GameGlobal.Data.roleData.MaxMagicV;
        LogicEvnetSystem.Publish(LogicEventName.EVE_SkipGuide, LogicEventName.GROUP_GUIDE);

        LogicEvnetSystem.Publish(LogicEventType.EVE_MOD_GOODSGROUP_LOBBY, null);
        LogicEvnetSystem.Publish(LogicEventName.EvE_DiatanceJudage, LogicEventName.GROUP_UI, ncharinfo);

        NDKRoleSpore.Instance.SetAnimator(pRoleInfo.GameObj, pRoleInfo.RoleData.Occupation, pRoleInfo.RoleData.RoleSex, NDKRoleSpore.AniControllerName.Skill);
        
        LogicEvnetSystem.Publish("TransReplaceSkill", "SkillIconCell", 1);

        // Clears every activity flag and the animation name, so the player does not carry a
        // tutorial animation state out.
        if (WorldSystem.Instance.PlayerSelf != null)
        {
            WorldSystem.Instance.PlayerSelf.View.CharacterAnimationInfo.IsCaiJi = false;
            WorldSystem.Instance.PlayerSelf.View.CharacterAnimationInfo.IsWabao = false;
            WorldSystem.Instance.PlayerSelf.View.CharacterAnimationInfo.IsInductiveSoul = false;
            WorldSystem.Instance.PlayerSelf.View.CharacterAnimationInfo.IsTrans = false;
            WorldSystem.Instance.PlayerSelf.View.CharacterAnimationInfo.IsFishing_1 = false;
            WorldSystem.Instance.PlayerSelf.View.CharacterAnimationInfo.IsFishing_2 = false;
            WorldSystem.Instance.PlayerSelf.View.CharacterAnimationInfo.IsTaskAnim = false;
            WorldSystem.Instance.PlayerSelf.View.CharacterAnimationInfo.IsUseGood = false;
            WorldSystem.Instance.PlayerSelf.View.CharacterAnimationInfo.IsMoving = false;
            WorldSystem.Instance.PlayerSelf.View.CharacterAnimationInfo.IsMount = false;
            WorldSystem.Instance.PlayerSelf.View.CharacterAnimationInfo.AnimName = string.Empty;
        }
    }

    /// <summary>
    /// 进入新手战斗副本
    /// </summary>
    public void Init()
    {
        isStay = true;
        Monsters.Init();
        NKSporePhysical.Instance.ActiveAll();
        NDKSporeMgr.Instance.m_bUseClientFight = true;
        // Runs when the configured end event fires. The story is marked done first, so PreEnter is
        // already false while LeaveNewBee runs.
        ClientEventMgr.Mgr.AddEndEvent(ConfigNewBeeFight.endEventId, delegate ()
        {
            GameGlobal.Data.roleData.NewPlayerStoryEnd = 1;
            LeaveNewBee();
        });
        LogicEvnetSystem.Publish(LogicEventName.EvE_MainUIViewChildState, LogicEventName.GROUP_UI, false);
        NDKRoleSpore.Instance.SetAnimator(WorldSystem.Instance.PlayerSelf.GameObj, WorldSystem.Instance.PlayerSelf.RoleData.Occupation, WorldSystem.Instance.PlayerSelf.RoleData.RoleSex, NDKRoleSpore.AniControllerName.Skill);
    }

    #endregion

    /// <summary>
    /// 逻辑更新
    /// </summary>
    public void Update()
    {
        // Pressing P sends the story-end message at any time, whatever isStay holds.
        if (Input.GetKeyDown(KeyCode.P))
        {
            sendLevel2Net();
        }

        // Monsters update on every call, whether or not isStay is set.
        Monsters.Update();

        if (!isStay) return; 
    }
}
