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

// The jobs of combat and skills, NPCs and monsters, tasks and cutscenes, run through the start as a user would (typed
// commands) against the game server stand-in, with the server's answers fed through NetworkEventSystem.
[Collection(World.Name)]
public class CombatTasksTests
{
    readonly World world;

    public CombatTasksTests(World world)
    {
        this.world = world;
    }

    // A server message as the receive thread hands it on: a protobuf body, or text fields.
    static void Receive(int cmd, object reply)
    {
        byte[] body;
        if (reply is string text)
        {
            body = Encoding.UTF8.GetBytes(text);
        }
        else
        {
            MemoryStream stream = new MemoryStream();
            Serializer.NonGeneric.Serialize(stream, reply);
            body = stream.ToArray();
        }
        Assert.True(NetworkEventSystem.HandleMsg(cmd, body, body.Length));
    }

    // The skill box casts the seat's skill (the request goes to the server, whose answer starts the cooldown) and
    // refuses a seat above the role's level and a skill in its cooldown; auto-fight asks the server, whose answer turns
    // the fight state; the skill view lists the occupation's skills from the data and upgrades one when the role has the
    // money; the death message opens the revive window, which revives at the map's revival point and closes on revival.
    [Fact]
    public void CombatSkillsAutoFightAndRevival()
    {
        NDKSporeMgr.Instance.m_bUseClientFight = false;
        List<string> shown = GameServerTests.Type("click MainUIView/SkillBox/root/Skill1/obj_skill_1", "frames 10", "click MainUIView/SkillBox/root/Skill2/obj_skill_2", "frames 10");
        Assert.Contains(world.Server(), line => line.StartsWith("[game] request 1014: "));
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

        Receive((int)GS2CPackType.NOTIFY_ROLE_DIE, "1:0:15:1:0::0");
        shown = GameServerTests.Type("frames 40", "show", "click DieView/btn_home", "frames 5");
        Assert.Contains(shown, line => line.Contains("DieView/txt_killer: \"你被Grey wolf击败了\""));
        Assert.Contains(shown, line => line.Contains("DieView/txt_time: \"14秒后回城复活\""));
        Assert.Contains("[game] request 129: 1 | 2 | 2 | 0 (no answer)", world.Server());
        Receive(129, new MonsterRealiveData { RoleID = 1, PosX = 2, PosY = 2 });
        GameServerTests.Type("frames 30");
        Assert.False(UISystem.IsUIOpen(UIFramework.UIType.DieView));
    }
}
