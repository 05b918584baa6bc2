using System;
using System.Collections.Generic;
using System.Linq;
using GameServerStandIn;
using TeldeRia.Common.Data;
using UnityEngine;
using Xunit;
using static GameServerTests;

// A role that the server stand-in's database holds with no wing (tier 0) and the captain's task on map 2, entered once
// for the tests of this class; the server's lines are kept.
public class StandInsCgWorld : IDisposable
{
    public readonly List<string> Printed = new List<string>();
    readonly GameServer server;

    public StandInsCgWorld()
    {
        server = ServerConsoleTests.Enter(Printed, role => role.Tasks.Add(new Database.Task { TaskID = 100 }));
        // The server's fight, not the client's (which a test before may have left on, and which drops an NPC's dialog).
        NDKSporeMgr.Instance.m_bUseClientFight = false;
    }

    public List<string> Server()
    {
        lock (Printed) return Printed.ToList();
    }

    public void Dispose()
    {
        Stop(server);
    }
}

// The jobs that the server stand-in's answers and the DOTween stand-in carry, and the main city's CG; each test starts
// and ends on the main view.
public class StandInsCgTests : IClassFixture<StandInsCgWorld>
{
    readonly StandInsCgWorld world;

    public StandInsCgTests(StandInsCgWorld world)
    {
        this.world = world;
    }

    // A role with no wing enters with no wing data, and its wing view opens with no exception.
    [Fact]
    public void ARoleWithNoWingOpensTheWingView()
    {
        List<string> exceptions = new List<string>();
        Application.LogCallback log = (condition, stack, type) => { if (type == LogType.Exception) exceptions.Add(condition); };
        Application.logMessageReceived += log;
        try
        {
            Assert.StartsWith("view WingView", Show("click MainUIView/RightIconBox/Box/Wing", "frames 40"));
            Assert.Empty(exceptions);
        }
        finally
        {
            Application.logMessageReceived -= log;
            Type("click WingView/TopObj/Btn_Close", "frames 10");
        }
    }

    // The task's go walks to the captain, whose dialog offers the task (its state set by the daily tasks' answer at
    // entry); the task's talk tells the server.
    [Fact]
    public void TheTasksGoEndsInTheNpcsTaskTalk()
    {
        Type("click MainUIView/SideBox/btn_task", "frames 30", "click TaskView/Task/BtnGo");
        Until(() => world.Server().Contains("[game] click npc 3: operations 100") && UISystem.IsUIOpen(UIFramework.UIType.NPCDialogView), 600);
        Assert.Contains("[game] click npc 3: operations 100", world.Server());
        string option = "NPCDialogView/Common/Message/Btns/Scroll View/Viewport/Content/Cell(Clone)";
        Assert.Contains(option + "/Text: \"[主线]Report to the captain\"", Show("frames 30"));
        string shown = Show("click " + option, "frames 40", "click NPCDialogView/Task/BtnNext", "frames 10");
        Assert.Contains("NPCDialogView/Task/Message/Desc: \"Good, you came. Wolves were seen at the gate.\"", shown);
        Type("click NPCDialogView/Task/BtnNext", "frames 40");
        Assert.Contains("[game] request 20628: 1 | 1610612739 | 3 | 100 (no answer)", world.Server());
    }

    // The server's damage to a life of fewer digits: the face plate reads the new life alone.
    [Fact]
    public void TheFacePlateReadsTheLifeAfterDamage()
    {
        RoleData self = GameGlobal.Data.roleData;
        SpriteLifeChangeData life = new SpriteLifeChangeData { roleID = self.RoleID, lifeV = self.MaxLifeV, magicV = self.MaxMagicV, currentLifeV = 40, currentMagicV = self.MagicV };
        Receive(GS2CPackType.NOTIFY_LIFECHANGE, life);
        Assert.Contains("MainUIView/FacePlate/roleInfo/txt_hp: \"40/" + self.MaxLifeV + "\"", Show("frames 30"));
        life.currentLifeV = self.MaxLifeV;
        Receive(GS2CPackType.NOTIFY_LIFECHANGE, life);
    }

    // Completing the main task that SystemParams' PlayAnimation names plays the main city's CG (CG/Map01CG): it stands
    // in the scene and the views' normal root gives way to it until its end.
    [Fact]
    public void CompletingTheCgsMainTaskPlaysIt()
    {
        int completed = GameGlobal.Data.roleData.CompletedMainTaskID;
        Receive(GS2CPackType.RESPONSE_COMPLETETASK, "1:1:105:0");
        Until(() => !UISystem.IsNormalRoot, 150);
        GameObject cg = GameObject.Find("Map01CGRoot");
        Assert.NotNull(cg);
        Assert.False(UISystem.IsNormalRoot);
        cg.GetComponent<Map01CG>().EndCG();
        Type("frames 5");
        GameGlobal.Data.roleData.CompletedMainTaskID = completed;
    }

    // A step of the CG whose smoke never came (the boss's bone or the smoke missing from the pool) goes on: with an
    // empty pool, the third step still turns the villagers toward their run.
    [Fact]
    public void CgStepGoesOnWithoutItsSmoke()
    {
        GameObject cg = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("CG/Map01CG"));
        Map01CG map01 = cg.GetComponent<Map01CG>();
        map01.PreShowTransform = new GameObject("PreShow").transform;
        map01.CameraChange(1);
        map01.CameraChange(3);
        Assert.Equal(60f, map01.PM_00_Transform.localEulerAngles.y, 1);
        UnityEngine.Object.Destroy(map01.PreShowTransform.gameObject);
        UnityEngine.Object.Destroy(cg);
        Type("frames 5");
    }
}
