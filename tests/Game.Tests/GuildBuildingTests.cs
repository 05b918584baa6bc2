using System.Collections.Generic;
using TeldeRia.Common.Data;
using Xunit;
using static GameServerTests;

// The guild's buildings, in the shared world, with the server's replies fed through NetworkEventSystem.
[Collection(World.Name)]
public class GuildBuildingTests : InTheWorld
{
    public GuildBuildingTests(World world) : base(world)
    {
    }

    // Guild building page: the hall shows its next level's cost (GuildConfig's BuildingLeveup row); its upgrade, answered
    // by the server's building change, opens the upgrade's result view at the new level, and the hall, at its last level
    // now, shows it is at its maximum.
    [Fact]
    public void BuildingPageShowsTheNextLevelsCostAndTheLastLevel()
    {
        int role = GameGlobal.Data.roleData.RoleID;
        string page = "GuildView/UIBody/Root_2/guildbuildingpage(Clone)/";
        string next = page + "Infomations/FundNextLevel/Fund_Text: ";
        Receive(GS2CPackType.RESPONSE_CHGBANGHUIINFO, role, 12, "Dragons", 1);
        Type("click MainUIView/RightIconBox/Box/Guild", "frames 30");
        Receive(GS2CPackType.RESPONSE_QUERYBANGHUI, new BangHuiDetailData { BHID = 12, BHName = "Dragons", TotalNum = 2, TotalMoney = 5000,
            Buildings = new List<BangHuiBuildingItemData> { new BangHuiBuildingItemData { BuildingId = 1, BuildingLevel = 1 } } });
        Assert.Contains(next + "\"2000\"", Show("click GuildView/UIBody/Root_1/guildmainpage(Clone)/LeftPart/Btn_Building", "frames 10"));
        Receive(GS2CPackType.RESPONSE_BHBUILDING_UPDATE, 0, 1, 2, role);
        string shown = Show("frames 10");
        Assert.Contains("GuildBuildingUpdateView/UIBody/UpdatePanel/NowBuilding/Name: \"HallLv.2\"", shown);
        Assert.Contains(next + "\"已满级\"", shown);
        Type("click GuildBuildingUpdateView/UIBody/Close", "frames 10", "click " + page + "btn_closeBuilding", "frames 10");
        Receive(GS2CPackType.RESPONSE_QUITFROM, 0, role, 12);
        Assert.StartsWith("view MainUIView", Show("frames 10"));
        Receive(GS2CPackType.RESPONSE_CHGBANGHUIINFO, role, 0, "", 0);
    }
}
