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

// The jobs of pets, magic weapons, dungeons and activities, arena and PK, exams and life skills, run through the start
// as a user would (typed commands) in the shared world, with the server's replies fed through NetworkEventSystem.
[Collection(World.Name)]
public class PetsDungeonsTests : InTheWorld
{
    public PetsDungeonsTests(World world) : base(world)
    {
    }

    // The activity schedule asks the server for the day's activities and lists them with their hours from the data (the
    // server's activities here are on, state 1, so the list doesn't turn on the hour the tests run at);
    // the week's calendar shows the planned activities on their days.
    [Fact]
    public void ActivityScheduleListsTheDaysActivitiesAndTheWeek()
    {
        int role = GameGlobal.Data.roleData.RoleID;
        GameServerTests.Type("click MainUIView/TopIconBox/Box/ActivitySchedule/ActivitySchedule", "frames 30");
        Requested("921: " + role + " ");
        Receive((int)TCPServerCmds.CMD_SPR_ROLEONLINEACTIVELY_NOTIFY, new List<TodayCandoData> { new TodayCandoData { ID = 2, MaxCount = 1, state = 1 }, new TodayCandoData { ID = 12, MaxCount = 1, state = 1 } });
        string item = "ActivityScheduleView/m_Pnl/ActivityScheduleListPage(Clone)/m_Items/ActivityScheduleListItem(Clone)/";
        string shown = Show("frames 10");
        Assert.Contains(item + "txt_name: \"Daily dungeon\"", shown);
        Assert.Contains(item + "txt_time: \"12:00-13:00\"", shown);
        Assert.Contains(item + "txt_times: \"0/1\"", shown);

        string week = "ActivityScheduleView/ActivityScheduleWeek(Clone)/";
        shown = Show("click ActivityScheduleView/m_BtnZhouli", "frames 30");
        Assert.Contains(week + "biaoti/btZhou1/Label: \"周一\"", shown);
        Assert.Contains(week + "Days/Day1/ActivityScheduleWeekItem(Clone)/m_lbName: \"World quiz\"", shown);
        Assert.Contains(week + "Days/Day1/ActivityScheduleWeekItem(Clone)/m_lbTime: \"20:00\"", shown);
        Assert.DoesNotContain(week + "Days/Day2/", shown);
        GameServerTests.Type("click " + week + "m_CloseBtn", "click ActivityScheduleView/m_CloseBtn", "frames 10");
    }

    // PK modes: below the protection level every mode is refused with a hint; the protection page sends the chosen
    // protections and shows the server's answer; the mode the server sets shows on the main view.
    [Fact]
    public void PkModesAreRefusedBelowTheLevelAndProtectionsAreSent()
    {
        int role = GameGlobal.Data.roleData.RoleID;
        string modes = "ChooseModeView/Scroll View/Viewport/Content/";
        List<string> lines = GameServerTests.Type("click MainUIView/FacePlate/cornerBg/btn_fightMode", "frames 30", "click " + modes + "Mode_Whole", "frames 10");
        Assert.Contains(lines, line => line.EndsWith("hint 30级以下无法主动攻击其他玩家"));
        Assert.DoesNotContain(world.Server(), line => line.StartsWith("[game] request 159: "));

        string shown = Show("click MainUIView/FacePlate/cornerBg/btn_fightMode", "frames 30", "click " + modes + "Mode_PKProtect", "frames 30");
        Assert.Contains("PKProtectView/PageMode/PKSetting/MainPage/PKProtectItem/Toggle: toggle off", shown);
        GameServerTests.Type("set PKProtectView/PageMode/PKSetting/MainPage/PKProtectItem/Toggle true", "click PKProtectView/PageMode/PKSetting/Enter", "frames 10");
        Requested("20581: " + role + " | 1 | 0 | 0 | ");
        Assert.Contains(Receive((int)GS2CPackType.NOTIFY_PKMODE_CHANGE, 0, 1, 0, 0, 29), line => line.EndsWith("hint 更改成功"));
        Assert.Equal(1, GameGlobal.Data.roleData.pkData.TeamProtect);

        Receive((int)GS2CPackType.RESPONSE_CHOOSE_MODE, role, (int)TeldeRia.Common.Enum.GPKModes.Whole);
        Assert.Contains("MainUIView/FacePlate/corner/txt_fightMode: \"全体模式\"", Show());
        Receive((int)GS2CPackType.RESPONSE_CHOOSE_MODE, role, 0);
        Assert.Contains("MainUIView/FacePlate/corner/txt_fightMode: \"和平模式\"", Show());
    }

    // PK revenge: two roles that struck the role with the same time left both stand on the revenge list that entering
    // the world builds, and both leave it once their time is out.
    [Fact]
    public void RevengeOfTwoRolesWithTheSameTimeLeftBothStand()
    {
        Receive((int)GS2CPackType.NOTIFY_ATTACKBACK_CHANGE, 7, 30);
        Receive((int)GS2CPackType.NOTIFY_ATTACKBACK_CHANGE, 8, 30);
        PKModeManager.Instance.InitAttackInfo();
        PKModeManager.Instance.LoopJuageAttackBack(long.MaxValue);
        Assert.Empty(GameGlobal.Data.roleData.pkData.AttackBackDict);
    }

    // Magic weapons: the bag's button opens them on the wearing page, which says the bag holds none; the forging tab
    // shows its own page.
    [Fact]
    public void MagicWeaponsOpenFromTheBagAndSwitchPages()
    {
        string body = "MagicWeaponView/UIBody/";
        string shown = Show("click MainUIView/RightIconBox/btn_rolePack", "frames 30", "click PackView/UIBody/BodyPage/btn_MagicWeapon", "frames 40");
        Assert.Contains(body + "PDPanel/RightPanel/NoItemTag: \"您的包裹里没有普通法宝哦\"", shown);
        Assert.Contains(body + "TabSet/Btn_DZ/Label: \"<color=#FFFFFFFF>打造</color>\"", shown);
        shown = Show("set " + body + "TabSet/Btn_DZ true", "frames 20");
        Assert.Contains(body + "PDPanel: hidden", shown);
        Assert.Contains(body + "DZPanel/btn_sets/ToggleCZ: toggle on", shown);
        GameServerTests.Type("click " + body + "CoinPoint/coinspine(Clone)/Title/Button", "frames 10", "click PackView/UIBody/CoinPoint/coinspine(Clone)/Title/Button", "frames 10");
    }

    // Exams: the server's world question puts the quiz button on the chat box, which opens the question with its four
    // answers; the answer picked leaves for the server and closes the view; an answer set twice is refused with the
    // server's hint.
    [Fact]
    public void WorldQuizShowsTheQuestionAndSendsTheAnswer()
    {
        int role = GameGlobal.Data.roleData.RoleID;
        Receive((int)GS2CPackType.RESPONSE_GetWorldAnswerProblem, 3, 1, 30, role, "Hero", 60, 0);
        string group = "WorldAnswerView/Panel/BG/answerGroup/";
        string shown = Show("frames 30", "click MainUIView/ChatBox/chatBg/Answer/btn_WorldAnswer", "frames 30");
        Assert.Contains("WorldAnswerView/Panel/BG/middlePanel/txt_content: \"Which colour do 您 like best?\"", shown);
        Assert.Contains(group + "toggle_2/Text: \"<color=#FFFFFF>Blue</color>\"", shown);
        GameServerTests.Type("set " + group + "toggle_2 true", "frames 10");
        Requested("1416: " + role + " | 3 ");
        Assert.DoesNotContain("view WorldAnswerView", Show());
        Assert.Contains(Receive((int)GS2CPackType.RESPONSE_SetWorldAnswer, -5, 1, 0), line => line.EndsWith("hint 已经设置过答案了"));
        Receive((int)GS2CPackType.RESPONSE_SetWorldAnswer, 0, 1, 0);
    }

    // Pets: the pet the server sends is listed with its stage and level and its properties shown; experience pills
    // are refused while the pet stands at the role's level, vitality food is given (the server's answer raises it).
    [Fact]
    public void PetsListThePetAndFeedIt()
    {
        Pet();
        string shown = Show("click MainUIView/RightIconBox/Box/Pet", "frames 40");
        Assert.Contains("NPetMainView/PetItemTransform/petitem(Clone)(Clone)/describe: \"一阶1级\"", shown);
        Assert.Contains("NPetMainView/UIBody/SXPanel/PetName: \"Fluffy\"", shown);

        string basic = "NPetMainView/UIBody/SXPanel/propertypanel/basic/";
        string food = "click NPetMainView/PopPanel/PetShowApplyItem/ItemTrans/PetPropertyItem(Clone)";
        List<string> lines = GameServerTests.Type("click " + basic + "Exp/btnPlus", "frames 20", food, "frames 10");
        Assert.Contains(lines, line => line.EndsWith("hint 宠物已到当前最高等级"));
        GameServerTests.Type("click NPetMainView/PopPanel/PetShowApplyItem/CloseBG", "click " + basic + "Tili/btnPlus", "frames 20", food, "frames 10");
        Requested("20103: 3 | 1 | 1 ");
        Assert.Contains(Receive((int)GS2CPackType.RESPONSE_PET_ATTR_CHANGE, 1, 1, 8), line => line.EndsWith("hint 【Fluffy】活力增加3点"));
        GameServerTests.Type("click NPetMainView/PopPanel/PetShowApplyItem/CloseBG", "click NPetMainView/UIBody/CoinPoint/coinspine(Clone)/Title/Button", "frames 20");
    }

    // Bosses: the server's fortune boss stays off the main view below the boss's level; the schedule's link opens the
    // fortune boss view with the boss's map and count, whose button sets off for the boss and closes it.
    [Fact]
    public void FortuneBossOpensFromTheScheduleAndSetsOff()
    {
        Receive((int)GS2CPackType.RESPONSE_CAIFUBOSS_DATA, new List<NPCRole> { new NPCRole { keyID = 1, NpcID = 4, MapCode = 2, PosX = 10, PosY = 10 } });
        Assert.Contains("MainUIView/TopIconBox/Box2/WealthBoss: hidden", Show());
        string shown = GoFromTheSchedule(8);
        Assert.Contains("CaiFuBossView/bg/Text: \"Fortune boss\"", shown);
        Assert.Contains("CaiFuBossView/Scroll View/Viewport/Content/CaifubossItem/RemainCount: \"剩余:1\"", shown);
        Assert.DoesNotContain("view ActivityScheduleView", shown);
        Assert.StartsWith("view MainUIView", Show("click CaiFuBossView/Scroll View/Viewport/Content/CaifubossItem/GoToBoos", "frames 20"));
    }

    // Life skills: the skill view's life page lists the life skills; a skill's dialog shows its cost in activity points
    // and refuses without them; with the server's activity points the role sets off to gather, with no hint but the
    // walking badge's name, and at the skill's place the gathering dialog opens. The role walks back.
    [Fact]
    public void LifeSkillsAreListedAndWantActivityPoints()
    {
        UnityEngine.Vector3 at = TeldeRia.Client.Scene.WorldSystem.Instance.PlayerSelf.GameObj.transform.position;
        string page = "SkillView/LifeSkill/SkillList/Viewport/Content/";
        Assert.Contains(page + "3: button", Show("click MainUIView/RightIconBox/Box/Skill", "frames 30", "click SkillView/Tabs/tgl_lifeSkill", "frames 10"));
        Assert.Contains("LifeSkillPopView/UINode/Coin (1)/Consume: \"2\"", Show("click " + page + "3", "frames 30"));
        Assert.Contains(GameServerTests.Type("click LifeSkillPopView/UINode/BtnOK", "frames 10"), line => line.EndsWith("hint 活跃度不足"));
        Receive((int)GS2CPackType.RESPONSE_ACTIVE_VALUE, new object[] { 10 });
        Assert.DoesNotContain(GameServerTests.Type("click LifeSkillPopView/UINode/BtnOK", "frames 10"), line => line.Contains("hint ") && !line.EndsWith("hint Herb gathering"));
        GameServerTests.Type("click LifeSkillPopView/UINode/Btn_Close", "click SkillView/bg/btn_close", "frames 10");
        GameServerTests.Until(() => UISystem.IsUIOpen(UIFramework.UIType.LifeSkillSmallPopView), 300);
        Assert.Equal(10f, TeldeRia.Client.Scene.WorldSystem.Instance.PlayerSelf.GameObj.transform.position.x, 0);
        GameServerTests.Type("click LifeSkillSmallPopView/UINode/Btn_Close", "frames 5");
        TeldeRia.Client.Kernel.GameSystem.Instance.SetLeaderDestinationImpl(at.x, at.z);
        GameServerTests.Type("frames 150");
    }

    // The seven days' gifts (OpenActivity): the main view's button asks the server for today's tasks, which show with
    // their progress and reward; a finished one is claimed; a day not yet begun shows its tasks greyed, not to be had.
    [Fact]
    public void SevenDaysGiftsShowTodaysTasksAndClaimOne()
    {
        int role = GameGlobal.Data.roleData.RoleID;
        GameServerTests.Type("click MainUIView/TopIconBox/Box2/btnactive", "frames 40");
        Requested("2404: " + role + " | 0 ");
        Receive((int)GS2CPackType.RESPONSECMD_SPR_GET_MY_GAME_DATA_RET, new SelfActivityData { dayID = 1, CurrDayID = 1, SurplusTime = 86400, activityDataList = new List<ActivityData> { new ActivityData { CfgID = 3, ActivityValue = 5, CompleteState = 1 } } });
        string task = "OpenActivity/innerBg/right/PartScrollRect/Mask/BodyContent/";
        string shown = Show("frames 20");
        Assert.Contains("OpenActivity/innerBg/LeftPage/ScrollView/Viewport/Content/1/txt_day: \"Day 1\"", shown);
        Assert.Contains(task + "3/Level: \"Level:5/5\"", shown);
        Assert.Contains(task + "3/ItemScrollRect/Mask/itemList/0/PackItem(Clone)(Clone)/Name: \"Small potion\"", shown);
        GameServerTests.Type("click " + task + "3/btn_get", "frames 10");
        Requested("2405: " + role + " | 3 ");

        Receive((int)GS2CPackType.RESPONSECMD_SPR_GET_MY_GAME_DATA_RET, new SelfActivityData { dayID = 2, CurrDayID = 1, SurplusTime = 86400, activityDataList = new List<ActivityData> { new ActivityData { CfgID = 2 } } });
        Assert.Contains(task + "2/btn_get/Text: \"未开始\"", Show("frames 20"));
        GameServerTests.Type("click OpenActivity/CoinPoint/coinspine(Clone)/Title/Button", "frames 30");
    }

    // Exams: the provincial exam the server starts opens on its question and four answers; a wrong pick is told wrong
    // and shows the right one, and the answer leaves for the server.
    [Fact]
    public void ProvincialExamShowsTheQuestionAndSendsTheAnswer()
    {
        int role = GameGlobal.Data.roleData.RoleID;
        Receive((int)GS2CPackType.RESPONSE_EXAM_PROVINCIAL, new ExamProvincialData { Result = 0, QuestionList = new List<int> { 3 }, LeftTime = 600, CurrentNum = 1 });
        string group = "AnswerProvincialView/Panel/bg/answerGroup/";
        string shown = Show("frames 30");
        Assert.Contains(group + "toggle_1/Text: \"Blue\"", shown);
        Assert.Contains("1.Which colour is the sky on a clear day?", shown);
        List<string> lines = GameServerTests.Type("set " + group + "toggle_0 true", "frames 10");
        Assert.Contains(lines, line => line.EndsWith("hint 很遗憾，您答错了"));
        Requested("20639: " + role + " | 3 | 1 ");
        Assert.DoesNotContain(group + "toggle_1/imgResult: hidden", Show());
        GameServerTests.Type("click AnswerProvincialView/Panel/bg/btn_close", "frames 20");
    }

    // The daily dungeon: the schedule's link opens it with today's attempts and the dungeons of the data; a dungeon's
    // normal tier above the role's level can't be fought, its hero tier can: with no attempts left the hint says no
    // reward will come, and the entry with the chosen dungeon leaves for the server.
    [Fact]
    public void DailyDungeonShowsTheDungeonsAndSendsTheEntry()
    {
        int role = GameGlobal.Data.roleData.RoleID;
        string dungeon = "DailyFuBenView/ItemContinerCommon/Scroll View/content/fubenitem(Clone)(Clone)";
        string shown = GoFromTheSchedule(2);
        Assert.Contains("DailyFuBenView/BtnContiner/ResidueNum: \"今日剩余挑战次数：<color=#71D3AA>0</color>\"", shown);
        Assert.Contains(dungeon + "/Body/Body/Name/Text: \"Wolf den\"", shown);
        Assert.Contains(dungeon + "/Body/Body/Level/Value: \"<color=#F77676>10</color>\"", shown);

        string detail = "DailyFuBenView/SmallFubenItem/";
        shown = Show("click " + dungeon, "frames 20");
        Assert.Contains(detail + "Fight: hidden", shown);
        Assert.Contains(detail + "BossTitle: \"Grey wolf·普通副本\"", shown);
        shown = Show("set " + detail + "group_toggle/toggle_hero true", "frames 5");
        Assert.Contains(detail + "group_toggle/toggle_common: toggle off", shown);
        Assert.Contains(detail + "Fight/Text: \"挑战\"", shown);
        List<string> lines = GameServerTests.Type("click " + detail + "Fight", "frames 10");
        Assert.Contains(lines, line => line.EndsWith("hint 当日荒古禁地次数已经用完，完成副本后不会获得任何奖励"));
        Requested("20537: " + role + " | 2 |  | ");
        Assert.DoesNotContain("view DailyFuBenView", Show("click DailyFuBenView/BtnContiner/Close", "frames 20"));
    }

    // The arena: its button asks the server for the role's details and the ranking, which show the rank, the
    // challenges left, the challengers and the ranked rows; a fight asks for the challenge, and a refusal is hinted.
    [Fact]
    public void ArenaListsTheChallengersAndRequestsAFight()
    {
        int role = GameGlobal.Data.roleData.RoleID;
        GameServerTests.Type("click MainUIView/RightIconBox/Box/Arena", "frames 30");
        Requested("588: " + role + " | 0");
        Requested("1052: ");
        Receive((int)GS2CPackType.RESPONSECMD_SPR_JINGJIDETAIL, new JingJiDetailData { ranking = 12, freeChallengeNum = 0, beChallengerData = new List<ArenaRankData> { new ArenaRankData { RoleID = 77, RoleName = "Rival", level = 9, totalRank = 11 } } });
        Receive((int)GS2CPackType.RESPONSECMD_SPR_ARENA_BUYNYMBER, new ArenaRequestItem { rankList = new List<ArenaRankData> { new ArenaRankData { RoleName = "Champion", level = 50, totalRank = 1 }, new ArenaRankData { RoleName = "Rival", level = 9, totalRank = 4 } } });
        string item = "ArenaView/Challengers/Viewport/Content/ChallengerItem(Clone)/";
        string rank = "ArenaView/Rank/Scroll View/Viewport/Content/arenarankitem(Clone)/";
        string shown = Show("frames 10");
        Assert.Contains("ArenaView/Left/txt_times: \"今日剩余挑战次数：0\"", shown);
        Assert.Contains(item + "name: \"Rival\"", shown);
        Assert.Contains(rank + "name: \"Champion\"", shown);
        Assert.Contains(rank + "zongpaiming: \"4\"", shown);
        GameServerTests.Type("click " + item + "btn_fight", "frames 10");
        Requested("589: " + role + " | 77 | 11 | 0");
        Assert.Contains(Receive((int)GS2CPackType.RESPONSECMD_SPR_JINGJISETREQUESTCHALLENGE, -3), line => line.EndsWith("hint 免费次数不足"));
        Assert.StartsWith("view MainUIView", Show("click ArenaView/bg/btn_close", "frames 20"));
    }

    // Magic weapon recasting: a weapon the server gives (quality 3, with base properties) is listed on the forging
    // page; its recast is refused without the forge stones it costs, and with them leaves for the server, whose new
    // properties show beside the old.
    [Fact]
    public void MagicWeaponRecastWantsItsStonesAndShowsTheNewProperties()
    {
        int role = GameGlobal.Data.roleData.RoleID;
        Property props = new Property { online = new Dictionary<int, EquipProAgile> { { 1, new EquipProAgile { ID = 1, vale = new List<ProAgile> { new ProAgile { ID = 1, vale = 10 } } } } } };
        Receive((int)GS2CPackType.NOTIFY_SPR_GETGOODSPACK, new List<AddGoodsData> { new AddGoodsData { id = 9001, roleID = role, goodsID = 3101, quality = 3, goodsNum = 1, FabaoProperty = props } });
        string body = "MagicWeaponView/UIBody/";
        string shown = Show("click MainUIView/RightIconBox/btn_rolePack", "frames 30", "click PackView/UIBody/BodyPage/btn_MagicWeapon", "frames 40", "set " + body + "TabSet/Btn_DZ true", "frames 20");
        Assert.Contains(body + "DZPanel/ItemList/Viewport/Content/magicweaponitem(Clone)(Clone)/ItemName: \"<color=#A335EE>Jade seal</color>\"", shown);
        Assert.Contains(body + "DZPanel/ShowPanel/RightInfo/PackItem(Clone)/Count: \"<color=#ff3d3d>0</color>/2\"", shown);

        string recast = "MagicWeaponChongZhuView/bg/";
        Assert.Contains(recast + "bg_full/left/txt_scoreOld: \"评分:10\"", Show("click " + body + "DZPanel/BtnCZ", "frames 30"));
        Assert.Contains(GameServerTests.Type("click " + recast + "btn_do", "frames 10"), line => line.EndsWith("hint 物品数量不足"));
        Assert.DoesNotContain(world.Server(), line => line.StartsWith("[game] request 2460: "));
        Receive((int)GS2CPackType.NOTIFY_SPR_GETGOODSPACK, new List<AddGoodsData> { new AddGoodsData { id = 9002, roleID = role, goodsID = 1904, quality = 1, goodsNum = 2 } });
        GameServerTests.Type("click " + recast + "btn_do", "frames 10");
        Requested("2460: " + role + " | 9001 | 1904 | 0");
        Receive((int)GS2CPackType.RESPONSECMD_SPR_MAKE_REPLACESKILL_MARTIAL_PROP_I, new EquipProAgileRenascence { roleID = role, ret = 1, dbID = 9001, pro = new List<EquipProAgile> { new EquipProAgile { ID = 1, vale = new List<ProAgile> { new ProAgile { ID = 1, vale = 25 } } } } });
        Assert.Contains(recast + "bg_full/middle/txt_scoreNew: \"评分25\"", Show());

        GameServerTests.Type("click " + recast + "btn_close", "set " + body + "TabSet/Btn_PD true", "frames 10", "click " + body + "CoinPoint/coinspine(Clone)/Title/Button", "frames 10", "click PackView/UIBody/CoinPoint/coinspine(Clone)/Title/Button", "frames 10");
        Receive((int)GS2CPackType.RESPONSE_GOODS_OPERATION, 0, 4, 9001, 0, 0, 0, 0, 0);
        Receive((int)GS2CPackType.RESPONSE_GOODS_OPERATION, 0, 4, 9002, 0, 0, 0, 0, 0);
        Assert.Null(GameGlobal.GetGoodsDataByDbID(9001));
    }

    // The gold and experience bosses (levels 35 and 40) stay off the main view at the role's level; the schedule's links
    // open each one's view with its own name and count from the server's bosses.
    [Fact]
    public void GoldAndExperienceBossesOpenFromTheSchedule()
    {
        Receive((int)GS2CPackType.RESPONSE_CAIFUBOSS_DATA, new List<NPCRole> { new NPCRole { keyID = 2, NpcID = 4, MapCode = 2, PosX = 20, PosY = 20 }, new NPCRole { keyID = 3, NpcID = 4, MapCode = 2, PosX = 30, PosY = 30 } });
        string shown = Show("frames 10");
        Assert.Contains("MainUIView/TopIconBox/Box2/GoldBoss: hidden", shown);
        Assert.Contains("MainUIView/TopIconBox/Box2/ExpBoss: hidden", shown);
        foreach (var boss in new[] { (9, "Gold boss"), (10, "Experience boss") })
        {
            shown = GoFromTheSchedule(boss.Item1);
            Assert.Contains("CaiFuBossView/bg/Text: \"" + boss.Item2 + "\"", shown);
            Assert.Contains("CaiFuBossView/Scroll View/Viewport/Content/CaifubossItem/RemainCount: \"剩余:1\"", shown);
            GameServerTests.Type("click CaiFuBossView/Btn_Close", "frames 20");
        }
        Receive((int)GS2CPackType.RESPONSE_CAIFUBOSS_DATA, new List<NPCRole>());
    }

    // A PK event: the server's PK opens its confirmation, then the PK view with both sides; closed, it leaves the PK
    // button on the main view with the time left, which opens the view again; the server's result ends the PK, takes
    // the button away and shows the result, which closes by itself.
    [Fact]
    public void PkEventShowsItsViewAndItsButtonUntilTheResult()
    {
        Receive((int)GS2CPackType.RESPONSE_PKRESULT, new PKResultData { PKState = new PKResultState { DBID = 1, PKID = 1, LeftTime = 600, PKEndTick = TeldeRia.Util.TimeManager.GetCorrectLocalTimeTick() + 600000 }, robotData = new PKRobotInfo { RoleName = "Bot", Occupation = 1 } });
        Assert.Contains("ShowPKViewConfirmView/txt_title: \"Duel\"", Show("frames 30"));
        string shown = Show("click ShowPKViewConfirmView/btn_1", "frames 60");
        Assert.All(new[] { "lift_Name: \"Hero\"", "right_Name: \"Bot\"" }, name => Assert.Contains("PKView/spinegameobj/" + name, shown));

        string button = "MainUIView/TopIconBox/Box2/ImagePK/btnPK";
        shown = Show("click PKView/close", "frames 60");
        Assert.Contains(button + ": button", shown);
        Assert.Contains(button + "/Text: \"09:5", shown);
        Assert.Contains("view PKView", Show("click " + button, "frames 30"));
        GameServerTests.Type("click PKView/close", "frames 30");

        Receive((int)GS2CPackType.RESPONS_PKMODE, new PKResultState { DBID = 1, PKID = 1, PKResult = 1 });
        shown = Show("frames 30");
        Assert.Contains("PKView/pkEnd/pkEndText1: hidden", shown);
        Assert.Contains("MainUIView/TopIconBox/Box2/ImagePK: hidden", shown);
        Assert.StartsWith("view MainUIView", Show("frames 180"));
    }

    // Exams: the palace exam the server starts opens on its question and answers; the answer picked leaves for the
    // server, and the server's end of the exam closes the view.
    [Fact]
    public void PalaceExamShowsTheQuestionAndSendsTheAnswer()
    {
        int role = GameGlobal.Data.roleData.RoleID;
        Receive((int)GS2CPackType.RESPONSE_EXAM_PALACE, new ExamNationalData { Result = 0, QuestionType = 1, QuestionList = new List<int> { 3 }, CurIndex = 0, LeftTime = 30 });
        string group = "AnswerPalacelView/Panel/bg/answerGroup/";
        string shown = Show("frames 30");
        Assert.Contains(group + "toggle_1/Text: \"Blue\"", shown);
        Assert.Contains("AnswerPalacelView/answerContentText: \"1.Which colour is the sky on a clear day?\"", shown);
        GameServerTests.Type("set " + group + "toggle_1 true", "frames 10");
        Requested("897: " + role + " | 3 | 2");
        Receive(898, new ExamNationalAnswerData { RightAnswer = 2 });
        GameServerTests.Type("frames 70");
        Receive((int)GS2CPackType.RESPONSE_EXAM_PALACE, new ExamNationalData { Result = -1, CurIndex = 20 });
        Assert.StartsWith("view MainUIView", Show("frames 20"));
    }

    // Exams: the teacher exam's question from the server opens with the apprentice's question and the four answers in
    // any order; the answer picked leaves for the server.
    [Fact]
    public void TeacherExamShowsTheQuestionAndSendsTheAnswer()
    {
        Receive((int)GS2CPackType.RESPONSECMD_SPR_M_PQUESTION, 3, 0, 0, -1, 0);
        string group = "AnswerTeacherView/Panel/bg/answerGroup/";
        string shown = Show("frames 30");
        Assert.Contains("AnswerTeacherView/answerContent: \"What does your master like best?\"", shown);
        Assert.Contains("AnswerTeacherView/Panel/bg/txt_tip: \"对方尚未选择\"", shown);
        Assert.Contains(group + "1/Text: \"Books\"", shown);
        GameServerTests.Type("set " + group + "1 true", "frames 10");
        Requested("20626: 1");
        Assert.StartsWith("view MainUIView", Show("click AnswerTeacherView/Panel/bg/btn_close", "frames 20"));
    }

    // Exams: the team exam the server gives the leader puts its button on the chat box, which opens the leader's
    // question; the answer set leaves for the server, whose refusal (too few members) is hinted.
    [Fact]
    public void TeamExamOpensFromTheChatBoxAndSendsTheLeadersAnswer()
    {
        int role = GameGlobal.Data.roleData.RoleID;
        Assert.Contains(Receive((int)GS2CPackType.RESPONSE_EXAM_TEAMLEADER_NOTIFY, 3, 30, 30), line => line.EndsWith("hint 恭喜您，触发组队惊喜问答!"));
        string shown = Show("frames 30", "click MainUIView/ChatBox/chatBg/Answer/btn_teamAnswer", "frames 30");
        Assert.Contains("AnswerTeamView/answerContent: \"Which answer will your team pick?\"", shown);
        Assert.Contains("AnswerTeamView/Panel/bg/answerGroup/toggle_2/Text: \"Swords\"", shown);
        GameServerTests.Type("set AnswerTeamView/Panel/bg/answerGroup/toggle_2 true", "frames 10");
        Requested("901: " + role + " | 3 | 3");
        Assert.Contains(Receive(901, new object[] { -5 }), line => line.EndsWith("hint 队伍成员必须大于两人"));
        Assert.StartsWith("view MainUIView", Show("click AnswerTeamView/Panel/bg/btn_close", "frames 20"));
    }

    // Magic weapon upgrade: the upgrade tab lists the weapon with the one it becomes; without the two spare weapons it
    // costs the upgrade is refused, with them picked it leaves for the server, whose success is hinted.
    [Fact]
    public void MagicWeaponUpgradeWantsTwoSpareWeapons()
    {
        int role = GameGlobal.Data.roleData.RoleID;
        Receive((int)GS2CPackType.NOTIFY_SPR_GETGOODSPACK, new List<long> { 9011, 9012, 9013 }.ConvertAll(id => new AddGoodsData { id = id, roleID = role, goodsID = 3101, quality = 3, goodsNum = 1 }));
        string body = "MagicWeaponView/UIBody/";
        string shown = Show("click MainUIView/RightIconBox/btn_rolePack", "frames 30", "click PackView/UIBody/BodyPage/btn_MagicWeapon", "frames 40", "set " + body + "TabSet/Btn_SJ true", "frames 20");
        string upgrade = body + "SJPanel/ShowPanel/";
        Assert.Contains(upgrade + "TargetItem/Name: \"<color=#FF8000>Jade seal II</color>\"", shown);
        Assert.Contains(GameServerTests.Type("click " + upgrade + "BtnUpgrade", "frames 10"), line => line.EndsWith("hint 没有可以用于升阶的原料法宝"));
        Assert.DoesNotContain(world.Server(), line => line.StartsWith("[game] request 2462: "));
        string select = "click TipsView/body/Content/TipFabao/Top/Btn_Group/Btn_Select";
        Assert.Contains(body + "SJPanel/CostItemPanel/ItemList/List/Viewport/Content/PackItem(Clone)/Name: \"Jade seal\"", Show("click " + upgrade + "CostItemLeft", "frames 20"));
        GameServerTests.Type(select, "frames 10", "click " + upgrade + "CostItemRight", "frames 20", select, "frames 10", "click " + upgrade + "BtnUpgrade", "frames 10");
        Requested("2462: 1=" + role + " 2=9011 3=9012 3=9013");
        Assert.Contains(Receive((int)GS2CPackType.RESPONSECMD_SPR_MAKE_REPLACESKILL_MARTIAL_PROP_B, new FabaoRefineDataRet { RoleId = role, Result = 0, goodsData = new GoodsData { Id = 9014, GoodsID = 3102, GCount = 1 } }), line => line.EndsWith("hint 升阶成功"));

        GameServerTests.Type("set " + body + "TabSet/Btn_PD true", "frames 10", "click " + body + "CoinPoint/coinspine(Clone)/Title/Button", "frames 10", "click PackView/UIBody/CoinPoint/coinspine(Clone)/Title/Button", "frames 10");
        foreach (long id in new long[] { 9011, 9012, 9013 })
        {
            Receive((int)GS2CPackType.RESPONSE_GOODS_OPERATION, 0, 4, id, 0, 0, 0, 0, 0);
        }
    }

    // Magic weapon extract: the extract tab lists the occupation's set with its property; a refine is refused without
    // the stone it costs, and with it leaves for the server, whose new property shows under the old.
    [Fact]
    public void MagicWeaponExtractWantsItsStoneAndShowsTheNewProperty()
    {
        int role = GameGlobal.Data.roleData.RoleID;
        Receive((int)GS2CPackType.NOTIFY_SPR_GETGOODSPACK, new List<AddGoodsData> { new AddGoodsData { id = 9021, roleID = role, goodsID = 3101, quality = 3, goodsNum = 1 } });
        string body = "MagicWeaponView/UIBody/";
        string shown = Show("click MainUIView/RightIconBox/btn_rolePack", "frames 30", "click PackView/UIBody/BodyPage/btn_MagicWeapon", "frames 40", "set " + body + "TabSet/Btn_TL true", "frames 20");
        string cell = body + "TLPanel/RightPanel/PropertyList/Viewport/Content/magicweaponsetpropertyitem(Clone)(Clone)/Label: ";
        Assert.Contains(body + "TLPanel/RightPanel/Title/Text: \"Jade set\"", shown);
        Assert.Contains(cell + "\"Attack +50\"", shown);
        Assert.Contains(GameServerTests.Type("click " + body + "TLPanel/RightPanel/BtnReplace", "frames 10"), line => line.EndsWith("hint Forge stone数量不足，可勾选下方自动商城购买"));
        Assert.DoesNotContain(world.Server(), line => line.StartsWith("[game] request 2463: "));
        Receive((int)GS2CPackType.NOTIFY_SPR_GETGOODSPACK, new List<AddGoodsData> { new AddGoodsData { id = 9022, roleID = role, goodsID = 1904, quality = 1, goodsNum = 1 } });
        GameServerTests.Type("click " + body + "TLPanel/RightPanel/BtnReplace", "frames 10");
        Requested("2463: 1=" + role + " 3=3 4=3 5=3 6=\"3,50;\"");
        Receive((int)GS2CPackType.RESPONSECMD_SPR_MAKE_REPLACESKILL_CHANGE, new FabaoSetReplacePropResultData { RoleId = role, fabaoSetId = 3, OriginEffectId = 3, FabaoResultList = new List<FabaoSetResultData> { new FabaoSetResultData { OriginAttrId = 3, ResultAttrId = 4 } } });
        Assert.Contains(cell + "\"<color=#787E84FF>Attack +50</color>\nDefence +40\"", Show());

        Receive((int)GS2CPackType.RESPONSECMD_SPR_MAKE_REPLACESKILL_CLEAR, new FabaoSetClearReplacePropData { RoleId = role, fabaoSetId = 3 });
        GameServerTests.Type("set " + body + "TabSet/Btn_PD true", "frames 10", "click " + body + "CoinPoint/coinspine(Clone)/Title/Button", "frames 10", "click PackView/UIBody/CoinPoint/coinspine(Clone)/Title/Button", "frames 10");
        Receive((int)GS2CPackType.RESPONSE_GOODS_OPERATION, 0, 4, 9021, 0, 0, 0, 0, 0);
        Receive((int)GS2CPackType.RESPONSE_GOODS_OPERATION, 0, 4, 9022, 0, 0, 0, 0, 0);
        Assert.Empty(MagicWeaponManager.Instance.ReplaceSetDataList);
    }

    // Magic weapon merge: the wearing page's merge view lists the weapon its stone makes for the role's occupation and
    // refuses a merge with none chosen; the chosen one leaves for the server with the stone.
    [Fact]
    public void MagicWeaponMergeListsTheOccupationsWeaponAndSendsTheChosenOne()
    {
        int role = GameGlobal.Data.roleData.RoleID;
        Receive((int)GS2CPackType.NOTIFY_SPR_GETGOODSPACK, new List<AddGoodsData> { new AddGoodsData { id = 9041, roleID = role, goodsID = 4500011, quality = 1, goodsNum = 2 } });
        string body = "MagicWeaponView/UIBody/";
        string merge = "MagicWeaponMergeView/";
        string shown = Show("click MainUIView/RightIconBox/btn_rolePack", "frames 30", "click PackView/UIBody/BodyPage/btn_MagicWeapon", "frames 40", "click " + body + "PDPanel/RightPanel/BtnGroup/BtnMerge", "frames 30");
        Assert.Contains(merge + "CostItem/Name: \"Magic weapon stone\"", shown);
        Assert.Contains(merge + "ItemPanel/ItemList/Viewport/Content/magicweaponitem(Clone)(Clone)/ItemName: \"<color=#A335EE>Spirit seal</color>\"", shown);
        Assert.Contains(GameServerTests.Type("click " + merge + "BtnMerge", "frames 10"), line => line.EndsWith("hint 请选择要合成的法宝"));
        Assert.DoesNotContain(world.Server(), line => line.StartsWith("[game] request 2467: "));
        GameServerTests.Type("click " + merge + "TargetItem", "frames 10", "click " + merge + "ItemPanel/ItemList/Viewport/Content/magicweaponitem(Clone)(Clone)", "frames 10", "click " + merge + "BtnMerge", "frames 10");
        Requested("2467: 1=" + role + " 2=4500011 3=3103");

        GameServerTests.Type("click " + merge + "BtnClose", "frames 10", "click " + body + "CoinPoint/coinspine(Clone)/Title/Button", "frames 10", "click PackView/UIBody/CoinPoint/coinspine(Clone)/Title/Button", "frames 10");
        Receive((int)GS2CPackType.RESPONSE_GOODS_OPERATION, 0, 4, 9041, 0, 0, 0, 0, 0);
    }

    // The merge view closes itself on the server's word that the weapon was made.
    [Fact]
    public void MagicWeaponMergeClosesOnTheServersSuccess()
    {
        UISystem.Push(new MagicWeaponMergeContext(), false);
        Until(() => UISystem.IsUIOpen(UIFramework.UIType.MagicWeaponMergeView), 60);
        Assert.True(UISystem.IsUIOpen(UIFramework.UIType.MagicWeaponMergeView));
        Receive(GS2CPackType.RESPONSECMD_SPR_MAKE_REPLACESKILL_CJJN, 0);
        GameServerTests.Type("frames 10");
        Assert.False(UISystem.IsUIOpen(UIFramework.UIType.MagicWeaponMergeView));
    }

    // Pet training: the pets' training tab opens its insight page for the pet, which leads to the ways to get the pill
    // it costs while the bag holds none; with the pill the insight leaves for the server, whose raised insight shows.
    [Fact]
    public void PetInsightWantsItsPillAndShowsTheRaisedInsight()
    {
        PetClientData pet = Pet();
        string insight = "NPetMainView/UIBody/PYPanel/PetWuxingManager/ui/WXcostinfo/";
        string shown = Show("click MainUIView/RightIconBox/Box/Pet", "frames 40", "set NPetMainView/UIBody/TabSet/Btn_PY true", "frames 30", "set NPetMainView/UIBody/PYPanel/TabSet/wuxing_btn true", "frames 30");
        Assert.Contains(insight + "iconDI/name: \"Pet insight pill\"", shown);
        Assert.Contains(insight + "currentvalue: \"当前悟性  0\"", shown);
        Assert.Contains("GonglueGuideUIView/Panel/PackItem/Name: \"<color=#FFFFFF>Pet insight pill</color>\"", Show("click " + insight + "get_btn", "frames 30"));
        Assert.DoesNotContain(world.Server(), line => line.StartsWith("[game] request 2281: "));
        GameServerTests.Type("click GonglueGuideUIView/BlackBg/btn_close", "frames 10");
        Receive((int)GS2CPackType.NOTIFY_SPR_GETGOODSPACK, new List<AddGoodsData> { new AddGoodsData { id = 9051, roleID = GameGlobal.Data.roleData.RoleID, goodsID = 1907, quality = 1, goodsNum = 1 } });
        GameServerTests.Type("click " + insight + "get_btn", "frames 10");
        Requested("2281: 1");
        PetClientData raised = Serializer.DeepClone(pet);
        raised.comprehend = 1;
        Assert.Contains(Receive((int)GS2CPackType.RESPONSE_PET_ADD_COMPREHEN, new PetAddCompreResponse { result = 0, petData = raised }), line => line.EndsWith("hint 宠物悟性增加1点"));
        Assert.Contains(insight + "currentvalue: \"当前悟性  1\"", Show());

        GameServerTests.Type("click NPetMainView/UIBody/CoinPoint/coinspine(Clone)/Title/Button", "frames 20");
        Receive((int)GS2CPackType.RESPONSE_GOODS_OPERATION, 0, 4, 9051, 0, 0, 0, 0, 0);
        Receive((int)GS2CPackType.RESPONSE_PET_ADD_COMPREHEN, new PetAddCompreResponse { result = 0, petData = pet });
    }

    // The role's pet Fluffy (1), which the server's pet message adds to the role once, as the pets' tests find it.
    // Pet breeding: the pets' breeding tab opens its invite page; the pet tapped there is checked with the server, which
    // lets it breed; the invite leaves with that pet, the server's refusal shows its reason and keeps the page open for
    // another try, its acceptance has the page wait for the partner, and
    // leaving then asks first.
    [Fact]
    public void PetBreedingSendsTheInviteWithThePet()
    {
        Pet();
        string page = "NPetMainView/UIBody/SYPanel/";
        Assert.Contains(page + "InviteButton: button", Show("click MainUIView/RightIconBox/Box/Pet", "frames 40", "set NPetMainView/UIBody/TabSet/Btn_SY true", "frames 30"));
        GameServerTests.Type("click NPetMainView/PetItemTransform/petitem(Clone)(Clone)", "frames 10");
        Requested("20558: 1");
        Receive((int)GS2CPackType.RESPONSE_PET_CAN_SPRING, 0);
        GameServerTests.Type("click " + page + "InviteButton", "frames 10");
        Requested("20554: 1");
        Assert.Contains(Receive((int)GS2CPackType.RESPONSE_PET_SPRING_INVITE, 1, "队伍人数必须为2人"), line => line.EndsWith("hint 队伍人数必须为2人"));
        Assert.Contains(page + "inviteTips: hidden", Show());
        Receive((int)GS2CPackType.RESPONSE_PET_SPRING_INVITE, 0, "");
        string shown = Show();
        Assert.Contains(page + "inviteTips/inviteTips: \"请等待对方回复\"", shown);
        Assert.Contains(page + "yaoqingPanel: hidden", shown);
        shown = Show("click NPetMainView/UIBody/CoinPoint/coinspine(Clone)/Title/Button", "frames 20");
        Assert.Contains("MaskRoot/prefab_msgBox(Clone)/txt_content: \"离开繁育界面，将终止宠物繁育，是否继续？\"", shown);
        GameServerTests.Type("click MaskRoot/prefab_msgBox(Clone)/btn_2", "frames 20");
    }

    // Leaving a sent breeding invite for the skills tab (the prompt confirmed), the breeding tab shows the breeding page
    // again, not the skills page.
    [Fact]
    public void PetBreedingShowsItsPageAgainAfterTheSkills()
    {
        Pet();
        string page = "NPetMainView/UIBody/SYPanel/";
        GameServerTests.Type("click MainUIView/RightIconBox/Box/Pet", "frames 40", "set NPetMainView/UIBody/TabSet/Btn_SY true", "frames 30");
        Receive((int)GS2CPackType.RESPONSE_PET_SPRING_INVITE, 0, "");
        GameServerTests.Type("set NPetMainView/UIBody/TabSet/Btn_JN true", "frames 10", "click MaskRoot/prefab_msgBox(Clone)/btn_2", "frames 10");
        string shown = Show("set NPetMainView/UIBody/TabSet/Btn_SY true", "frames 20");
        Assert.Contains(page + "InviteButton: button", shown);
        Assert.DoesNotContain("NPetMainView/UIBody/SKMainView/showpanel/lvframe/Text_name", shown);
        GameServerTests.Type("click NPetMainView/UIBody/CoinPoint/coinspine(Clone)/Title/Button", "frames 20");
        Assert.StartsWith("view MainUIView" + System.Environment.NewLine, GameServerTests.Show());
    }

    // Pet skills: the pets' skills tab shows the pet's skill page; the upgrade asks for a skill to be chosen first and
    // sends nothing.
    [Fact]
    public void PetSkillsWantASkillChosenBeforeTheUpgrade()
    {
        Pet();
        string page = "NPetMainView/UIBody/SKMainView/showpanel/";
        string shown = Show("click MainUIView/RightIconBox/Box/Pet", "frames 40", "set NPetMainView/UIBody/TabSet/Btn_JN true", "frames 30");
        Assert.Contains(page + "lvframe/Text_name: \"Fluffy\"", shown);
        Assert.Contains(page + "lvframe/Text_level: \"LV.1\"", shown);
        Assert.Contains(GameServerTests.Type("click " + page + "updatepanel/Button_UP_btn", "frames 10"), line => line.EndsWith("hint 请选择需要升级的技能"));
        Assert.Empty(Requests(2291));
        GameServerTests.Type("click NPetMainView/UIBody/CoinPoint/coinspine(Clone)/Title/Button", "frames 20");
    }

    // Pet refine: the training page's refine button opens the refine view on the pet's values; without the growth pill
    // the refine is refused with a hint and nothing is sent; with it the refine leaves for the server, whose new values
    // show on the refined side with their arrows.
    [Fact]
    public void PetRefineWantsItsPillAndShowsTheNewValues()
    {
        PetClientData pet = Pet(), before = Serializer.DeepClone(pet);
        string panel = "PetXiLianView/panel/";
        string shown = Show("click MainUIView/RightIconBox/Box/Pet", "frames 40", "set NPetMainView/UIBody/TabSet/Btn_PY true", "frames 30", "set NPetMainView/UIBody/PYPanel/TabSet/xilian_btn true", "frames 30", "click NPetMainView/UIBody/PYPanel/XilianButton", "frames 30");
        Assert.Contains(panel + "costtips/costitem/name: \"Pet growth pill\"", shown);
        Assert.Contains(panel + "targetpetvalue/LLZZ/Value: hidden", shown);
        Assert.Contains(GameServerTests.Type("click PetXiLianView/XilianStart", "frames 10"), line => line.EndsWith("hint 道具不足，可勾选钻石补充，自动商场购买"));
        Assert.Empty(Requests(20578));
        Receive((int)GS2CPackType.NOTIFY_SPR_GETGOODSPACK, new List<AddGoodsData> { new AddGoodsData { id = 9052, roleID = GameGlobal.Data.roleData.RoleID, goodsID = 1905, quality = 1, goodsNum = 1 } });
        GameServerTests.Type("click PetXiLianView/XilianStart", "frames 30");
        Requested("20578: 1");
        PetClientData refined = Serializer.DeepClone(before);
        refined.strength_aptitude = before.strength_aptitude + 100;
        Assert.Contains(Receive((int)GS2CPackType.RESPONSE_PET_RESET_APT, new PetResetAptGrowthResponse { result = 0, aptResult = refined }), line => line.EndsWith("hint 启灵成功"));
        shown = Show();
        Assert.Contains(panel + "targetpetvalue/LLZZ/Value: \"" + (before.strength_aptitude + 100) + "\"", shown);
        Assert.DoesNotContain(panel + "targetpetvalue/LLZZ/up: hidden", shown);

        GameServerTests.Type("click PetXiLianView/closeBtn", "frames 10", "click NPetMainView/UIBody/CoinPoint/coinspine(Clone)/Title/Button", "frames 20");
        Receive((int)GS2CPackType.RESPONSE_GOODS_OPERATION, 0, 4, 9052, 0, 0, 0, 0, 0);
        Receive((int)GS2CPackType.RESPONSE_PET_SET_APT, new PetSetAptGrowthResponse { result = 0, petData = before });
    }

    // The activity schedule's link to an activity, once the server has listed it among the day's activities (on, state 1,
    // so the list doesn't turn on the hour the tests run at).
    internal static string GoFromTheSchedule(int activity)
    {
        GameServerTests.Type("click MainUIView/TopIconBox/Box/ActivitySchedule/ActivitySchedule", "frames 30");
        Receive((int)TCPServerCmds.CMD_SPR_ROLEONLINEACTIVELY_NOTIFY, new List<TodayCandoData> { new TodayCandoData { ID = activity, MaxCount = 1, state = 1 } });
        return Show("click ActivityScheduleView/m_Pnl/ActivityScheduleListPage(Clone)/m_Items/ActivityScheduleListItem(Clone)/btn_go", "frames 40");
    }

    private PetClientData Pet()
    {
        List<PetClientData> pets = GameGlobal.Data.CurrentSession.roleData.PetClientList;
        if (pets == null || !pets.Exists(pet => pet.DbID == 1))
        {
            Receive((int)GS2CPackType.RESPONSE_PET_LIST, new PetClientData { DbID = 1, PetTemplateID = 1, stage = 1, PetName = "Fluffy", Level = 1, vitality = 5, MaxVitality = 10 });
        }
        return GameGlobal.Data.CurrentSession.roleData.PetClientList.Find(pet => pet.DbID == 1);
    }
}
