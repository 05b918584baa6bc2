using System.Collections.Generic;
using TeldeRia.Common.Data;
using Xunit;
using static GameServerTests;

// The guild's member limit, in the shared world, with the server's replies fed through NetworkEventSystem.
[Collection(World.Name)]
public class GuildExamsTests : InTheWorld
{
    public GuildExamsTests(World world) : base(world)
    {
    }

    // Guild: a role that the server puts in a guild opens the guild's main page, which asks for the guild's details; its
    // members show against the limit of its hall's level (GuildConfig's member limit row), and a higher level raises it;
    // the server's answer to leaving closes the view.
    [Fact]
    public void GuildMainPageShowsTheMemberLimitOfTheHallsLevel()
    {
        int role = GameGlobal.Data.roleData.RoleID;
        string members = "GuildView/UIBody/Root_1/guildmainpage(Clone)/LeftPart/Infomations/GuildMembers/GuildMembers_Text: ";
        Receive(GS2CPackType.RESPONSE_CHGBANGHUIINFO, role, 12, "Dragons", 1);
        GameServerTests.Type("click MainUIView/RightIconBox/Box/Guild", "frames 30");
        Assert.EndsWith(": " + role + " | 12 (no answer)", Requested(307));
        Receive(GS2CPackType.RESPONSE_QUERYBANGHUI, Guild(1));
        Assert.Contains(members + "\"2/20\"", Show());
        Receive(GS2CPackType.RESPONSE_QUERYBANGHUI, Guild(2));
        Assert.Contains(members + "\"2/25\"", Show());
        Receive(GS2CPackType.RESPONSE_QUITFROM, 0, role, 12);
        Assert.StartsWith("view MainUIView", Show("frames 10"));
        Receive(GS2CPackType.RESPONSE_CHGBANGHUIINFO, role, 0, "", 0);
    }

    // The guild's news about another role leaves the own role as it is: another's merit change keeps the own merit, and
    // another's new guild neither hints success nor makes the own role its member.
    [Fact]
    public void AnotherRolesMeritAndNewGuildLeaveTheOwnRole()
    {
        int role = GameGlobal.Data.roleData.RoleID, merit = GameGlobal.Data.roleData.BangGong, guild = GameGlobal.Data.roleData.Faction;
        Receive(GS2CPackType.RESPONSE_BANGGONGCHANGE, role + 1, merit + 50);
        Assert.Equal(merit, GameGlobal.Data.roleData.BangGong);
        Assert.DoesNotContain(Receive(GS2CPackType.RESPONSE_CREATEBANGHUI, 0, role + 1, 13), line => line.EndsWith("hint 公会创建成功！"));
        Assert.Equal(guild, GameGlobal.Data.roleData.Faction);
    }

    static BangHuiDetailData Guild(int hallLevel)
    {
        return new BangHuiDetailData { BHID = 12, BHName = "Dragons", BZRoleName = "Hero", TotalNum = 2,
            Buildings = new List<BangHuiBuildingItemData> { new BangHuiBuildingItemData { BuildingId = 1, BuildingLevel = hallLevel } } };
    }
}
