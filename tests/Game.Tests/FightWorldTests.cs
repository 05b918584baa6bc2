using System.Collections.Generic;
using System.IO;
using GameServerStandIn;
using TeldeRia.Common.Data;
using UnityEngine;
using Xunit;
using static GameServerTests;

// The world from the start: the local map, name plates, life and levels.
[Collection(World.Name)]
public class FightWorldTests : InTheWorld
{
    public FightWorldTests(World world) : base(world)
    {
    }

    // The local map of map 2 lists the map's NPCs, monsters and teleports from its data.
    [Fact]
    public void LocalMapListsTheMapsNpcsMonstersAndTeleports()
    {
        string shown = Show("key M 1", "frames 30");
        Type("key M 1", "frames 10");
        Assert.Contains("MapView/Panel2/MapParent/MapCell(Clone)/Text: \"Grey wolf\"", shown);
        Assert.Contains("MapView/Panel2/MapParent/MapCell(Clone)/Text: \"Wild boar\"", shown);
        Assert.Contains("MapView/Panel2/MapParent/MapCell(Clone)/Text: \"Main city\"", shown);
        Assert.Contains("MapView/Panel2/MapIndexToggles/NPC: toggle off", shown);
    }
}

// A new role at level 10: it enters with the life that the data gives its occupation (the face plate's N/N) and its
// level's experience (the exp bar's max); it goes back to the role selector, enters again and switches account with no
// exception (its name plate takes its label from the display pool).
public class NewRoleLifeAndLevelTests
{
    [Fact]
    public void ANewRoleEntersWithItsLifeAndLevelAndLeavesWithoutAnException()
    {
        Database database = new Database(Path.Combine(Path.GetTempPath(), "fight-tests", Path.GetRandomFileName(), "database.json"));
        database.AddRole(database.AddAccount("gina", "pw"), "Hero", 0, 0).Level = 10;
        GameServer server = StartWithServer(database, new List<string>());
        List<string> exceptions = new List<string>();
        Application.LogCallback log = (condition, stack, type) => { if (type == LogType.Exception) exceptions.Add(condition); };
        try
        {
            LogIn("gina", "pw");
            Type("click RoleSelectorView/btn_enter", "frames 400");
            string shown = Show(FirstEntry);
            Assert.Contains("MainUIView/FacePlate/roleInfo/txt_hp: \"200/200\"", shown);
            Assert.Contains("MainUIView/ExpBar/txt_expValue: \"0/1450\"", shown);
            Application.logMessageReceived += log;
            Assert.StartsWith("view RoleSelectorView", Show("click MainUIView/RightIconBox/Box/SystemSetting", "frames 30", "click SystemSettingView/BottomContent/Button (2)", "frames 300"));
            Type("click RoleSelectorView/btn_enter", "frames 400");
            Assert.StartsWith("view LoginView", Show("click MainUIView/RightIconBox/Box/SystemSetting", "frames 30", "click SystemSettingView/BottomContent/Button", "frames 300"));
            Assert.Empty(exceptions);
        }
        finally
        {
            Application.logMessageReceived -= log;
            Stop(server);
        }
    }
}
