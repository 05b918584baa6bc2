using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GameServerStandIn;
using TeldeRia.Client.GameObjects;
using TeldeRia.Client.Kernel;
using TeldeRia.Client.Scene;
using TeldeRia.Common.Data;
using TeldeRia.Network.EventSystem;
using UnityEngine;
using Xunit;
using static GameServerTests;

// The fight and the world from the start: the beginner fight, the local map, name plates, life and levels.
[Collection(World.Name)]
public class FightWorldTests : InTheWorld
{
    public FightWorldTests(World world) : base(world)
    {
    }

    // A role whose beginner story has not ended: the server's play-game message reaches the main camera's NKSporeGC,
    // which starts the beginner fight (the main view's parts hidden, the client-side fight on); walking into the map
    // event's point spawns the fight's wave near the role, the monsters' state machines fight, and the skill box shows
    // the wave's skills. Leaving the fight puts the world back as it was.
    [Fact]
    public void BeginnerFightSpawnsItsWaveNearTheRole()
    {
        RoleInfo role = WorldSystem.Instance.PlayerSelf;
        Vector3 start = role.GameObj.transform.position;
        GameGlobal.Data.roleData.NewPlayerStoryEnd = 0;
        ClientEventMgr.Mgr.InitMapEvent();
        try
        {
            Receive(GS2CPackType.RESPONSE_PLAYGAME, "1");
            Assert.True(NewBeeFightMgr.Mgr.IsStay && NDKSporeMgr.Instance.m_bUseClientFight);
            Assert.Contains("MainUIView/SkillBox: hidden", Show());
            Assert.Empty(Wave());

            string shown = Show("key UpArrow 15", "frames 30");
            List<NpcInfo> wave = Wave();
            Assert.Equal(2, wave.Count);
            Assert.All(wave, wolf => Assert.True(Vector3.Distance(wolf.GameObj.transform.position, role.GameObj.transform.position) < 4f));
            Assert.All(wave, wolf => Assert.True(AIMonsterMachineMgr.Instance.IsOnAIState(wolf, AIState.Fight)));
            Assert.Contains("MainUIView/SkillBox/root/Skill0/obj_skill_0: tap", shown);
            Assert.Contains("MainUIView/SkillBox/root/Skill1/obj_skill_1: tap", shown);
            Assert.Contains("MainUIView/SkillBox/root/Skill2/obj_skill_2: hidden", shown);
        }
        finally
        {
            NewBeeFightMgr.Mgr.TryLeave();
            foreach (NpcInfo wolf in Wave())
            {
                WorldSystem.Instance.NpcMgr.RemoveNpc(wolf.Id);
                GameSystem.DestroyGameObject(wolf.Id);
            }
            GameGlobal.Data.roleData.NewPlayerStoryEnd = 1;
            ClientEventMgr.Mgr.InitMapEvent();
            GameSystem.UpdateGameObjectLocalPosition2D(role.Id, start.x, start.z);
            Type("frames 5");
        }
    }

    // The beginner fight's monsters (their ids count from 100).
    static List<NpcInfo> Wave()
    {
        return WorldSystem.Instance.NpcMgr.Npcs.Values.Where(npc => npc.Id >= 100 && npc.Id < 200).ToList();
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
            string shown = Show("click RoleSelectorView/btn_enter", "frames 400", "click SwitchQualityView/Button_Sure", "frames 30");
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
