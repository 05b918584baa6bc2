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

// The jobs of combat and skills, NPCs and monsters, tasks and cutscenes, run through the start as a user would (typed
// commands) against the game server stand-in, with the server's answers fed through NetworkEventSystem.
[Collection(World.Name)]
public class CombatTasksTests : InTheWorld
{
    public CombatTasksTests(World world) : base(world)
    {
    }

    // The skill box casts the seat's skill (the request goes to the server, whose answer starts the cooldown) and
    // refuses a seat above the role's level and a skill in its cooldown; auto-fight asks the server, whose answer turns
    // the fight state; the skill view lists the occupation's skills from the data and upgrades one when the role has the
    // money; the death message opens the revive window, which revives at the map's revival point and closes on revival.
    [Fact]
    public void CombatSkillsAutoFightAndRevival()
    {
        RoleData self = GameGlobal.Data.roleData;
        SpriteLifeChangeData life = new SpriteLifeChangeData { roleID = self.RoleID, lifeV = self.MaxLifeV, magicV = self.MaxMagicV, currentLifeV = self.LifeV, currentMagicV = self.MagicV };
        NDKSporeMgr.Instance.m_bUseClientFight = false;
        List<string> shown = GameServerTests.Type("click MainUIView/SkillBox/root/Skill1/obj_skill_1", "frames 10", "click MainUIView/SkillBox/root/Skill2/obj_skill_2", "frames 10");
        Requested("1014: ");
        Assert.Contains(shown, line => line.EndsWith("hint 10级开启技能孔位"));
        Receive(1014, new SpriteSkillAttackData { roleID = 1, skillId = 1102001, SkillCds = 5000 });
        shown = GameServerTests.Type("frames 5", "show", "click MainUIView/SkillBox/root/Skill1/obj_skill_1", "frames 40");
        Assert.Contains(shown, line => line.Contains("MainUIView/SkillBox/root/Skill1/obj_skill_1/img_icon/cd_mask/lab_cd_time: \"5\""));
        Assert.Contains(shown, line => line.EndsWith("hint 技能冷却中"));

        GameServerTests.Type("click MainUIView/RightIconBox/btn_auto", "frames 5");
        Assert.Contains("[game] request 192: 1 | 1 | 0 (no answer)", world.Server());
        Receive(192, "0:1:1:0");
        shown = GameServerTests.Type("frames 2", "show");
        Assert.Contains(shown, line => line.Contains("MainUIView/ChatBox/chatBg/TextFightState: \"自动\""));

        shown = GameServerTests.Type("click MainUIView/RightIconBox/Box/Skill", "frames 30", "show", "click SkillView/MainSkill/Right/btn_upgrade", "frames 20", "click SkillUpgradeView/btn_upgrade", "frames 20");
        Assert.Contains(shown, line => line.Contains("Content/MainToggle(Clone)/txt_skill_title: \"裂地斩\""));
        Assert.Contains(shown, line => line.Contains("Content/MainToggle(Clone)/txt_lv: \"<color=#ff3d3d>未领悟</color>\""));
        Assert.Contains(shown, line => line.Contains("SkillView/MainSkill/Right/txt_name: \"普攻\""));
        Assert.Contains(shown, line => line.EndsWith("hint 金币不足无法升级"));
        Receive(148, "1:1000");
        GameServerTests.Type("frames 2", "click SkillUpgradeView/btn_upgrade", "frames 5");
        Assert.Contains("[game] request 20512: 1 | 1 (no answer)", world.Server());
        Receive((int)GS2CPackType.RESPONSE_CHANGE_SKILL, "1:1:1101:2");
        shown = GameServerTests.Type("frames 2", "show");
        Assert.Contains(shown, line => line.Contains("SkillView/MainSkill/Right/txt_level: \"Lvmax\""));
        Assert.Contains(shown, line => line.Contains("SkillUpgradeView/bg/lab_title: \"普攻  Lvmax\""));
        GameServerTests.Type("click SkillUpgradeView/bg/btn_close", "frames 10", "click SkillView/bg/btn_close", "frames 10");
        Receive(148, "1:100:0:1");

        Receive((int)GS2CPackType.NOTIFY_ROLE_DIE, "1:0:15:1:0::0");
        shown = GameServerTests.Type("frames 40", "show", "click DieView/btn_home", "frames 5");
        Assert.Contains(shown, line => line.Contains("DieView/txt_killer: \"你被Grey wolf击败了\""));
        Assert.Contains(shown, line => line.Contains("DieView/txt_time: \"14秒后回城复活\""));
        Assert.Contains("[game] request 129: 1 | 2000 | 2000 | 0 (no answer)", world.Server());
        Receive(129, new MonsterRealiveData { RoleID = 1, PosX = 2, PosY = 2 });
        GameServerTests.Type("frames 30");
        Assert.False(UISystem.IsUIOpen(UIFramework.UIType.DieView));
        Receive((int)GS2CPackType.NOTIFY_LIFECHANGE, life);
    }

    // The NPC that the server puts on the map stands in the world; the side box's cell of a task to talk to it paths there
    // and asks the server to talk (a second tap at once is ignored); the server's answer opens the NPC's dialog with its
    // name, its options and the task, whose talk tells the server; the server's update has the task handed in, and its
    // completion puts the next main task in the side box. The monster that the server adds stands in the world (its
    // model loaded), and the main view's target switch picks it and shows its name, level and life on its face plate.
    [Fact]
    public void NpcTalkFromTheTaskCell()
    {
        Assert.NotNull(TeldeRia.Client.Scene.WorldSystem.Instance.NpcMgr.GetNpcInfo(1610612739));
        Receive((int)GS2CPackType.RESPONSECMD_SPR_SHOWINFO, new MonsterData { RoleID = 900, ExtensionID = 1, LifeV = 300, MaxLifeV = 300, MonsterLevel = 5, PosX = 3000, PosY = 3000, RoleName = "Grey wolf" });
        Receive((int)GS2CPackType.NOTIFY_NEWTASK, new TaskData { DoingTaskID = 100, DbID = 7 });
        string cell = "MainUIView/SideBox/Component/Task/Scroll View/Viewport/Content/Cell(Clone)";
        string shown = Show("frames 5");
        Assert.Contains(cell + "/Title: \"[主线]Report to the captain\"", shown);
        Assert.Contains(cell + "/Desc: \"Guard captain(0/1)\"", shown);
        Func<int> talks = () => world.Server().Count(line => line == "[game] click npc 3: operations 100");
        int talked = talks();
        GameServerTests.Type("click " + cell, "click " + cell, "frames 30");
        Assert.Equal(talked + 1, talks());

        string dialog = "NPCDialogView/Common/Message/";
        shown = Show("frames 30");
        Assert.Contains(dialog + "Name/Name: \"Guard captain\"", shown);
        Assert.Contains(dialog + "Name/Title: \"Captain of the guard\"", shown);
        Assert.Contains(dialog + "Btns/Scroll View/Viewport/Content/Cell(Clone)/Text: \"Ask about the wolves\"", shown);
        Assert.Contains(dialog + "Btns/Scroll View/Viewport/Content/Cell(Clone)/Text: \"[主线]Report to the captain\"", shown);
        shown = Show("click " + dialog + "Btns/Scroll View/Viewport/Content/Cell(Clone)", "frames 40", "click NPCDialogView/Task/BtnNext", "frames 10");
        Assert.Contains("NPCDialogView/Task/Message/Desc: \"Good, you came. Wolves were seen at the gate.\"", shown);
        GameServerTests.Type("click NPCDialogView/Task/BtnNext", "frames 40");
        Assert.False(UISystem.IsUIOpen(UIFramework.UIType.NPCDialogView));
        Assert.Contains("[game] request 20628: 1 | 1610612739 | 3 | 100 (no answer)", Requests(20628));

        Receive((int)GS2CPackType.NOTIFY_TASKUPDATE, "7:100:1:0:0:0");
        Assert.EndsWith("request 20568: 1 | 3 | 100 | 7 | 0 | 0 (no answer)", Requests(20568).Single());
        Receive((int)GS2CPackType.RESPONSE_COMPLETETASK, "1:3:100:0");
        shown = Show("frames 5");
        Assert.Contains(cell + "/Title: \"[主线]Thin the wolves\"", shown);
        Assert.Contains(cell + "/Desc: \"前往Wild field找Guard captain接取任务\"", shown);
        shown = Show("frames 5", "click MainUIView/btn_changeTarget", "frames 10");
        Assert.Contains("MainUIView/MonsterFaceUI/monsterInfo/txt_name: \"Grey wolf\"", shown);
        Assert.Contains("MainUIView/MonsterFaceUI/monsterInfo/txt_level: \"LV:5\"", shown);
        Assert.Contains("MainUIView/MonsterFaceUI/monsterInfo/txt_hp: \"300/300\"", shown);
        TeldeRia.Client.Scene.WorldSystem.Instance.ClearTargetCharInfo();
    }

    // A new task whose data shows a film plays its cutscene (DramaManager tells the server as it begins and ends; the
    // stand-in's behaviour trees don't load, so it ends at once) and stands in the side box with its target's count; the
    // side box's task button, tapped on its own page, opens the task view, which lists it under its kinds from the data
    // with its details (a main task can't be given up) and whose go button closes it and sets the route to the task's
    // monster; the server's word that the task is given up takes it away.
    [Fact]
    public void TaskCutsceneAndTaskView()
    {
        Receive((int)GS2CPackType.NOTIFY_NEWTASK, new TaskData { DoingTaskID = 101, DbID = 8 });
        string shown = Show("frames 10");
        Assert.Contains("Content/Cell(Clone)/Title: \"[主线]Thin the wolves\"", shown);
        Assert.Contains("Content/Cell(Clone)/Desc: \"Grey wolf(0/3)\"", shown);
        Assert.EndsWith("request 20570: 1 (no answer)", Requests(20570).Single());
        Assert.EndsWith("request 20571: 1 (no answer)", Requests(20571).Single());
        Assert.False(DramaManager.Share.IsPlaying);

        shown = Show("click MainUIView/SideBox/btn_task", "frames 30");
        Assert.Contains("TaskView/Task/TaskViewDoubleToggle/MainCell(Clone)/Text: \"Main quests\"", shown);
        Assert.Contains("TaskView/Task/TaskViewDoubleToggle/ViceCell(Clone)/Text: \"[Main]Thin the wolves\"", shown);
        Assert.Contains("TaskView/Task/Title1: \"[主线]Thin the wolves\"", shown);
        Assert.Contains("TaskView/Task/Desc1: \"Grey wolf(0/3)\"", shown);
        Assert.Contains("TaskView/Task/BtnAbandon: hidden", shown);
        GameServerTests.Type("click TaskView/Task/BtnGo", "frames 30");
        Assert.Equal(TeldeRia.Common.Enum.ExtActionTypes.EXTACTION_KILLMONSTER, TaskManager.taskInfo.actionType);
        Assert.Equal(1, TaskManager.taskInfo.targetID);
        Assert.False(UISystem.IsUIOpen(UIFramework.UIType.TaskView));
        Receive((int)GS2CPackType.RESPONSE_ABANDONTASK, "1:0:101:0");
        Assert.DoesNotContain("Grey wolf(0/3)", Show("frames 5"));
    }

    // Cutscenes that each start from the end of the one before (a chain of drama events) each end in turn.
    [Fact]
    public void CutscenesStartedFromTheEndOfOneBeforeEachEnd()
    {
        List<string> ended = new List<string>();
        DramaManager.FinishCallback third = args => ended.Add("third");
        DramaManager.FinishCallback second = args => { ended.Add("second"); DramaManager.Share.StartPlay(new ClientDrama(), false, null, "Drama101", null, third); };
        DramaManager.Share.StartPlay(new ClientDrama(), false, null, "Drama101", null, args => { ended.Add("first"); DramaManager.Share.StartPlay(new ClientDrama(), false, null, "Drama101", null, second); });
        GameServerTests.Type("frames 10");
        Assert.Equal(new[] { "first", "second", "third" }, ended);
        Assert.False(DramaManager.Share.IsPlaying);
    }

    // A freight task: the server's answer to taking it opens the freight view (a refusal only hints), which lists the
    // orders with their goods and what the bag holds, and the rewards from the data; finishing before five orders are
    // filled is refused; filling the chosen order from the bag goes to the server, whose fill answer keeps the view the
    // role's own (with the task's time left) and whose update shows it filled; the view's close button closes it and the
    // server's word that the task is given up takes it from the side box.
    [Fact]
    public void FreightTaskView()
    {
        Receive((int)GS2CPackType.NOTIFY_NEWTASK, new TaskData { DoingTaskID = 102, DbID = 9, TaskOverTime = TeldeRia.Util.TimeManager.GetCorrectLocalTimeTick() + 3600000 });
        Receive((int)GS2CPackType.RESPONSE_RECEIVE_FREIGHTTASK, new FreightTaskSaveClientData { ret = -6 });
        Assert.False(UISystem.IsUIOpen(UIFramework.UIType.FreightTaskUIView));
        CurrentOrderClientData order = new CurrentOrderClientData { ID = 1, goodsID = 3, needNumber = 3 };
        Receive((int)GS2CPackType.RESPONSE_RECEIVE_FREIGHTTASK, new FreightTaskSaveClientData { ret = 0, frightID = 1, currentPresent = new List<CurrentOrderClientData> { order } });
        string view = "FreightTaskUIView/", item = view + "LeftContent/UpScroll View/Viewport/Content/freighttaskitem(Clone)/";
        string shown = Show("frames 10");
        Assert.Contains("Cell(Clone)/Title: \"[货运]The guild freight\"", shown);
        Assert.Contains(item + "Title: \"<color=#1DF26D>5/3</color>\"", shown);
        Assert.Contains(view + "RightUPContent/GoodName: \"<color=#FFFFFF>Small potion</color>\"", shown);
        Assert.Contains(view + "LeftContent/DownScroll View/Viewport/Content/PackItem(Clone)/Name: \"Iron sword\"", shown);
        Assert.Contains(view + "RightUPContent/BuyLoadBtn/Text: \"装填\"", shown);

        shown = Show("click " + view + "RightUPContent/FinishBtn", "frames 5", "click " + view + "RightUPContent/BuyLoadBtn", "frames 5");
        Assert.DoesNotContain("hint MaskRoot/prefab_msgBox", shown);
        Assert.EndsWith(": 1=1 2={1=1 2=1 3=1 4=1 5=102} (no answer)", Requests(20631).Single());
        Receive((int)GS2CPackType.RESPONSE_FREIGHT_ORDER, new FirmOrderClientData { ret = 1, freightID = 1, goodsID = 3, currentPresent = new List<CurrentOrderClientData> { order } });
        Assert.Contains(view + "DownContent/leftTime: \"任务剩余时间", Show("frames 5"));
        order.fillNumber = 3;
        order.state = 1;
        Receive((int)GS2CPackType.RESPONSE_UPDATE_FREIGHTDATA, new FreightTaskSaveClientData { ret = 0, frightID = 1, currentPresent = new List<CurrentOrderClientData> { order } });
        shown = Show("frames 5");
        Assert.Contains(item + "Title: \"<color=#00ff00>已装填</color>\"", shown);
        Assert.Contains(view + "RightUPContent/BuyLoadBtn: hidden", shown);
        GameServerTests.Type("click " + view + "Btn_Close", "frames 10");
        Assert.False(UISystem.IsUIOpen(UIFramework.UIType.FreightTaskUIView));
        Receive((int)GS2CPackType.RESPONSE_ABANDONTASK, "1:0:102:0");
        Assert.DoesNotContain("The guild freight", Show("frames 5"));
    }

    // A filled order stays shown as filled when the bag's count of its goods changes.
    [Fact]
    public void FreightOrderStaysFilledWhenTheBagChanges()
    {
        Receive((int)GS2CPackType.NOTIFY_NEWTASK, new TaskData { DoingTaskID = 102, DbID = 9, TaskOverTime = TeldeRia.Util.TimeManager.GetCorrectLocalTimeTick() + 3600000 });
        CurrentOrderClientData order = new CurrentOrderClientData { ID = 1, goodsID = 3, needNumber = 3, fillNumber = 3, state = 1 };
        Receive((int)GS2CPackType.RESPONSE_RECEIVE_FREIGHTTASK, new FreightTaskSaveClientData { ret = 0, frightID = 1, currentPresent = new List<CurrentOrderClientData> { order } });
        string title = "FreightTaskUIView/LeftContent/UpScroll View/Viewport/Content/freighttaskitem(Clone)/Title: \"<color=#00ff00>已装填</color>\"";
        Assert.Contains(title, Show("frames 10"));
        GoodsData potion = GameGlobal.Data.roleData.GoodsDataList.First(goods => goods.GoodsID == 3);
        Receive((int)GS2CPackType.RESPONSE_GOODS_OPERATION, 0, 9, potion.Id, potion.Using, potion.Site, potion.GCount + 1, potion.BagIndex, 0);
        Assert.Contains(title, Show("frames 5"));
        Receive((int)GS2CPackType.RESPONSE_GOODS_OPERATION, 0, 9, potion.Id, potion.Using, potion.Site, potion.GCount - 1, potion.BagIndex, 0);
        GameServerTests.Type("click FreightTaskUIView/Btn_Close", "frames 10");
        Receive((int)GS2CPackType.RESPONSE_ABANDONTASK, "1:0:102:0");
        Assert.DoesNotContain("The guild freight", Show("frames 5"));
    }

    // A soul task: its side box cell opens the soul view (blank bundle) with the task's count; drawing a new soul task
    // asks to pay its price, which with too little money only hints; with the money (the server's money message) the
    // draw flashes the souls and goes to the server; the view closes and the server's word that the task is given up
    // takes it from the side box.
    [Fact]
    public void SoulTaskDraw()
    {
        Receive((int)GS2CPackType.NOTIFY_MONEY1CHANGE, "1:100:0:1");
        Receive((int)GS2CPackType.NOTIFY_NEWTASK, new TaskData { DoingTaskID = 103, DbID = 10 });
        // The soul task's cell stands first in the side box (a tap on the path takes the last cell of that name).
        UnityEngine.Object.FindObjectsOfType<MainUI_SideBox_TaskCell>().Single(cell => cell.gameObject.activeInHierarchy && cell.transform.Find("Title").GetComponent<UnityEngine.UI.Text>().text.EndsWith("Souls of the north")).onClickTask();
        string shown = Show("frames 30");
        Assert.Contains("Cell(Clone)/Title: \"[招魂]Souls of the north\"", shown);
        Assert.Contains("SoulTaskView/BG/InnerBg/TaskDes/Content: \"(0/5)\"", shown);
        string box = "HintMsgView/obj_NeedCoinBox(Clone)/";
        shown = Show("click SoulTaskView/BG/InnerBg/Bg/NormalBtn", "frames 10");
        Assert.Contains(box + "cost/money: \"10000\"", shown);
        Assert.Contains(box + "own/money: \"100\"", shown);
        Assert.Contains(GameServerTests.Type("click " + box + "btn_2", "frames 10"), line => line.EndsWith("hint 金币不足"));
        Assert.Empty(Requests(20718));

        Receive((int)GS2CPackType.NOTIFY_MONEY1CHANGE, "1:20000:0:1");
        // The souls flash a random number of steps before the draw goes.
        GameServerTests.Type("click SoulTaskView/BG/InnerBg/Bg/NormalBtn", "frames 10", "click " + box + "btn_2");
        GameServerTests.Until(() => Requests(20718).Any(), 300);
        Assert.EndsWith("request 20718: 1 | 1 | 2 (no answer)", Requests(20718).Single());
        Receive((int)GS2CPackType.NOTIFY_MONEY1CHANGE, "1:100:0:1");
        GameServerTests.Type("click SoulTaskView/BG/Button_Close", "frames 10");
        Assert.False(UISystem.IsUIOpen(UIFramework.UIType.SoulTaskView));
        Receive((int)GS2CPackType.RESPONSE_ABANDONTASK, "1:0:103:0");
        Assert.DoesNotContain("Souls of the north", Show("frames 5"));
    }

    // The soul view keeps showing its soul task when the role is given another task while it is open.
    [Fact]
    public void SoulTaskViewKeepsItsTaskWhenAnotherTaskComes()
    {
        Receive((int)GS2CPackType.NOTIFY_NEWTASK, new TaskData { DoingTaskID = 103, DbID = 10 });
        UISystem.Push(new SoulTaskContext(TeldeRia.Common.Manager.DataTableManager.Get<ConfigTasks>().GetTaskXmlNodeByID(103)));
        GameServerTests.Type("frames 6");
        try
        {
            Receive((int)GS2CPackType.NOTIFY_NEWTASK, new TaskData { DoingTaskID = 102, DbID = 9 });
            Assert.Contains("SoulTaskView/BG/InnerBg/TaskDes/Content: \"(0/5)\"", Show("frames 1"));
        }
        finally
        {
            GameServerTests.Type("click SoulTaskView/BG/Button_Close");
            Receive((int)GS2CPackType.RESPONSE_ABANDONTASK, "1:0:102:0");
            Receive((int)GS2CPackType.RESPONSE_ABANDONTASK, "1:0:103:0");
        }
    }

    // The monsters' state machines run in the client-side fight (the beginner stage turns it on): a monster made there
    // gets its machine; the grey wolf attacks first (its Initiative), so it turns to the role and fights at once; with
    // the role beyond its seed range it goes back to patrol, and a hit that the skills report turns it to fight again.
    [Fact]
    public void ClientFightMonsterStateMachine()
    {
        NDKSporeMgr.Instance.m_bUseClientFight = true;
        TeldeRia.Client.GameObjects.RoleInfo role = TeldeRia.Client.Scene.WorldSystem.Instance.PlayerSelf;
        UnityEngine.Vector3 at = role.GameObj.transform.position + new UnityEngine.Vector3(3, 0, 0);
        int id = TeldeRia.Client.Scene.WorldSystem.Instance.CreateMonsterEntity(new MonsterData { RoleID = 951, ExtensionID = 1, LifeV = 300, MaxLifeV = 300, MonsterLevel = 5 }, at, false);
        TeldeRia.Client.GameObjects.NpcInfo wolf = TeldeRia.Client.Scene.WorldSystem.Instance.NpcMgr.GetNpcInfo(id);
        GameServerTests.Type("frames 30");
        Assert.True(wolf.GameObj.transform.forward.x < -0.99f);
        Assert.True(AIMonsterMachineMgr.Instance.IsOnAIState(wolf, AIState.Patrol));
        AIMonsterMachineMgr.Instance.OnFightTarget(wolf, role);
        Assert.True(AIMonsterMachineMgr.Instance.IsOnAIState(wolf, AIState.Fight));
        NDKSporeMgr.Instance.m_bUseClientFight = false;
        AIMonsterMachineMgr.Instance.Clear();
        TeldeRia.Client.Scene.WorldSystem.Instance.NpcMgr.RemoveNpc(id);
        TeldeRia.Client.Kernel.GameSystem.DestroyGameObject(id);
    }

    // The first map's CG (CG/Map01CG) plays over the story layer, and its cutscene's events call StartCG, StateChange and
    // EndCG: its start opens the talking overlay, which shows what a step has the role say and hides it when the next
    // step has nobody talk; the CG's end closes it.
    [Fact]
    public void CgTalkingOverlay()
    {
        UnityEngine.GameObject cg = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("CG/Map01CG"));
        Map01CG map01 = cg.GetComponent<Map01CG>();
        map01.PreShowTransform = new UnityEngine.GameObject("PreShow").transform;
        map01.PlayCG();
        map01.StartCG();
        GameServerTests.Type("frames 5");
        map01.StateChange(1);
        string shown = Show("frames 2");
        Assert.Contains("CGTalkingView/txt_roleTalking: \"多好的人类地盘啊!!!\"", shown);
        map01.StateChange(2);
        Assert.Contains("CGTalkingView/txt_roleTalking: hidden", Show("frames 2"));
        map01.EndCG();
        UnityEngine.Object.Destroy(map01.PreShowTransform.gameObject);
        GameServerTests.Type("frames 5");
        Assert.False(UISystem.IsUIOpen(UIFramework.UIType.CGTalkingView));
    }

    // The task view's second tab lists the tasks to take from the server's count of the day (the answer to the entry's
    // ask): a kind done fewer times than its day's number is offered with its round and count, one done up to it is
    // not; the tab turns the first off, and its go button closes the view and sets the route to the kind's giver.
    [Fact]
    public void TaskViewTabsTasksToTake()
    {
        // The role's database holds the day's counts too, which the server answers the tab's ask with.
        List<Database.DailyTask> daily = world.Database.FindAccount("alice").Roles.Single().DailyTasks;
        daily.AddRange(new[] { new Database.DailyTask { TaskType = 25, MaxNum = 3, FinishNum = 1, RecNum = 1 }, new Database.DailyTask { TaskType = 13, MaxNum = 1, FinishNum = 1 } });
        Receive((int)GS2CPackType.CMD_SPR_DAILYTASK_MEET_CONDITION, new DailyTaskClientData { Ret = 0, data = new List<DailyTaskViewData> {
            new DailyTaskViewData { TaskType = 25, MaxNum = 3, FinishNum = 1, RecNum = 1 }, new DailyTaskViewData { TaskType = 13, MaxNum = 1, FinishNum = 1 } } });
        string meet = "TaskView/Meet/", cells = meet + "TaskViewDoubleToggle/";
        string shown = Show("click MainUIView/SideBox/btn_task", "frames 30", "click TaskView/Tabs/Tab (2)", "frames 10");
        Assert.Contains("TaskView/Tabs/Tab (1): toggle off", shown);
        Assert.Contains(cells + "MainCell(Clone)/Text: \"Daily quests\"", shown);
        // The daily kinds stand last, after the main task to take that the other tests may have left.
        shown = Show("set " + cells + "MainCell(Clone) true", "frames 5", "set " + cells + "ViceCell(Clone) true", "frames 5");
        Assert.Contains(cells + "ViceCell(Clone)/Text: \"[Treasure map]Treasure hunt\"", shown);
        Assert.DoesNotContain(cells + "ViceCell(Clone)/Text: \"\"", shown);
        Assert.Contains(meet + "Title1: \"[Treasure map]Treasure hunt\"", shown);
        Assert.Contains(meet + "Desc2: \"<color=#00ff00>当前任务轮次: 第1轮 第2次</color>", shown);
        GameServerTests.Type("click " + meet + "BtnGo", "frames 30");
        Assert.Equal(110, TaskManager.taskInfo.targetID);
        Assert.False(UISystem.IsUIOpen(UIFramework.UIType.TaskView));
        daily.Clear();
        Receive((int)GS2CPackType.CMD_SPR_DAILYTASK_MEET_CONDITION, new DailyTaskClientData { Ret = 0, data = new List<DailyTaskViewData>() });
    }

    // The side box's cell of a task whose target is on another map starts the travel bar toward that map, whose end would
    // ask the server to go there; a skill cast breaks the bar off and nothing is asked. The entered map's teleports give
    // the route search its first leg, to the teleport toward that map.
    [Fact]
    public void TaskOnAnotherMapStartsTheTravel()
    {
        int role = GameGlobal.Data.roleData.RoleID;
        Receive((int)GS2CPackType.NOTIFY_NEWTASK, new TaskData { DoingTaskID = 105, DbID = 12 });
        string cell = "MainUIView/SideBox/Component/Task/Scroll View/Viewport/Content/Cell(Clone)";
        Assert.Contains(cell + "/Title: \"[主线]Word for the city\"", Show("frames 5"));
        int gone = Requests(203).Count;
        GameServerTests.Type("click " + cell);
        GameServerTests.Until(() => TeldeRia.Client.Main.UISystem.MainUI_ProgressBar.IsPlaying, 150);
        Assert.True(TeldeRia.Client.Main.UISystem.MainUI_ProgressBar.IsPlaying);
        NDKSporeMgr.Instance.m_bUseClientFight = false;
        GameServerTests.Type("click MainUIView/SkillBox/root/Skill1/obj_skill_1", "frames 160");
        Assert.False(TeldeRia.Client.Main.UISystem.MainUI_ProgressBar.IsPlaying);
        Assert.Equal(gone, Requests(203).Count);

        List<RoadItem> route = TeldeRia.Client.Scene.WorldSystem.FindAutoRoadItems(1, new TeldeRia.Util.NKPoint(10000, 10000));
        Assert.Equal(new[] { 2, 1 }, route.Select(item => item.MapID));
        Assert.Equal(20000, route[0].ToPos.X);
        Assert.Equal(2, route[0].TeleportKey);
        Receive((int)GS2CPackType.RESPONSE_ABANDONTASK, role + ":0:105:0");
    }
}

// The bosses that want a level above the shared world's role (level 1), in a game of their own.
public class SpecialBossTests
{
    // The gold and experience bosses' buttons on the main view show at their levels (35 and 40) with their counts: a
    // role of level 39 sees the gold boss only, and the server's level-up brings the experience boss. Its button opens
    // the boss view with its name and map; setting off clicks the boss, whose dialog offers the challenge; the server's
    // answer tells of a missing team, or that the boss is called up.
    [Fact]
    public void GoldAndExperienceBossButtonsShowAtTheirLevels()
    {
        Database.Role role = null;
        List<string> printed = new List<string>();
        Func<string, bool> sent = request => { lock (printed) return printed.Contains("[game] request " + request + " (no answer)"); };
        GameServer server = ServerConsoleTests.Enter(printed, written => (role = written).Level = 39);
        // A new game fights on the server (the skill tests leave the client-side fight on, which keeps the dialog shut).
        NDKSporeMgr.Instance.m_bUseClientFight = false;
        try
        {
            Receive(GS2CPackType.RESPONSE_CAIFUBOSS_DATA, new List<NPCRole> { new NPCRole { keyID = 2, NpcID = 4, MapCode = 2, PosX = 20, PosY = 20 }, new NPCRole { keyID = 3, NpcID = 4, MapCode = 2, PosX = 30, PosY = 30 } });
            Receive(GS2CPackType.NOTIFY_NEWNPC, new NPCRole { keyID = 3, NpcID = 4, MapCode = 2, PosX = 30, PosY = 30 });
            string shown = Show("frames 5");
            Assert.Contains("MainUIView/TopIconBox/Box2/GoldBoss/TextNum: \"1\"", shown);
            Assert.Contains("MainUIView/TopIconBox/Box2/ExpBoss: hidden", shown);
            Receive(GS2CPackType.NOTIFY_EXPCHANGE, role.RoleID + ":0:40:0:0:1:0:1:0");
            Assert.Contains("MainUIView/TopIconBox/Box2/ExpBoss/TextNum: \"1\"", Show("frames 5"));

            shown = Show("click MainUIView/TopIconBox/Box2/ExpBoss", "frames 30");
            Assert.Contains("CaiFuBossView/bg/Text: \"Experience boss\"", shown);
            Assert.Contains("CaiFuBossView/Scroll View/Viewport/Content/CaifubossItem/mapName: \"Wild field\"", shown);
            GameServerTests.Type("click CaiFuBossView/Scroll View/Viewport/Content/CaifubossItem/GoToBoos");
            GameServerTests.Until(() => sent("131: 1 | 2 | 1610612740 | 4 | 0"), 300);
            Assert.True(sent("131: 1 | 2 | 1610612740 | 4 | 0"));
            Receive(GS2CPackType.RESPONSE_CLICKNPC, new NPCData { NPCID = 1610612740, ExtensionID = 4, OperationIDs = new List<int> { 902 } });
            string challenge = "NPCDialogView/Common/Message/Btns/Scroll View/Viewport/Content/Cell(Clone)";
            Assert.Contains(challenge + "/Text: \"Challenge the experience boss\"", Show("frames 30"));
            GameServerTests.Type("click " + challenge);
            GameServerTests.Until(() => sent("1096: 1 | 3"), 60);
            lock (printed) Assert.Contains("[game] request 1096: 1 | 3 (no answer)", printed);
            List<string> hints = Receive(GS2CPackType.RESPONSE_CAIFUBOSS_BACK, "4:0:0:0");
            hints.AddRange(Receive(GS2CPackType.RESPONSE_CAIFUBOSS_BACK, "0:0:0:0"));
            hints.AddRange(GameServerTests.Type("frames 60"));
            Assert.Contains(hints, line => line.EndsWith("hint 您当前没有队伍，无法挑战Experience boss"));
            Assert.Contains(hints, line => line.EndsWith("hint 您已成功激活Experience boss"));
        }
        finally
        {
            GameServerTests.Stop(server);
        }
    }
}
