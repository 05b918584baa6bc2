using System;
using System.Collections.Generic;
using System.Linq;
using GameServerStandIn;
using TeldeRia.Common.Data;
using UnityEngine;
using Xunit;
using static GameServerTests;

// A role on the main city (map 1) that the server stand-in's database gives the first main tasks' second (101) and the
// soul task (103), entered once for the tests of this class.
public class MainTasksWorld : IDisposable
{
    readonly GameServer server;

    public MainTasksWorld()
    {
        server = ServerConsoleTests.Enter(new List<string>(), role =>
        {
            role.MapCode = 1;
            role.Tasks.Add(new Database.Task { TaskID = 101 });
            role.Tasks.Add(new Database.Task { TaskID = 103 });
        });
        NDKSporeMgr.Instance.m_bUseClientFight = false;
    }

    public void Dispose()
    {
        Stop(server);
    }
}

// The main tasks' chain as the server's completions walk it, and the side box's cells on the main city.
public class MainTasksTests : IClassFixture<MainTasksWorld>
{
    const string Cell = "MainUIView/SideBox/Component/Task/Scroll View/Viewport/Content/Cell(Clone)/Title: ";

    public MainTasksTests(MainTasksWorld world)
    {
        Assert.StartsWith("view MainUIView" + Environment.NewLine, Show());
    }

    // Each completed main task leaves the side box, which offers the task its NextTask names (101, then 104, then 105);
    // the last one's end mark (-1) leaves no main task to offer.
    [Fact]
    public void MainTasksCompleteAlongTheChainToItsEnd()
    {
        int role = GameGlobal.Data.roleData.RoleID;
        Assert.Contains(Cell + "\"[主线]Thin the wolves\"", Show());
        Receive(GS2CPackType.RESPONSE_COMPLETETASK, role + ":3:101:0");
        string shown = Show("frames 5");
        Assert.DoesNotContain("Thin the wolves", shown);
        Assert.Contains(Cell + "\"[主线]Dice with the captain\"", shown);
        Receive(GS2CPackType.RESPONSE_COMPLETETASK, role + ":3:104:0");
        Assert.Contains(Cell + "\"[主线]Word for the city\"", Show("frames 5"));

        // The chain's last task plays the main city's CG (PlayAnimation), ended here as its timeline would.
        Receive(GS2CPackType.RESPONSE_COMPLETETASK, role + ":1:105:0");
        Until(() => GameObject.Find("Map01CGRoot") != null, 150);
        GameObject.Find("Map01CGRoot").GetComponent<Map01CG>().EndCG();
        Assert.DoesNotContain("[主线]", Show("frames 5"));
        Assert.Null(TaskManager.shared.NextMainTaskNode);
    }

    // On the main city a task cell goes to its task, as on any open map: the soul task's opens its view, with no box
    // asking to leave an instance.
    [Fact]
    public void ASideBoxCellOnTheMainCityGoesToItsTask()
    {
        UnityEngine.Object.FindObjectsOfType<MainUI_SideBox_TaskCell>().Single(cell => cell.gameObject.activeInHierarchy && cell.transform.Find("Title").GetComponent<UnityEngine.UI.Text>().text.EndsWith("Souls of the north")).onClickTask();
        string shown = Show("frames 30");
        Assert.StartsWith("view SoulTaskView", shown);
        Assert.DoesNotContain("即将离开副本", shown);
        Type("click SoulTaskView/BG/Button_Close", "frames 10");
    }
}
