using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using GameServerStandIn;
using JalraNia.TeldeRiaEngine.TeldeRiaUtils;
using ProtoBuf;
using TeldeRia.Client.Scene;
using TeldeRia.Common.Data;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Network.EventSystem;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static GameServerTests;

// The jobs of the login view, role choice, the world, the main view, moving, the guide and the settings, run through the
// start as a user would (typed commands), with the server's replies fed through NetworkEventSystem.
public class LoginWorldJobsTests
{
    // The start up to its open login view; the lines it prints are kept.
    static List<string> StartAtLogin()
    {
        UiFrameworkTests.ClearGameState();
        Program.Setup(Path.Combine(Path.GetTempPath(), "jobs-tests", Path.GetRandomFileName()));
        List<string> shown = new List<string>();
        Program.Run(90, shown.Add);
        Assert.Equal(UIFramework.UIType.Login, UISystem.GetCurrentView());
        // With no notice service here, the notice manager's fetch ends in its network box: the user closes it.
        Type(shown, "click MaskRoot/prefab_msgBox(Clone)/btn_close", "frames 2");
        return shown;
    }

    static void Type(List<string> shown, params string[] commands)
    {
        foreach (string command in commands)
        {
            Assert.True(Program.Command(command, shown.Add));
        }
    }

    // The login queue: the server's waiting push opens the queue view with the place, the queue's length and the time
    // left; leaving the queue asks first.
    [Fact]
    public void QueuePushOpensTheQueueViewAndLeavingAsks()
    {
        List<string> shown = StartAtLogin();
        Receive(GS2CPackType.RESPONSECMD_SPR_LICENCE_NOTIFY, new WaitingClientData { waitingIndex = 5, waitingAllNum = 30, waitingLeftSecond = 125, waitingState = 1 });
        Type(shown, "frames 10", "show", "click QueueLoginView/Button_ExitLogin", "frames 5", "show", "click MaskRoot/prefab_msgBox(Clone)/btn_2", "frames 5");
        Assert.Contains(shown, line => line.Contains("QueueLoginView/Text_WaitingCurNumDes: \"目前排在第5名,\""));
        Assert.Contains(shown, line => line.Contains("QueueLoginView/Text_WaitingAllNum: \"有30名玩家正在排队\""));
        Assert.Contains(shown, line => line.Contains("QueueLoginView/Text_WaitingTime: \"2分5秒\""));
        Assert.Contains(shown, line => line.Contains("txt_content: \"退出排队后再次进入将重新排位，是否确认？\""));
        Assert.Equal(UIFramework.UIType.Login, UISystem.GetCurrentView());
    }

    // The server list, from the queue view's choice button (the development player's login view keeps its server box
    // hidden): the list service's reply (none here) read as ServerListDataManager reads it picks the newest server;
    // the list shows the zones' servers, and choosing another while queueing asks, then logs in to that server.
    [Fact]
    public void ServerListShowsTheZonesAndTheChosenServerIsLoggedInTo()
    {
        List<string> shown = StartAtLogin();
        ServerListDataManager.serverListData = JsonUtility.FromJson<ServerListData>("{\"role\":[],\"zone\":[{\"id\":1,\"name\":\"一区\",\"server\":["
            + "{\"sid\":11,\"name\":\"晨曦\",\"ip\":\"127.0.0.1\",\"port\":17001,\"gport\":17002,\"status\":1,\"up\":true},"
            + "{\"sid\":12,\"name\":\"星辰\",\"ip\":\"127.0.0.1\",\"port\":17003,\"gport\":17004,\"status\":1,\"online\":350}]}]}");
        LogicEvnetSystem.Publish(LogicEventType.Eve_SetDefaultServer);
        LogicEvnetSystem.Publish(MonoEventTag.UpdataServerList, "ServerListView");
        Receive(GS2CPackType.RESPONSECMD_SPR_LICENCE_NOTIFY, new WaitingClientData { waitingIndex = 5, waitingAllNum = 30, waitingLeftSecond = 125, waitingState = 1 });
        Type(shown, "frames 10", "show", "click QueueLoginView/Button_Choice", "frames 10", "click ServerListView/Bg/LeftPanel/Viewport/Content/Toggle(Clone)", "show",
            "click ServerListView/Bg/RightPanel/ServerListZone/Viewport/Content/ServerListItem(Clone)", "frames 5", "show", "click MaskRoot/prefab_msgBox(Clone)/btn_2", "frames 30", "show");
        Assert.Contains(shown, line => line.Contains("QueueLoginView/Text_ServerList: \"晨曦\""));
        Assert.Contains(shown, line => line.Contains("ServerListView/Bg/LeftPanel/Viewport/Content/Toggle(Clone)/Label: \"一区\""));
        Assert.Contains(shown, line => line.Contains("ServerListItem(Clone)/DayOfWeek: \"晨曦\""));
        Assert.Contains(shown, line => line.Contains("ServerListItem(Clone)/DayOfWeek: \"星辰\""));
        Assert.Contains(shown, line => line.Contains("txt_content: \"更换服务器后，将取消本服的排队，是否确认？\""));
        Assert.Equal("星辰", LoginView.instance_.transform.Find("Content/obj_sdk/ipf_server/serverName").GetComponent<Text>().text);
        Assert.Equal(17003, GameNetworkManager.port1);
        Assert.Contains(shown, line => line.EndsWith("hint 连接游戏用户服务器失败"));
    }

    // A list with no server flagged up (none recommended) still shows its zones, so a server can be chosen.
    [Fact]
    public void ServerListWithNoRecommendedServerShowsTheZones()
    {
        List<string> shown = StartAtLogin();
        ServerListDataManager.serverListData = JsonUtility.FromJson<ServerListData>("{\"role\":[],\"zone\":[{\"id\":1,\"name\":\"一区\",\"server\":["
            + "{\"sid\":12,\"name\":\"星辰\",\"ip\":\"127.0.0.1\",\"port\":17003,\"gport\":17004,\"status\":1}]}]}");
        LogicEvnetSystem.Publish(LogicEventType.Eve_SetDefaultServer);
        LogicEvnetSystem.Publish(MonoEventTag.UpdataServerList, "ServerListView");
        Receive(GS2CPackType.RESPONSECMD_SPR_LICENCE_NOTIFY, new WaitingClientData { waitingIndex = 5, waitingAllNum = 30, waitingLeftSecond = 125, waitingState = 1 });
        Type(shown, "frames 10", "click QueueLoginView/Button_Choice", "frames 10", "click ServerListView/Bg/LeftPanel/Viewport/Content/Toggle(Clone)", "show");
        Assert.Contains(shown, line => line.Contains("ServerListView/Bg/LeftPanel/Viewport/Content/Toggle(Clone)/Label: \"一区\""));
        Assert.Contains(shown, line => line.Contains("ServerListItem(Clone)/DayOfWeek: \"星辰\""));
    }

    // The notice button: with no notice fetched (no notice service here) it hints; with the service's reply, read as
    // NoticeDataManager reads it, it opens the notice's title, body and closing line.
    [Fact]
    public void NoticeButtonHintsWithoutANoticeAndShowsOneThatCame()
    {
        List<string> shown = StartAtLogin();
        Type(shown, "click LoginView/Content/obj_right/btn_Notice", "frames 5");
        Assert.Contains(shown, line => line.EndsWith("hint 网络信号过差，请检查网络连接"));

        typeof(NoticeDataManager).GetField("m_NoticeData", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
            .SetValue(NoticeDataManager.Instance, JsonUtility.FromJson<NoticeDataFormat>("{\"error_code\":\"0\",\"NoticeID\":\"7\",\"NoticeLists\":[\"开服公告\",\"今晚维护\",\"运营团队\"]}"));
        Type(shown, "frames 30", "click LoginView/Content/obj_right/btn_Notice", "frames 10", "show");
        Assert.Contains(shown, line => line.Contains("NoticeView/ScrollView/Viewport/Content/TextNotice: \"开服公告\n\""));
        Assert.Contains(shown, line => line.Contains("NoticeView/ScrollView/Viewport/Content/TextNotice (1): \"今晚维护\""));
        Assert.Equal("7", PlayerPrefs.GetString("m_NoticeIDKey"));
    }

    // Role choice: the role selector lists the account's role; its add slot opens the role creator, which refuses a taken
    // name on the server's answer and an empty one before sending, and takes the server's random name; back at the list,
    // a removal asks once, and the server's new list (no role) opens the creator. (Entering is the world's.)
    [Fact]
    public void RoleSelectorListsCreatorChecksNamesAndARoleIsRemoved()
    {
        Database database = new Database(Path.Combine(Path.GetTempPath(), "jobs-tests", Path.GetRandomFileName(), "database.json"));
        database.AddRole(database.AddAccount("carol", "pw"), "Hero", 0, 1);
        List<string> printed = new List<string>();
        GameServer server = GameServerTests.StartWithServer(database, printed);
        try
        {
            GameServerTests.LogIn("carol", "pw");
            string list = Show();
            string taken = Show("click RoleSelectorView/RoleList/RoleItem1/btn_add", "frames 100", "click RoleCreatorView/left/Mask/MoveImage/btn_lollita",
                "set RoleCreatorView/ipf_name Hero", "click RoleCreatorView/right/btn_create", "frames 30");
            string empty = Show("click RoleCreatorView/EmptyTipsPanel/btnClose", "set RoleCreatorView/ipf_name", "click RoleCreatorView/right/btn_create", "frames 5");
            GameServerTests.Type("click RoleCreatorView/EmptyTipsPanel/btnClose", "click RoleCreatorView/ipf_name/bottom/btn_sezi", "frames 10");
            Assert.Contains("RoleSelectorView/RoleList/RoleItem0/normal_obj/name: \"Hero\"", list);
            Assert.Contains("RoleCreatorView/EmptyTipsPanel/TipText: \"该名字已被使用，请道友重新输入。\"", taken);
            Assert.Contains("RoleCreatorView/EmptyTipsPanel/TipText: \"取名须为2～7个字符", empty);
            Assert.Single(printed, line => line.StartsWith("[game] create role"));
            Assert.Contains("[game] create role Hero: name in use", printed);
            Assert.Contains(printed, line => line.StartsWith("[game] request 1133: 2 | 0 | "));

            byte[] name = Encoding.UTF8.GetBytes("0:Mingyue");
            Assert.True(NetworkEventSystem.HandleMsg(1133, name, name.Length));
            Assert.Contains("RoleCreatorView/ipf_name: input \"Mingyue\"", Show("frames 3"));
            string asked = Show("click RoleCreatorView/left/btn_back", "frames 100", "click RoleSelectorView/RoleList/RoleItem0/normal_obj/btn_delete", "frames 5");
            Assert.Single(asked.Split('\n'), line => line.Contains("txt_content: \"确定要删除该角色吗？\""));
            Assert.Contains("view RoleCreatorView (current)", Show("click MaskRoot/prefab_msgBox(Clone)/btn_2", "frames 100"));
            Assert.Contains("[game] remove role 1", printed);
            Assert.Empty(database.FindAccount("carol").Roles);
        }
        finally
        {
            GameServerTests.Stop(server);
        }
    }

    // Switching account: the system settings' switch button leaves the world for the login view; another account logs in
    // and makes its role, whose entry leaves for the server with the new role.
    [Fact]
    public void SwitchAccountFromTheSettingsEntersWithTheNewRole()
    {
        List<string> printed = new List<string>();
        GameServer server = ServerConsoleTests.Enter(printed, role => role.MapCode = 1);
        try
        {
            GameServerTests.Type("click MainUIView/RightIconBox/Box/SystemSetting", "frames 30");
            Assert.StartsWith("view LoginView" + Environment.NewLine, Show("click SystemSettingView/BottomContent/Button", "frames 300"));
            GameServerTests.LogIn("erin", "pw");
            GameServerTests.Type("set RoleCreatorView/ipf_name Erin", "click RoleCreatorView/right/btn_create", "frames 400");
            Assert.Contains("[game] enter game Erin", printed);
            Assert.Contains("MainUIView/FacePlate/roleInfo/txt_name: \"Erin\"", Show("frames 30"));
            // The new role's first entry asks for the quality; then the main view is on top, the role creator closed.
            Assert.StartsWith("view MainUIView" + Environment.NewLine, Show("click SwitchQualityView/Button_Sure", "frames 30"));
            GameServerTests.Type(GameServerTests.GuideSteps);
        }
        finally
        {
            GameServerTests.Stop(server);
        }
    }
}

// The jobs of the world, the main view, moving, the guide and the settings, in the shared world.
[Collection(World.Name)]
public class WorldJobsTests : InTheWorld
{
    public WorldJobsTests(World world) : base(world)
    {
    }

    // The main view shows the role's data in its parts: the face plate's name, the radar map's map, the skill box's
    // cells, and the exp bar, which takes the server's experience change.
    [Fact]
    public void MainViewPartsShowTheRolesData()
    {
        string shown = Show();
        Assert.Contains("MainUIView/FacePlate/roleInfo/txt_name: \"Hero\"", shown);
        Assert.Contains("MainUIView/RadarMap/MapName: \"Wild field\"", shown);
        Assert.Contains("MainUIView/ExpBar/bg_left/txt_expPer: \"经验0%\"", shown);
        Assert.Contains("MainUIView/SkillBox/root/Skill2/obj_skill_2/img_suo/Text: \"10级\"", shown);
        Receive(GS2CPackType.NOTIFY_EXPCHANGE, GameGlobal.Data.RoleID + ":30:1:30:0:1:0:1:0");
        shown = Show();
        Assert.Contains("MainUIView/ExpBar/bg_left/txt_expPer: \"经验30%\"", shown);
        Assert.Contains("MainUIView/ExpBar/txt_expValue: \"30/100\"", shown);
    }

    // The map change: the radar map opens the local map and from it the world map, whose maps a role below the
    // new-player level can't go to: the hint says so and nothing is sent.
    [Fact]
    public void WorldMapRefusesARoleBelowTheNewPlayerLevel()
    {
        Assert.Contains("MapView/Panel2/Text_Tittle: \"Wild field\"", Show("click MainUIView/RadarMap/Map", "frames 30"));
        Assert.Contains("MapView/Panel1/Maps/1/Name: \"Main city\"", Show("click MapView/Panel2/Button", "frames 10"));
        Assert.Contains(GameServerTests.Type("click MapView/Panel1/Maps/1", "frames 5"), line => line.EndsWith("hint 等级达到10级时，才能离开Main city！"));
        Assert.Empty(Requests(203));
        GameServerTests.Type("click MapView/BtnClose", "frames 30");
    }

    // The settings: the main view's setting button opens the system settings with the quality the game runs at; the low
    // quality hides the others' effects, and closing keeps the settings in the player preferences and sends the auto
    // pick-up flags. The high quality and shown effects are set back.
    [Fact]
    public void SystemSettingsKeepTheQuality()
    {
        string quality = "SystemSettingView/LeftContent/content (5)/ToggleGroup/Toggle ";
        string effects = "SystemSettingView/RightContent/Scroll View/Viewport/Content/Cell(2)/GameObject/Toggle (3)";
        string game = "click SystemSettingView/RightContent/Scroll View/Viewport/Content/Cell(2)/button";
        Assert.Contains(quality + "(4): toggle on", Show("click MainUIView/RightIconBox/Box/SystemSetting", "frames 30", game));
        string shown = Show("click " + quality + "(2)");
        Assert.Contains(quality + "(4): toggle off", shown);
        Assert.Contains(effects + ": toggle on", shown);
        int sent = Requests(20687).Count;
        GameServerTests.Type("click SystemSettingView/TopObj/Btn_Close", "frames 10");
        GameServerTests.Until(() => Requests(20687).Count > sent, 60);
        Assert.EndsWith(": " + GameGlobal.Data.RoleID + " | 0|0|0|0|0|0|0 (no answer)", Requests(20687).Last());
        Assert.Equal(PerformanceTypes.LowUsage, NKPerformanceControl.PerformanceType);
        Assert.Equal(1, PlayerPrefs.GetInt("Setting_HideGameEffect"));

        Assert.Contains(quality + "(2): toggle on", Show("click MainUIView/RightIconBox/Box/SystemSetting", "frames 30", game));
        GameServerTests.Type("click " + quality + "(4)", "click " + effects, "click SystemSettingView/TopObj/Btn_Close", "frames 10");
        Assert.Equal(PerformanceTypes.HiUsage, NKPerformanceControl.PerformanceType);
        Assert.Equal(0, PlayerPrefs.GetInt("Setting_HideGameEffect"));
    }

    // Moving: the held up arrow pushes the main view's joystick, which walks the role ahead and sends each move (role,
    // map, walking, then the points in thousandths); letting go stops it and sends the end once.
    [Fact]
    public void HeldKeysWalkTheRoleAndSendTheMove()
    {
        Transform role = WorldSystem.Instance.PlayerSelf.GameObj.transform;
        Vector3 from = role.position;
        int moves = Requests(117).Count, ends = Requests(118).Count;
        GameServerTests.Type("key UpArrow 15", "frames 5");
        GameServerTests.Until(() => Requests(118).Count > ends, 60);
        Assert.True(role.position.z > from.z + 1f);
        Assert.Contains(": 1=" + GameGlobal.Data.RoleID + " 2=" + GameGlobal.Data.roleData.MapCode + " 3=1 ", Requests(117).Skip(moves).First());
        Assert.Equal(ends + 1, Requests(118).Count);
    }

    // The server's map change loads the new map with the role kept: the loading view closes, the main view shows the new
    // map and the guide leaves its loading; the change back puts the role where it stood on map 2.
    [Fact]
    public void ServersMapChangeLoadsTheMapAndClosesTheLoadingView()
    {
        Transform role = WorldSystem.Instance.PlayerSelf.GameObj.transform;
        Vector3 at = role.position;
        Receive(GS2CPackType.NOTIFY_CHANGEMAP, GameGlobal.Data.RoleID + ":0:1:5000:5000:0:0:0");
        GameServerTests.Until(() => !UISystem.IsUIOpen(UIFramework.UIType.LoadingGame, true), 300);
        string shown = Show();
        Assert.StartsWith("view MainUIView" + Environment.NewLine, shown);
        Assert.Contains("MainUIView/RadarMap/MapName: \"Main city\"", shown);
        Assert.False(UISystem.guideManager.IsInLoading);

        Receive(GS2CPackType.NOTIFY_CHANGEMAP, GameGlobal.Data.RoleID + ":0:2:" + Mathf.RoundToInt(at.x * 1000) + ":" + Mathf.RoundToInt(at.z * 1000) + ":0:0:0");
        GameServerTests.Until(() => !UISystem.IsUIOpen(UIFramework.UIType.LoadingGame, true), 300);
        Assert.Contains("MainUIView/RadarMap/MapName: \"Wild field\"", Show());
        Assert.Same(role, WorldSystem.Instance.PlayerSelf.GameObj.transform);
        Assert.Equal(at.x, role.position.x, 2);
        Assert.Equal(at.z, role.position.z, 2);
    }

    // Keys: the role's key bindings (KeyboardInput, on the role's model) open the local map with M, and M closes it again.
    [Fact]
    public void MapKeyOpensAndClosesTheMap()
    {
        Assert.Contains("MapView/Panel2/Text_Tittle: \"Wild field\"", Show("key M 1", "frames 30"));
        GameServerTests.Type("key M 1", "frames 30");
        Assert.False(UISystem.IsUIOpen(UIFramework.UIType.MapView));
    }
}
