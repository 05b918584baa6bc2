using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GameServerStandIn;
using TeldeRia.Client.Scene;
using TeldeRia.Common.Data;
using UnityEngine;
using Xunit;
using static GameServerTests;

// The server stand-in's world content, its operator's console and its notice service, run through the start as a user
// would (typed commands) against the stand-in.
public class ServerConsoleTests
{
    // A role of a new database, with what the test writes into it, entered into the world; the server's lines are kept.
    internal static GameServer Enter(List<string> printed, Action<Database.Role> write)
    {
        Database database = new Database(Path.Combine(Path.GetTempPath(), "console-tests", Path.GetRandomFileName(), "database.json"));
        Database.Role role = database.AddRole(database.AddAccount("dave", "pw"), "Hero", 0, 1);
        role.MapCode = 2;
        role.LifeV = 500;
        write(role);
        GameServer server = StartWithServer(database, printed);
        LogIn("dave", "pw");
        Type("click RoleSelectorView/btn_enter", "frames 400");
        Type(FirstEntry);
        return server;
    }

    // The task and the pet written into the database: the side box and the task view list the task, whose go walks the
    // role (moved away first) toward its NPC, which it asks to talk to once within reach; the pets' view shows the pet.
    [Fact]
    public void TasksAndPetsOfTheDatabaseShowInTheWorld()
    {
        List<string> printed = new List<string>();
        GameServer server = Enter(printed, role =>
        {
            role.Tasks.Add(new Database.Task { TaskID = 100 });
            role.Pets.Add(new Database.Pet { PetTemplateID = 1, Name = "Fluffy" });
        });
        try
        {
            string shown = Show();
            Assert.Contains("Content/Cell(Clone)/Title: \"[主线]Report to the captain\"", shown);
            Assert.Contains("Content/Cell(Clone)/Desc: \"Guard captain(0/1)\"", shown);
            Transform self = WorldSystem.Instance.PlayerSelf.GameObj.transform;
            Type("key UpArrow 40", "frames 5");
            Vector3 away = self.position;
            shown = Show("click MainUIView/SideBox/btn_task", "frames 30");
            Assert.Contains("TaskView/Task/Title1: \"[主线]Report to the captain\"", shown);
            Type("click TaskView/Task/BtnGo");
            Until(() => printed.ToList().Contains("[game] click npc 3: operations 100"), 300);
            Assert.Contains("[game] click npc 3: operations 100", printed.ToList());
            Vector3 npc = GlobalMethod.GetNPCPosByID(2, 3) * 0.001f, to = self.GetComponent<TeldeRia.Client.GameObjects.Agent>().agent.destination;
            Assert.True(Vector3.Distance(away, npc) > 3f);
            Assert.True(Vector3.Distance(new Vector3(to.x, 0, to.z), npc) < 1f);
            Assert.True(Vector3.Distance(self.position, away) > 2f);

            shown = Show("click MainUIView/RightIconBox/Box/Pet", "frames 40");
            Assert.Contains("NPetMainView/PetItemTransform/petitem(Clone)(Clone)/describe: \"一阶1级\"", shown);
            Assert.Contains("NPetMainView/UIBody/SXPanel/PetName: \"Fluffy\"", shown);
        }
        finally
        {
            Stop(server);
        }
    }

    // The console: with no game client it sends nothing; in the world, a level-up written as text fields raises the
    // level on the face plate, and a pet written in JSON as the pet list's message type joins the role's pets; JSON that
    // isn't that type is refused with why.
    [Fact]
    public void ConsoleSendsTextAndJsonMessagesToTheGameClient()
    {
        List<string> printed = new List<string>(), said = new List<string>();
        Database database = new Database(Path.Combine(Path.GetTempPath(), "console-tests", Path.GetRandomFileName(), "database.json"));
        GameServer idle = new GameServer(database, 0, 0, line => { });
        new ServerConsole(idle, said.Add).Command("send 148 1:1000");
        Assert.Equal("not sent: no game client is connected", said.Single());

        GameServer server = Enter(printed, role => { });
        ServerConsole console = new ServerConsole(server, said.Add);
        try
        {
            int id = GameGlobal.Data.RoleID;
            console.Command("send NOTIFY_EXPCHANGE " + id + ":0:2:100:0:1:0:1:0");
            Assert.Equal("sent " + (int)GS2CPackType.NOTIFY_EXPCHANGE + ": " + id + " | 0 | 2 | 100 | 0 | 1 | 0 | 1 | 0", said.Last());
            Until(() => GameGlobal.Data.roleData.Level == 2, 60);
            Assert.Contains("MainUIView/FacePlate/roleInfo/txt_level: \"" + GlobalMethod.GetRoleLevelStr(2, 0) + "\"", Show("frames 5"));
            // Level 2 opens the mount's function notice, with the mount's icon, which the user closes.
            Assert.Equal("NZ_zq", UnityEngine.Object.FindObjectOfType<FunOpenView>().transform.Find("bg/skeleton/functionBg/functionIcon").GetComponent<LocalizationSpriteInfo>().spriteName);
            Type("click FunOpenView/closeBtn", "frames 150");
            Assert.False(UISystem.IsUIOpen(UIFramework.UIType.FunOpenView));

            console.Command("send RESPONSE_PET_LIST {\"DbID\": 5, \"PetTemplateID\": 1, \"stage\": 1, \"PetName\": \"Spot\", \"Level\": 1}");
            Assert.StartsWith("sent 20083 as PetClientData: ", said.Last());
            Until(() => GameGlobal.Data.CurrentSession.roleData.PetClientList.Any(pet => pet.PetName == "Spot"), 60);
            Assert.Equal(5, GameGlobal.Data.CurrentSession.roleData.PetClientList.Single().DbID);

            console.Command("send 20083 {\"DbID\": \"five\"}");
            Assert.StartsWith("not sent: message 20083 is a PetClientData written in JSON: ", said.Last());
        }
        finally
        {
            Stop(server);
        }
    }

    // The notice board: the start points the notice setting at the stand-in's notice service, which answers with the
    // notices of its file, so no network box shows and the login view's notice button opens them.
    [Fact]
    public void LoginViewShowsTheNoticeServicesNotices()
    {
        List<string> printed = new List<string>();
        NoticeService notices = new NoticeService(Path.Combine(AppContext.BaseDirectory, "notices.json"), 0, printed.Add);
        notices.Start();
        UiFrameworkTests.ClearGameState();
        Program.NoticePort = notices.Port;
        try
        {
            Program.Setup(Path.Combine(Path.GetTempPath(), "console-tests", Path.GetRandomFileName()));
            List<string> shown = new List<string>();
            Program.Run(90, shown.Add);
            shown.AddRange(Type("frames 30"));
            Assert.DoesNotContain(shown, line => line.EndsWith("hint 当前设备网络环境异常，请检查！"));
            Assert.StartsWith("[notice] /game/get_announce?game_id=", printed.Single());
            shown = Type("click LoginView/Content/obj_right/btn_Notice", "frames 10", "show");
            Assert.Contains("NoticeView/ScrollView/Viewport/Content/TextNotice: \"Welcome to the test server\n\"", shown.Last());
            Assert.Contains("NoticeView/ScrollView/Viewport/Content/TextNotice (2): \"\nThe operators\"", shown.Last());
        }
        finally
        {
            notices.Stop();
            Program.NoticePort = 5002;
        }
    }
}
