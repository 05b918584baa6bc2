using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using GameServerStandIn;
using ProtoBuf;
using TeldeRia.Common.Data;
using TeldeRia.Network.EventSystem;
using Xunit;
using static GameServerTests;

// The jobs of chat, friends, mail, the space, teams, guilds, marriage, the house and the rankings, run through the start
// as a user would (typed commands) in the shared world, with the server's replies fed through NetworkEventSystem.
[Collection(World.Name)]
public class SocialTests : InTheWorld
{
    public SocialTests(World world) : base(world)
    {
    }

    // Chat: the main view's chat button opens the chat view; a line with an emoji sent on the current channel leaves
    // with its text (an empty line sends nothing); the server's chat message shows in the chat view and in the main
    // view's chat box.
    [Fact]
    public void ChatSendsALineAndShowsTheServersMessage()
    {
        string view = "ChatView/bg/obj_bottom/obj_text/";
        string shown = Show("click MainUIView/ChatBox/chatBg/btn_chat", "frames 30", "click " + view + "btn_chatMode", "click ChatView/other/obj_modeChose/bg/btn_mode_1",
            "click " + view + "btn_emoji", "set " + view + "ipf_textMsg hello there", "click ChatView/other/obj_emoji/bg/frame_bg/frame_1/prefabEmoji(Clone)");
        Assert.Contains(view + "btn_chatMode: \"当前\"", shown);
        Assert.Contains(view + "ipf_textMsg: input \"hello there[e12]\"", shown);
        GameServerTests.Type("click " + view + "btn_send", "frames 10", "click " + view + "btn_send", "frames 10");
        Assert.EndsWith(": 1=1 2=\"Hero\" 4=\"\" 6=\"hello there[e12]\" (no answer)", Requests(167).Single());

        // The guild tab sends to the guild, which a role with none can't.
        shown = Show("click ChatView/bg/toggleGroup/tgl_channel_2", "set " + view + "ipf_textMsg hello guild", "click " + view + "btn_send", "frames 3");
        Assert.Contains(view + "btn_chatMode: \"公会\"", shown);
        Assert.Contains("txt_msg: \"您没有公会\"", shown);

        Receive((int)GS2CPackType.RESPONSECMD_SPR_CHAT, new ChatResData { RoleID = 7, RoleName = "Ann", ChatIndex = 0, TextMsg = "hi Hero", Level = 3 });
        shown = Show("click ChatView/bg/toggleGroup/tgl_channel_5", "frames 5");
        Assert.Contains("scl_chat/content/prefabChatItem(Clone)/normalPart/contentPart/headPart/txt_name: \"Ann  <color=#f4c552>lv.3</color>\"", shown);
        Assert.Contains("scl_chat/content/prefabChatItem(Clone)/normalPart/contentPart/bg_text/txt_content: \"hi Hero\"", shown);
        Assert.Contains("MainUIView/ChatBox/chatBg/scl_chat/content/prefabChatItem(Clone)/Text: \"<color=#B47bf4>[Ann]</color>hi Hero\"", shown);
        GameServerTests.Type("click ChatView/bg/btn_close", "frames 5");
    }

    // Voice: the chat view's voice button is refused with a hint on this desktop player (the Yunva stand-in has no
    // service and there is no microphone), and the chat input stays.
    [Fact]
    public void VoiceIsRefusedOnTheDesktopPlayer()
    {
        string text = "ChatView/bg/obj_bottom/obj_text/";
        List<string> lines = GameServerTests.Type("click MainUIView/ChatBox/chatBg/btn_chat", "frames 30", "click " + text + "btn_voice", "frames 30");
        Assert.Contains(lines, line => line.EndsWith("hint 桌面端暂未开放此功能，敬请期待"));
        Assert.Contains(text + "ipf_textMsg: input", Show());
        GameServerTests.Type("click ChatView/bg/btn_close", "frames 5");
    }

    // Mail: the main view's mail button opens the mail page, which asks for the list; the server's list shows the mail and
    // opens the first, whose text and attachments show; taking them leaves with the mail's id, the server's answer is
    // hinted and the list asked for again; an empty list shows the empty mailbox.
    [Fact]
    public void MailListsReadsAndTakesTheAttachments()
    {
        string page = "FriendandEmailView/PageContiner/EmailPanel/";
        GameServerTests.Type("click MainUIView/ChatBox/chatBg/btn_email", "frames 30");
        Assert.EndsWith(": 1 (no answer)", Requests(373).Last());
        Receive(373, new List<MailData> { new MailData { MailID = 5, adjunctFlag = 1, overtime = DateTime.Now.AddDays(20).Ticks / 10000, Subject = "Gift", IsRead = 0 } });
        Assert.EndsWith(": 1 | 5 (no answer)", Requested(374));
        Receive(374, new MailData { MailID = 5, adjunctFlag = 1, Subject = "Gift", Content = "For you", SenderRName = "GM", SendTime = "today", Tongqian = 50,
            GoodsList = new List<GoodsData> { new GoodsData { GoodsID = 3, GCount = 2 } } });
        string shown = Show();
        Assert.Contains(page + "RightPage/Title: \"Gift\"", shown);
        Assert.Contains(page + "RightPage/ScrollView/Viewport/Content/content: \"For you\"", shown);
        Assert.Contains(page + "RightPage/FuJian/M1: \"50\"", shown);
        Assert.Contains(page + "RightPage/FuJian/Scroll View/Viewport/Content/PackItem(Clone)/Count: \"2\"", shown);

        int lists = Requests(373).Count;
        GameServerTests.Type("click " + page + "RightPage/GetButton", "frames 5");
        Assert.EndsWith(": 1 | 5 (no answer)", Requested(375));
        Assert.Contains(Receive(375, "1:5:3"), line => line.EndsWith("hint 邮件奖励领取成功！"));
        GameServerTests.Until(() => Requests(373).Count > lists, 30);
        Assert.Equal(lists + 1, Requests(373).Count);
        Receive(373, new List<MailData>());
        Assert.Contains(page + "LeftPage_Empty/Text: \"邮箱是空的!\"", Show());
        GameServerTests.Type("click FriendandEmailView/BTNContiner/CloseBtn", "frames 10");
    }

    // Friends: the chat box's friend button opens the friend view, which asks for the friend groups; the server's groups
    // show with their friends; the add page asks for recommended roles and refuses a search with an empty name.
    [Fact]
    public void FriendsListTheServersGroupsAndRefuseAnEmptySearch()
    {
        string tab = "FriendView/FriendTab/";
        GameServerTests.Type("click MainUIView/ChatBox/chatBg/btn_friend", "frames 30");
        Assert.EndsWith(": 1 (no answer)", Requested(1087));
        Receive((int)GS2CPackType.RESPONSECMD_SPR_UPDATE_CRLD, new List<FriendGroupingData> { new FriendGroupingData { GroupingID = 1, GroupingName = "好友",
            friendDataList = new List<FriendData> { new FriendData { DbID = 3, OtherRoleID = 7, OtherRoleName = "Ann", OtherLevel = 3, OnlineState = 1, MutualFriend = 1 } } },
            new FriendGroupingData { GroupingID = 2, GroupingName = "黑名单" } });
        string shown = Show();
        Assert.Contains(tab + "FriendList/Viewport/Content/MainToggle(Clone)/ViceToggles/7/Text: \"Ann\"", shown);
        Assert.Contains(tab + "FriendList/Viewport/Content/MainToggle(Clone)/Num: \"1/1\"", shown);

        string page = tab + "AddFriendPage/Add_Search/";
        GameServerTests.Type("click " + tab + "btn_addFriend", "frames 5");
        Assert.EndsWith(": 1 | 0 (no answer)", Requested(1079));
        Receive((int)GS2CPackType.RESPONSECMD_SPR_RECOMMONFRIEND, new RecommendFriendList { Index = 1 });
        Assert.Contains(GameServerTests.Type("click " + page + "btn_Search", "frames 30"), line => line.EndsWith("hint 搜索内容不能为空"));
        GameServerTests.Type("click " + page + "Btn_Close", "frames 5", "click FriendView/bg/btn_close", "frames 10");
    }

    // Master view: with the server's master data (no apprentices), the main view's master button opens the master view on
    // its system page, which asks for the data again; the server's answer with an apprentice shows the apprentice's row (the
    // view listens for that answer).
    [Fact]
    public void MasterViewShowsTheServersApprentice()
    {
        string cell = "MasterView/MasterSystem/R/Cells/0/";
        Receive((int)GS2CPackType.RESPONSECMD_SPR_M_PINIT, new InitMasterAndPrenticData { roleId = 1 });
        GameServerTests.Type("click MainUIView/RightIconBox/Box/Master", "frames 30");
        Assert.EndsWith(": 1 (no answer)", Requested(20610));
        Assert.Contains(cell + "Null: \"暂无徒弟\"", Show());
        Receive((int)GS2CPackType.RESPONSECMD_SPR_M_PINIT, new InitMasterAndPrenticData { roleId = 1, member = new List<MasterAndPrenticInforData> {
            new MasterAndPrenticInforData { roleId = 7, name = "Ann", level = 1, isMater = 2 } } });
        string shown = Show();
        Assert.Contains("MasterView/Toggles/Toggle (1): toggle on", shown);
        Assert.Contains(cell + "Parent/Text (1): \"Ann\"", shown);
        GameServerTests.Type("click MasterView/CoinsPos/coinspine(Clone)/Title/Button", "frames 10");
        Receive((int)GS2CPackType.RESPONSECMD_SPR_M_PINIT, new InitMasterAndPrenticData { roleId = 1 });
    }

    // Guild: the main view's guild button opens the guild list of a role with none, which asks for the guilds; its create
    // button opens the create page, which refuses a name too short and sends a good one; the server's refusal (money) is
    // hinted; closing the create page and the list closes the guild view.
    [Fact]
    public void GuildCreatePageSendsANameAndShowsTheRefusal()
    {
        string page = "GuildView/UIBody/Root_2/guildcreatepage(Clone)/";
        GameServerTests.Type("click MainUIView/RightIconBox/Box/Guild", "frames 30");
        Assert.EndsWith(": 1 | 0 | 0 | 50 (no answer)", Requested(304));
        string shown = Show("click GuildView/UIBody/Root_2/guildlistpage(Clone)/Btn_CreateOrQuit", "frames 30");
        Assert.Contains(page + "Conditions/Condition_1/Condition_Text: \"需要<color=#FFFFFF><color=#ed4343ff>500</color></color>金币\"", shown);
        List<string> lines = GameServerTests.Type("set " + page + "GuildNameInputField ab", "click " + page + "Btn_CreateGuild", "frames 30");
        Assert.Contains(lines, line => line.EndsWith("hint 公会名字长度在4~14个字或字符"));
        GameServerTests.Type("set " + page + "GuildNameInputField Dragons", "click " + page + "Btn_CreateGuild", "frames 5");
        Assert.EndsWith(": 1 | Dragons |  | 1 (no answer)", Requested(305));
        Assert.Contains(Receive(305, "-10:1:0"), line => line.EndsWith("hint 需要500金币才能创建公会"));
        GameServerTests.Type("click " + page + "btn_closeCreat", "frames 5", "click GuildView/UIBody/Root_2/guildlistpage(Clone)/Btn_Close", "frames 10");
    }

    // Team: the side box's team button opens the team list; a target asks for its teams, which the server's list shows; the
    // create button asks for a team of that target and the role's level range; the server's refusal is hinted; its team
    // data and answer show the team with the role as its leader; the team's end leaves none.
    [Fact]
    public void TeamCreateShowsTheTeamFromTheServersData()
    {
        string list = "TeamUIView/TeamList/";
        GameServerTests.Type("click MainUIView/SideBox/btn_team", "frames 30", "click " + list + "Scroll View (1)/Viewport/Content/DoubleToggles/2", "frames 5");
        Assert.EndsWith(": 1 | 2 | 20 | 0 (no answer)", Requested(916));
        Receive((int)GS2CPackType.RESPONSE_SEARCH_TEAM, new SearchTeamData { MatchType = 2, TeamDataList = new List<TeamData> { new TeamData { TeamID = 4, LeaderRoleID = 7, MatchType = 2,
            MatchMinLevel = 1, MatchMaxLevel = 10, TeamRoles = new List<TeamMemberData> { new TeamMemberData { RoleID = 7, RoleName = "Ann", Level = 3 } } } } });
        Assert.Contains(list + "Scroll View/Viewport/Content/7/Name: \"Ann\"", Show());
        GameServerTests.Type("click " + list + "CreateBtn", "frames 5");
        Assert.EndsWith(": 1 | 1 | 1 | 2 | 0 | 1 | 11 (no answer)", Requested(186));
        Assert.Contains(Receive(186, "-1:1:1:1:Hero:0:0:0:0:0:"), line => line.EndsWith("hint 您当前已在队伍中，无法创建队伍"));
        Receive(187, new TeamData { TeamID = 9, LeaderRoleID = 1, TeamRoles = new List<TeamMemberData> { new TeamMemberData { RoleID = 1, RoleName = "Hero", Level = 1, Occupation = 1 } } });
        Receive(186, "1:1:1:1:Hero:0:0:0:0:0:Hero's team");
        string shown = Show();
        Assert.Contains("TeamUIView/Team/MemberList/Cell(Clone)/Name: \"Hero\"", shown);
        Assert.Contains("TeamUIView/Team/DissolveTeamButton/Text: \"解散队伍\"", shown);
        Assert.Contains("MainUIView/SideBox/teamText: \"(1/5)\"", shown);
        Receive(187, new TeamData { TeamID = 9, LeaderRoleID = 0 });
        // The side box goes back to its tasks.
        GameServerTests.Type("click TeamUIView/CoinPoint/coinspine(Clone)/Title/Button", "frames 10", "click MainUIView/SideBox/btn_task", "frames 10");
    }

    // Team list: with a target chosen, the auto-match button starts matching and then offers to cancel it; a second tap
    // cancels and offers to match again.
    [Fact]
    public void TeamListAutoMatchButtonOffersTheNextStep()
    {
        string list = "TeamUIView/TeamList/";
        GameServerTests.Type("click MainUIView/SideBox/btn_team", "frames 30", "click " + list + "Scroll View (1)/Viewport/Content/DoubleToggles/2", "frames 5");
        Assert.Contains(list + "AutoBtn/Text: \"取消匹配\"", Show("click " + list + "AutoBtn", "frames 5"));
        Assert.Contains(list + "AutoBtn/Text: \"自动匹配\"", Show("click " + list + "AutoBtn", "frames 5"));
        GameServerTests.Type("click TeamUIView/CoinPoint/coinspine(Clone)/Title/Button", "frames 10", "click MainUIView/SideBox/btn_task", "frames 10");
    }

    // Team target the data lacks: the server's team whose match type no row of the data names still shows its members,
    // with no target named.
    [Fact]
    public void TeamPageShowsATeamWhoseTargetTheDataLacks()
    {
        GameServerTests.Type("click MainUIView/SideBox/btn_team", "frames 30");
        Receive(187, new TeamData { TeamID = 9, LeaderRoleID = 1, MatchType = 13, TeamRoles = new List<TeamMemberData> { new TeamMemberData { RoleID = 1, RoleName = "Hero", Level = 1, Occupation = 1 } } });
        Receive(186, "1:1:1:1:Hero:0:0:0:0:0:Hero's team");
        string shown = Show();
        Assert.Contains("TeamUIView/Team/MemberList/Cell(Clone)/Name: \"Hero\"", shown);
        Assert.Contains("TeamUIView/Team/Top/chose: \"\"", shown);
        Receive(187, new TeamData { TeamID = 9, LeaderRoleID = 0 });
        GameServerTests.Type("click TeamUIView/CoinPoint/coinspine(Clone)/Title/Button", "frames 10", "click MainUIView/SideBox/btn_task", "frames 10");
    }

    // Team applicants: the leader's apply page lists the server's applicants four a page; refusing both on the second
    // page goes back to the first, whose four still wait.
    [Fact]
    public void TeamApplyPageGoesBackWhenItsLastApplicantsAreRefused()
    {
        GameServerTests.Type("click MainUIView/SideBox/btn_team", "frames 30");
        Receive(187, new TeamData { TeamID = 9, LeaderRoleID = 1, TeamRoles = new List<TeamMemberData> { new TeamMemberData { RoleID = 1, RoleName = "Hero", Level = 1, Occupation = 1 } } });
        Receive(186, "1:1:1:1:Hero:0:0:0:0:0:Hero's team");
        Receive(1231, Enumerable.Range(1, 6).Select(i => new TeamMemberData { RoleID = 10 + i, RoleName = "A" + i, Level = 3 }).ToList());
        string page = "TeamUIView/ApplyList/", refuse = "click " + page + "MemberList/Cell(Clone)/Btns/btn_refuse";
        GameServerTests.Type("click TeamUIView/Main/Btn_Apply", "frames 10", "click " + page + "NextPageBtn", "frames 5");
        string shown = Show(refuse, "frames 5", refuse, "frames 5");
        Assert.Contains(page + "MemberList/Cell(Clone)/Name: \"A4\"", shown);
        Assert.Contains(page + "Null: hidden", shown);
        Receive(187, new TeamData { TeamID = 9, LeaderRoleID = 0 });
        GameServerTests.Type("click TeamUIView/CoinPoint/coinspine(Clone)/Title/Button", "frames 10", "click MainUIView/SideBox/btn_task", "frames 10");
    }

    // Role info: the face plate opens the role's info with its name and level; the detailed tab lists the attributes; a
    // level-up with too little experience is refused with a hint; the server's experience shows on the bar.
    [Fact]
    public void RoleInfoShowsTheRoleAndItsExperience()
    {
        string right = "RoleInfoView/Attribute/Right/";
        // The face plate is inert in the client-side (novice) fight, which SkillTests leave on in this process.
        NDKSporeMgr.Instance.m_bUseClientFight = false;
        string shown = Show("click MainUIView/FacePlate/roleInfo", "frames 30", "click " + right + "Tabs/Tab (2)", "frames 5");
        Assert.Contains("RoleInfoView/Attribute/Left/RoleName: \"Hero Lv.1级\"", shown);
        Assert.Contains(right + "Detailed/Scroll View/Viewport/Content/Cells/TitleCell(Clone)/Grid/19: \"最大生命:\"", shown);
        Assert.Contains(GameServerTests.Type("click " + right + "Tabs/Tab (1)", "click " + right + "Simple/Exp/Button", "frames 30"), line => line.EndsWith("hint 您当前经验不足，不能进行升级！"));
        Receive((int)GS2CPackType.NOTIFY_EXPCHANGE, "1:1:1:1:0:1:0:1:0");
        Assert.Contains(right + "Simple/Exp/Slider/Text: \"<color=#FFFFFFFF>1/</color><color=#FFFFFFFF>100</color>\"", Show());
        Receive((int)GS2CPackType.NOTIFY_EXPCHANGE, "1:0:1:1:0:3:0:1:0");
        GameServerTests.Type("click RoleInfoView/Main/CoinsPos/coinspine(Clone)/Title/Button", "frames 10");
    }

    // Rankings and other roles: the main view's ranking button opens the boards; the server's board data shows its rows
    // and the role's own place.
    [Fact]
    public void RankingsShowTheServersBoard()
    {
        GameServerTests.Type("click MainUIView/RightIconBox/Box/PaiHangBang", "frames 30");
        RankData hero = new RankData { RoleID = 1, RoleName = "Hero", rank = 1, Val1 = 30 };
        Receive((int)GS2CPackType.NOTIFY_RANK_DATA, new RankDataMinInfor { roleID = 1, myself = hero, Val1 = new CHartsListValue { Val1 = new List<RankData> {
            hero, new RankData { RoleID = 7, RoleName = "Ann", rank = 2, Val1 = 1 } } } });
        string row = "PaiHangBangView/Right/Scroll View/Viewport/Content/paihangitem(Clone)/Grid/";
        string shown = Show();
        Assert.Contains(row + "name: \"Ann\"" + Environment.NewLine, shown);
        Assert.Contains(row + "tihuan: \"30\"", shown);
        Assert.Contains(row + "name: \"Hero\"", shown);
        Assert.Contains("PaiHangBangView/Right/txt_myRank: \"1\"", shown);

        // Another role's row asks for that role; the server's answer opens its card, whose details button asks for its
        // details, which open the other role's info.
        GameServerTests.Type("click PaiHangBangView/Right/Scroll View/Viewport/Content/paihangitem(Clone)", "frames 5");
        Assert.EndsWith(": 1 | 7 | 9 (no answer)", Requested(1148));
        Assert.Contains(Receive((int)GS2CPackType.RESPONSE_OTHERROLEINFO, new StreamRoleDataToClient { Ret = -1, Type = 9 }), line => line.EndsWith("hint 没有找到数据"));
        Receive((int)GS2CPackType.RESPONSE_OTHERROLEINFO, new StreamRoleDataToClient { Type = 9, olineData = new RoleOlineData { RoleID = 7, Name = "Ann", Level = 3 } });
        Assert.Contains("RolePopView/bg/txt_name: \"Ann\"", Show("frames 30"));
        GameServerTests.Type("click RolePopView/bg/btns/btn_ck", "frames 5");
        Assert.EndsWith(": 1 | 7 | 0 (no answer)", Requested(1150));
        Receive((int)GS2CPackType.RESPONSE_OTHERROLEINFOIMPORT, new RoleDataSelect { RoleID = 7, RoleName = "Ann", Level = 3, Occupation = 1 });
        shown = Show("frames 30");
        Assert.Contains("OtherRoleInfoView/UIBody/LeftRoleInfo/UpperObj/Txt_title/Text: \"Ann\"", shown);
        Assert.Contains("OtherRoleInfoView/UIBody/LeftRoleInfo/UpperObj/Txt_Desc/Desc (1)/Level: \"3\"", shown);
        GameServerTests.Type("click OtherRoleInfoView/UIBody/bg/btn_close", "frames 10", "click PaiHangBangView/bg/btn_close", "frames 10");
    }

    // Guild list: the server's guilds show as rows (name, leader, members); a row's button applies to join that guild, and
    // the server's answer is shown.
    [Fact]
    public void GuildListShowsTheServersGuildsAndAppliesToOne()
    {
        string row = "GuildView/UIBody/Root_2/guildlistpage(Clone)/GuildListScroll/Viewport/Content/Item(Clone)/";
        GameServerTests.Type("click MainUIView/RightIconBox/Box/Guild", "frames 30");
        Receive((int)GS2CPackType.RESPONSE_BANGHUILIST, new BangHuiListData { TotalBangHuiItemNum = 1, BangHuiItemDataList = new List<BangHuiItemData> {
            new BangHuiItemData { BHID = 12, BHName = "Wolves", BZRoleName = "Ann", TotalNum = 8 } } });
        string shown = Show();
        Assert.Contains(row + "GuildName: \"Wolves\"", shown);
        Assert.Contains(row + "Leader: \"Ann\"", shown);
        Assert.Contains(row + "Num: \"8\"", shown);
        GameServerTests.Type("click " + row + "Btn_Apply", "frames 5");
        Assert.EndsWith(": 1 | 12 | Wolves (no answer)", Requested(311));
        Assert.Contains(Receive((int)GS2CPackType.RESPONSE_APPLYTOBANGHUI, "1:-1"), line => line.EndsWith("hint 申请列表已满"));
        GameServerTests.Type("click GuildView/UIBody/Root_2/guildlistpage(Clone)/Btn_Close", "frames 10");
    }

    // Finding a master: with the server's master data (its seal stage open), the master view's button opens the questions;
    // the four answers are shown and sent; the server's matches are listed, and a match's button asks to become its
    // apprentice, whose refusal is hinted.
    [Fact]
    public void MasterViewFindsAMasterFromTheServersMatches()
    {
        Receive((int)GS2CPackType.RESPONSECMD_SPR_M_PINIT, new InitMasterAndPrenticData { roleId = 1, SeverState = 1 });
        string answers = "click MasterViewSubmit/SelectPanel/Btns/Button (";
        string shown = Show("click MainUIView/RightIconBox/Box/Master", "frames 30", "click MasterView/MasterSystem/L/Null/ButtonApprentice", "frames 30",
            answers + "2)", "frames 5", answers + "1)", "frames 5", answers + "1)", "frames 5", answers + "3)", "frames 5");
        Assert.Contains("MasterViewSubmit/SumitPanel/Texts/Text (1)/Text: \"女\"", shown);
        GameServerTests.Type("click MasterViewSubmit/SumitPanel/Button (2)", "frames 5");
        Assert.EndsWith(": 1=1 2={1=2 2=1 3=1 4=3} (no answer)", Requested(20612));
        Receive((int)GS2CPackType.RESPONSECMD_SPR_M_PLIST, new ReturnMathcInforData { success = 1, successNumber = 1, info = new List<SimpleRoleData> { new SimpleRoleData { roleId = 7, name = "Ann", level = 40 } } });
        string row = "MasterViewList/Scroll View/Viewport/Content/Cell(Clone)/";
        Assert.Contains(row + "Name/Text: \"Ann\"", Show("frames 30"));
        GameServerTests.Type("click " + row + "Button", "frames 5");
        Assert.EndsWith(": 7 (no answer)", Requested(20613));
        Assert.Contains(Receive((int)GS2CPackType.RESPONSECMD_SPR_M_PSEARCH, "1:2:7"), line => line.EndsWith("hint 拜师失败"));
        GameServerTests.Type("click MasterView/CoinsPos/coinspine(Clone)/Title/Button", "frames 10");
        Receive((int)GS2CPackType.RESPONSECMD_SPR_M_PINIT, new InitMasterAndPrenticData { roleId = 1 });
    }

    // Space: another role's card opens that role's space, which it asks the server for; the server's space data shows its
    // name, level, signature and popularity, and its leave-message tab asks for the messages.
    [Fact]
    public void SpaceOpensAnotherRolesSpaceFromItsCard()
    {
        Receive((int)GS2CPackType.RESPONSE_OTHERROLEINFO, new StreamRoleDataToClient { Type = 9, olineData = new RoleOlineData { RoleID = 7, Name = "Ann", Level = 3 } });
        GameServerTests.Type("frames 30", "click RolePopView/bg/btns/btn_space", "frames 10");
        Assert.EndsWith(": 1 | 7 | 3 (no answer)", Requested(20691));
        Receive((int)GS2CPackType.RESPONECMD_SPR_RECENTVISITORS, new SpaceDataToClient { Type = 3, SpaceSafeClientData = new SpaceSafeClientData { RoleID = 7, Name = "Ann",
            Level = 3, AutograPh = "hello", PopulariTy = 12, SetUp = new int[] { 0, 0, 0, 0 } } });
        string left = "SpaceView/UIBody/group_left/";
        string shown = Show("frames 30");
        Assert.Contains(left + "group_name/txt_name: \"Ann\"", shown);
        Assert.Contains(left + "group_lvl/img_lvl/txt_lvl: \"Lv.3\"", shown);
        Assert.Contains(left + "group_input/input_sign: input \"hello\"", shown);
        Assert.Contains("space_leave_message(Clone)/main/group_top/btn_flower/txt_num: \"12\"", shown);
        Assert.EndsWith(": 1 | 7 | 1 | -1 (no answer)", Requested(20699));
        GameServerTests.Type("click SpaceView/UIBody/CoinsPos/coinspine(Clone)/Title/Button", "frames 10");
    }

    // Space, a mood's details: the role's own space (the server's data) lists another role's mood and its own; the other
    // role's mood shows no delete, and the role's own mood, opened next, offers its delete again.
    [Fact]
    public void SpaceDetailsOfTheRolesOwnMoodOfferItsDelete()
    {
        Receive((int)GS2CPackType.RESPONECMD_SPR_RECENTVISITORS, new SpaceDataToClient { Type = 1, SpaceSafeClientData = new SpaceSafeClientData { RoleID = 1, Name = "Hero",
            Level = 1, SetUp = new int[] { 0, 0, 0, 0 }, SpaceMoodDataList = new List<SpaceMoodClinetData> { new SpaceMoodClinetData { MoodId = 11, RoleID = 7, Name = "Ann",
            MoodContent = "hi Hero" }, new SpaceMoodClinetData { MoodId = 12, RoleID = 1, Name = "Hero", MoodContent = "hello" } } } });
        string mood = "SpaceView/UIBody/group_right/group_self/space_group_self(Clone)/sv_space/Viewport/Content/Space_img_cell2(Clone)";
        string details = "SpaceView/UIBody/group_right/group_details/space_group_details(Clone)/";
        string delete = details + "Scroll View/Viewport/Content/Space_img_cell2(Clone)/item/group_right/group_tools/tools/btn_delete: ";
        Assert.Contains(delete + "hidden", Show("frames 60", "click " + mood + "#1/item/group_right/group_content/txt_mood_content", "frames 10"));
        Assert.Contains(delete + "button", Show("click " + details + "btn_back", "frames 10", "click " + mood + "#2/item/group_right/group_content/txt_mood_content", "frames 10"));
        GameServerTests.Type("click SpaceView/UIBody/CoinsPos/coinspine(Clone)/Title/Button", "frames 10");
    }

    // Space settings: the own space's settings show the role's privacy switches; the server's saved settings (two of them
    // on) turn both on, and what the client sends back are those settings.
    [Fact]
    public void SpaceSettingsFollowTheServersSavedSettings()
    {
        Receive((int)GS2CPackType.RESPONECMD_SPR_RECENTVISITORS, new SpaceDataToClient { Type = 1, SpaceSafeClientData = new SpaceSafeClientData { RoleID = 1, Name = "Hero",
            Level = 1, SetUp = new int[] { 0, 0, 0, 0 } } });
        GameServerTests.Type("frames 60", "click SpaceView/UIBody/group_right/btn_setting", "frames 10");
        Receive(1141, new SpaceStreamToClientData { Ret = 0, SpaceStreamFromInfo = new SpaceStreamFromInfo { RoleID = 1, SetUp = new int[] { 1, 1, 0, 0 } } });
        string shown = Show("frames 10");
        Assert.Contains("SpaceView/UIBody/group_set/space_group_set(Clone)/Image/Toggle0: toggle on", shown);
        Assert.Contains("SpaceView/UIBody/group_set/space_group_set(Clone)/Image/Toggle1: toggle on", shown);
        Assert.EndsWith(": 1=1 2=\"\" 3=\"\" 4=\"\" 5=1 5=1 5=0 5=0 (no answer)", Requested(20696));
        GameServerTests.Type("click SpaceView/UIBody/group_set/space_group_set(Clone)/Image/closeBtn", "frames 5", "click SpaceView/UIBody/CoinsPos/coinspine(Clone)/Title/Button", "frames 10");
    }

    // Mounts (the house view): the main view's mount button opens the mounts of the data, asking the server for the role's;
    // the server's list selects the held mount with its name and speed; its ride button asks to ride it.
    [Fact]
    public void HouseViewShowsTheServersMountAndAsksToRideIt()
    {
        GameServerTests.Type("click MainUIView/RightIconBox/Box/Horse", "frames 30");
        Assert.EndsWith(": 1 | 1 (no answer)", Requested(20585));
        Receive((int)GS2CPackType.RESPONSECMD_SPR_MOUNTLIST, new MountListToClient { mountDataList = new List<MountData> { new MountData { DbID = 11, MountID = 2, unlockType = 999 } } });
        string shown = Show("frames 30");
        Assert.Contains("HouseView/miaoshubg/name: \"<color=#65C2E9FF>黑马</color>\"", shown);
        Assert.Contains("HouseView/miaoshubg/yidongzengjia: \"移动速度增加:130%\"", shown);
        GameServerTests.Type("click HouseView/yongjiujiesuowuyongjiu/Youjiujiesuoqicheng", "frames 5");
        Assert.EndsWith(": 1 | 11 | 1 | 0 (no answer)", Requested(20587));
        GameServerTests.Type("click HouseView/subObj/GlodBannerPoint/coinspine(Clone)/Title/Button", "frames 10");
    }

    // Team target: in the role's own team (the server's data), the team page's write button opens the target and level
    // choice, which lists the data's targets open at the role's level; its OK asks to match for the chosen target and levels.
    [Fact]
    public void TeamMatchViewSendsTheChosenTargetForMatching()
    {
        GameServerTests.Type("click MainUIView/SideBox/btn_team", "frames 30");
        Receive(187, new TeamData { TeamID = 9, LeaderRoleID = 1, TeamRoles = new List<TeamMemberData> { new TeamMemberData { RoleID = 1, RoleName = "Hero", Level = 1, Occupation = 1 } } });
        Receive(186, "1:1:1:1:Hero:0:0:0:0:0:Hero's team");
        string shown = Show("click TeamUIView/Team/Top/WriteButton", "frames 30");
        Assert.Contains("TeamMatchView/Scroll View/Viewport/Content/DoubleToggles/1/Text: \"组队副本\"", shown);
        int asked = Requests(186).Count;
        GameServerTests.Type("click TeamMatchView/BtnOK", "frames 10");
        GameServerTests.Until(() => Requests(186).Count > asked, 30);
        Assert.EndsWith(": 1 | 13 | 0 | 2 | 1 | 1 | 11 (no answer)", Requests(186).Last());
        Assert.StartsWith("view TeamUIView (current)", Show());
        Receive(187, new TeamData { TeamID = 9, LeaderRoleID = 0 });
        GameServerTests.Type("click TeamUIView/CoinPoint/coinspine(Clone)/Title/Button", "frames 10", "click MainUIView/SideBox/btn_task", "frames 10");
    }

    // Sworn brothers: the server's ceremony data (the birthday stage, this role's birthday not given) opens the sworn view on
    // its birthday page; its confirm sends the chosen birthday; the server's refusal and its end of the ceremony are hinted,
    // and the end closes the view.
    [Fact]
    public void SwornViewSendsTheBirthdayAndClosesAtTheCeremonysEnd()
    {
        Receive(1158, new SwornBrotherData { State = 0, SwornBrotherMemberList = new List<SwornBrotherMemberData> { new SwornBrotherMemberData { RoleID = 1, RoleName = "Hero" },
            new SwornBrotherMemberData { RoleID = 7, RoleName = "Ann" } } });
        Assert.Contains("SwornView/BirthDayInputRoot/DateTree/TextYearNum: \"1990\"", Show("frames 30"));
        GameServerTests.Type("click SwornView/FixedObj/BtnConfirm", "frames 10");
        Assert.EndsWith(": 1 | 19900101 (no answer)", Requested(1152));
        Assert.Contains(Receive(1152, "-3").Concat(GameServerTests.Type("frames 30")), line => line.EndsWith("hint 生日格式不对,请重新输入"));
        Assert.Contains(Receive(1159, "1").Concat(GameServerTests.Type("frames 30")), line => line.EndsWith("hint 有人中断了结拜"));
    }

    // Team work: in the role's team, the server's team-work reply opens the team-work view with its target and levels; its
    // prepare button asks the members to get ready; the server's end of the team work closes the view.
    [Fact]
    public void TeamWorkViewOpensFromTheServersTeamWorkAndAsksForReadiness()
    {
        Receive(187, new TeamData { TeamID = 9, LeaderRoleID = 1, TeamRoles = new List<TeamMemberData> { new TeamMemberData { RoleID = 1, RoleName = "Hero", Level = 1, Occupation = 1 } } });
        Receive(2800, new TeamworkCreateReply { ErrorCode = 1, GameTeamworkData = new TeamworkData { TeamworkID = 3, TeamworkRoleID = 1, MinLimitLevel = 1, MaxLimitLevel = 50,
            TeamworkMemberDataDict = new Dictionary<int, TeamworkTeamData> { { 1, new TeamworkTeamData { TeamID = 9, GroupNum = 1, TeamRoles = new List<TeamMemberData> { new TeamMemberData { RoleID = 1, RoleName = "Hero", Level = 1 } } } } } } });
        string shown = Show("frames 30", "click TeamWorkUIView/PanelBottom/BtnPrepare", "frames 5");
        Receive(2801, new TeamworkDestroyReply { ErrorCode = 1 });
        Receive(187, new TeamData { TeamID = 9, LeaderRoleID = 0 });
        Assert.Contains("TeamWorkUIView/PanelTop/BtnTarget/chose: \"无目标 等级：1-50\"", shown);
        Assert.EndsWith(": 1=1 2=2 (no answer)", Requested(2810));
    }

    // Engagement: an NPC's engagement operation opens the hint with the engagement goods the role holds, which opens the
    // engagement view; a proposal with no name is hinted, a named mutual friend is searched on the server, too little
    // gold is hinted, and with the gold the proposal leaves with its fields; the server's acceptance closes the view.
    [Fact]
    public void EngagementFromTheNpcsDialogProposesToAFriend()
    {
        int role = GameGlobal.Data.roleData.RoleID;
        long gold = GameGlobal.Data.roleData.YinLiang;
        Receive(GS2CPackType.RESPONSE_CLICKNPC, new NPCData { NPCID = 1610612739, ExtensionID = 3, OperationIDs = new List<int> { 5001 } });
        string shown = Show("frames 30", "click NPCDialogView/Common/Message/Btns/Scroll View/Viewport/Content/Cell(Clone)", "frames 30");
        Assert.Contains("EngagedHintView/titleTxt: \"订婚需要【Small potion】<color=#ffff00>(5/1)</color>\"", shown);
        shown = Show("click EngagedHintView/btn2", "frames 30");
        Assert.Contains("EngagedView/InputTxt2: input \"100\"", shown);
        Assert.Contains("EngagedView/item0/count: \"2\"", shown);
        Assert.Contains(GameServerTests.Type("click EngagedView/btn2", "frames 3"), line => line.EndsWith("hint 请输入您所需要订婚的对象名称"));

        Receive(GS2CPackType.RESPONSE_GETFRIENDS, new List<FriendData> { new FriendData { DbID = 3, OtherRoleID = 7, OtherRoleName = "Ann", OtherLevel = 3, FriendValue = 20, MutualFriend = 1 } });
        GameServerTests.Type("set EngagedView/InputTxt1 Ann", "click EngagedView/btn2", "frames 5");
        Requested("1132: " + role + " | Ann | 7");
        Assert.Contains(Receive(GS2CPackType.RESPONSE_FRIENDVALUE, 20).Concat(GameServerTests.Type("frames 30")), line => line.EndsWith("hint 金币不足，无法申请订婚"));
        Receive(GS2CPackType.NOTIFY_MONEY2CHANGE, role, 500, 1);
        GameServerTests.Type("click EngagedView/btn2", "frames 5");
        Requested("1113: " + role + " | 1 | 7 | 100");
        Receive(GS2CPackType.RESPONSE_SECONDEVELATION_MARRY, 1, 1, role, 7);
        Assert.Equal(7, GameGlobal.Data.roleData.EngagedRoleID);
        Assert.DoesNotContain("view EngagedView", Show("frames 30"));

        Receive(GS2CPackType.RESPONSE_SECONDEVELATION_MARRY, 1, 4, role, 7);
        Receive(GS2CPackType.NOTIFY_MONEY2CHANGE, role, gold, 1);
        Receive(GS2CPackType.RESPONSE_GETFRIENDS, new List<FriendData>());
        GameServerTests.Type("frames 60");
    }
}
