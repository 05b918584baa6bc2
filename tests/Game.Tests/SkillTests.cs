using System.IO;
using GameModule.Skill;
using ScriptableData;
using SkillSystem;
using TeldeRia.Client.Entity;
using TeldeRia.Client.GameObjects;
using TeldeRia.Client.Kernel;
using TeldeRia.Client.Scene;
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;
using UnityEngine;
using Xunit;

[Collection("StandInPlayer")]
public class SkillTests
{
    const int SkillId = 9001001;
    const int MonsterTypeId = 9002;

    // The skill's table row; its script (data/assetsbundle/config/gameres/skill9001) the game reads on first cast.
    static void SetupSkill()
    {
        StandInPlayer.Setup(null, null);
        NDKSporeMgr.Instance.m_bUseClientFight = true;
        GameSkillSystem.Instance.Init();
        DataTableManager.Get<ConfigSkill>().skillLogicDataMgr[SkillId] = new SkillLogicData { SkillId = SkillId, ResID = 1, LogicDataFile = "SkillDsl/skill9001.txt", ClientAtkMin = 30, ClientAtkMax = 31 };
        DataTableManager.Get<ConfigMonsters>().MonsterXmlNode[MonsterTypeId] = new MonsterNode { ID = MonsterTypeId, MonsterType = (int)MonsterType.Combat, ResName = "monster" };
    }

    static NpcInfo SpawnMonster(int id, int hp)
    {
        MonsterData data = new MonsterData { RoleID = id, ExtensionID = MonsterTypeId, LifeV = hp, MaxLifeV = hp, PosX = 2000, PosY = 0 };
        WorldSystem.Instance.CreateMonsterEntity(data);
        NpcInfo npc = WorldSystem.Instance.NpcMgr.GetNpcInfo(id);
        Loaded(npc);
        return npc;
    }

    // The model loader registers the object it made for the character's actor.
    static void Loaded(NKCharacterInfo info)
    {
        GameSystem.Instance.RememberGameObject(info.Id, new GameObject("actor" + info.Id), info.ObjInfo);
    }

    static void RunFrames(int n)
    {
        for (int i = 0; i < n; ++i)
        {
            StandInPlayer.Frame();
            GameSkillSystem.Instance.Tick();
        }
    }

    [Fact]
    public void ACastSkillRunsItsTriggersInStartOrderAndTheDamageTriggerHitsTheTarget()
    {
        StandInPlayer.Reset();
        SetupSkill();
        RoleInfo caster = WorldSystem.Instance.CreatePlayerSelf(1, 0, 1);
        EntityManager.Instance.CreateRoleView(caster.Id);
        Loaded(caster);
        NpcInfo target = SpawnMonster(1001, 500);

        GameSkillSystem.Instance.StartSkill(caster.Id, SkillId, target);
        // Section 1's triggers run in start-time order: the damage switch (40 ms) before the hit (50 ms), although written after it.
        RunFrames(8);
        Assert.Equal(500, target.Hp);

        RunFrames(10);
        Assert.Equal(470, target.Hp);       // section 2: one hit of ClientAtkMin..ClientAtkMax-1
        RunFrames(10);
        Assert.Equal(470, target.Hp);       // the skill is over, nothing hits twice
    }

    // A pull (data/assetsbundle/config/gameres/skill9003) holds the enemies around the caster, not to be moved or pushed,
    // for its duration, then lets them go.
    [Fact]
    public void APullHoldsItsTargetsForItsDurationOnly()
    {
        StandInPlayer.Reset();
        SetupSkill();
        DataTableManager.Get<ConfigSkill>().skillLogicDataMgr[9003001] = new SkillLogicData { SkillId = 9003001, ResID = 1, LogicDataFile = "SkillDsl/skill9003.txt" };
        RoleInfo caster = WorldSystem.Instance.CreatePlayerSelf(1, 0, 1);
        EntityManager.Instance.CreateRoleView(caster.Id);
        Loaded(caster);
        NpcInfo target = SpawnMonster(1001, 500);

        GameSkillSystem.Instance.StartSkill(caster.Id, 9003001, target);
        RunFrames(3);
        Assert.True(target.ObjInfo.IsImpactGameMoveControl);
        Assert.False(target.ObjInfo.m_CanPush);
        RunFrames(10);
        Assert.False(target.ObjInfo.IsImpactGameMoveControl);
        Assert.True(target.ObjInfo.m_CanPush);
    }

    // A trigger's parameters come from its script call: a malformed start time fails the load.
    [Fact]
    public void ATriggerWithAMalformedParameterFailsTheSkillLoad()
    {
        StandInPlayer.Reset();
        GameSkillSystem.Instance.Init();
        ScriptableDataFile file = new ScriptableDataFile();
        file.ReadDataFromStream(new BinaryReader(new MemoryStream(System.Text.Encoding.UTF8.GetBytes("skill(1) { section(100) { targetdamage(soon, false); }; };"))));
        Assert.Throws<System.FormatException>(() => SkillConfigManager.Instance.LoadSkillScriptableDataFile(1, file));
    }
}
