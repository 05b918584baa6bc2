using System.Collections.Generic;
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;
using Xunit;
using static GameServerTests;

// Another role's forge suit, the warehouse's page unlock and the forge's merge and recast pages, in the shared world.
[Collection(World.Name)]
public class SuitWarehouseForgePagesTests : InTheWorld
{
    public SuitWarehouseForgePagesTests(World world) : base(world)
    {
    }

    // Another role's info: two worn pieces at forge level 1 reach the first suit, which its suit page shows.
    [Fact]
    public void OtherRolesSuitPageShowsTheSuitItsEquipmentReaches()
    {
        List<GoodsData> worn = new List<GoodsData> { new GoodsData { Id = 71, GoodsID = 1, GCount = 1, Using = 1, Forge_level = 1 }, new GoodsData { Id = 72, GoodsID = 1, GCount = 1, Using = 1, Forge_level = 1 } };
        Receive(GS2CPackType.RESPONSE_OTHERROLEINFOIMPORT, new RoleDataSelect { RoleID = 7, RoleName = "Ann", Level = 3, Occupation = 1, IsOnLine = 1, GoodsDataList = worn });
        string shown = Show("frames 30", "click OtherRoleInfoView/UIBody/BodyPage/rightPart/btn_suit", "frames 30");
        Assert.Contains("OtherRoleTaoZhuangBuffView/Win/Current/txtCurBuffValue: \"Bronze forge suit: 2/2\"", shown);
        GameServerTests.Type("click OtherRoleTaoZhuangBuffView/Close", "frames 10", "click OtherRoleInfoView/UIBody/bg/btn_close", "frames 10");
    }
}
