using System.Linq;
using System.Reflection;
using TeldeRia.Common.Data;
using UnityEngine;
using Xunit;
using static GameServerTests;

// The system settings' auto-fight data and music volume, the wing view's reply for a role with no wing, the special
// bosses' first activation hint and the squads' set-leader reply, in the shared world.
[Collection(World.Name)]
public class SettingsWingBossSquadTests : InTheWorld
{
    public SettingsWingBossSquadTests(World world) : base(world)
    {
    }

    // Closing the settings keeps the auto-fight data that the view doesn't show, such as the life and mana thresholds.
    [Fact]
    public void ClosingTheSettingsKeepsTheAutoFightThresholds()
    {
        GameAutoFightData data = GameGlobal.Data.AutoFightData;
        int life = data.LifeLessThanX, magic = data.MagicLessThanX;
        data.LifeLessThanX = 50;
        data.MagicLessThanX = 40;
        Type("click MainUIView/RightIconBox/Box/SystemSetting", "frames 30", "click SystemSettingView/TopObj/Btn_Close", "frames 10");
        Assert.Equal(new[] { 50, 40 }, new[] { GameGlobal.Data.AutoFightData.LifeLessThanX, GameGlobal.Data.AutoFightData.MagicLessThanX });
        GameGlobal.Data.AutoFightData = data;
        data.LifeLessThanX = life;
        data.MagicLessThanX = magic;
        GameGlobal.SaveAutoFightSettings();
    }

    // Opening the settings with no music volume ever saved shows full volume, not silence.
    [Fact]
    public void SettingsWithNoSavedVolumeKeepTheMusicOn()
    {
        bool saved = PlayerPrefs.HasKey("BGMVolume");
        float volume = PlayerPrefs.GetFloat("BGMVolume");
        PlayerPrefs.DeleteKey("BGMVolume");
        string shown = Show("click MainUIView/RightIconBox/Box/SystemSetting", "frames 30");
        Type("click SystemSettingView/TopObj/Btn_Close", "frames 10");
        Assert.Contains("SystemSettingView/LeftContent/content (4)/Slider: slider 1" + System.Environment.NewLine, shown);
        if (saved)
        {
            PlayerPrefs.SetFloat("BGMVolume", volume);
        }
        else
        {
            PlayerPrefs.DeleteKey("BGMVolume");
        }
    }

    // The wing view takes the wing reply of a role with no wing yet (tier 0, no list item) without an exception.
    [Fact]
    public void AWingReplyWithNoTierKeepsTheWingView()
    {
        WingData wing = GameGlobal.Data.roleData.MyWingData;
        Type("click MainUIView/RightIconBox/Box/Wing", "frames 40");
        var errors = ConfigTests.LoggedErrors(() => Receive(GS2CPackType.RESPONSE_WING_INFO, new WingData()));
        GameGlobal.Data.roleData.MyWingData = wing;
        Type("click WingView/TopObj/Btn_Close", "frames 10");
        Assert.DoesNotContain(errors, error => error.Contains("Exception"));
    }

    // A role of an advanced occupation (3, whose base is 0) sees its wing's stats under its base's physical rows.
    [Fact]
    public void AnAdvancedOccupationSeesItsWingUnderItsBasesRows()
    {
        RoleData role = GameGlobal.Data.roleData;
        int occupation = role.Occupation;
        WingData wing = role.MyWingData;
        role.Occupation = 3;
        Type("click MainUIView/RightIconBox/Box/Wing", "frames 40");
        Receive(GS2CPackType.RESPONSE_WING_INFO, new WingData { WingID = 1 });
        string shown = Show("frames 10");
        Type("click WingView/TopObj/Btn_Close", "frames 10");
        role.Occupation = occupation;
        role.MyWingData = wing;
        Assert.Contains("WingView/RightContent/attibutesText/wugong: \"" + GameGlobal.GetLang("物理攻击") + "\"", shown);
    }

    // The first result for a fortune boss whose level was not read before names the boss in its hint.
    [Fact]
    public void TheFirstFortuneBossResultNamesTheBoss()
    {
        typeof(SpecialBossManager).GetField("caifuLevel", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, 0);
        SpecialBossManager.CaifuName = null;
        int sprite = SpecialBossManager.spriteKeyId;
        // WealthMonsters.xml's row 1, a fortune boss (type 28).
        SpecialBossManager.spriteKeyId = 1;
        var shown = Receive(GS2CPackType.RESPONSE_CAIFUBOSS_BACK, 4, 0, 0, 0);
        SpecialBossManager.spriteKeyId = sprite;
        Assert.Contains(shown, line => line.Contains(" hint ") && line.EndsWith(GameGlobal.GetLang("Fortune boss")));
    }

    // A set-leader reply naming a role that the squad data doesn't hold leaves the squad as it was, with no empty entry.
    [Fact]
    public void ASetLeaderReplyForAnUnknownRoleKeepsTheSquad()
    {
        int role = GameGlobal.Data.roleData.RoleID;
        TeamworkTeamData squad = new TeamworkTeamData { TeamID = 7 };
        squad.TeamRoles.Add(new TeamMemberData { RoleID = role });
        Receive((int)MsgIdDef.Proto_MsgID.TeamworkTeamData, squad);
        Receive((int)MsgIdDef.Proto_MsgID.TeamworkSetLeaderReply, new TeamworkSetLeaderReply { ErrorCode = 1, TeamID = 7, NewLeraerID = role + 1 });
        var roles = TeamWorkManager.GetLittleTeamInfoByTeamId(7).TeamRoles.ToList();
        TeamWorkManager.teamworkMemberDataDict.Remove(7);
        Assert.Equal(new[] { role }, roles.Select(member => member?.RoleID ?? 0));
    }
}
