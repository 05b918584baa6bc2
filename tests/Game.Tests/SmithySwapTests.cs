using System.Collections.Generic;
using TeldeRia.Common.Data;
using Xunit;
using static GameServerTests;

// The forge's strengthen swap, in the shared world.
[Collection(World.Name)]
public class SmithySwapTests : InTheWorld
{
    public SmithySwapTests(World world) : base(world)
    {
    }

    // The swap's cost is the forge table's row for the pair's higher forge level and the append table's for its higher
    // append level (Config/Chuancheng.xml): a sword at forge 2 and one at append 1 cost 20 + 10 crystals.
    [Fact]
    public void SwapCostsThePairsHigherLevels()
    {
        int role = GameGlobal.Data.roleData.RoleID;
        Receive((int)GS2CPackType.NOTIFY_SPR_GETGOODSPACK, new List<AddGoodsData> { new AddGoodsData { id = 9201, roleID = role, goodsID = 1, goodsNum = 1, forgeLevel = 2, bagIndex = 20 },
            new AddGoodsData { id = 9202, roleID = role, goodsID = 1, goodsNum = 1, forgeLevel = 1, nAppendPropLev = 1, bagIndex = 21 } });
        string item = "click SmithyView/bg/left/scl_equip/content/prefabSmithyItem(Clone)#{0}/btn_self";
        string shown = Show("click MainUIView/RightIconBox/Box/Smithy", "frames 30", "set SmithyView/bg/right/SmithyView_Strengthen/tgl_group/tgl_qhzy true", "frames 10",
            "set SmithyView/bg/left/tgl_group_equip/tgl_unequiped true", "frames 10", string.Format(item, 1), "frames 5", string.Format(item, 2), "frames 5");
        Assert.Contains("strengthen_qhzy/cryif_need/bg_right/txt_count: \"30\"", shown);
        GameServerTests.Type("set SmithyView/bg/right/SmithyView_Strengthen/tgl_group/tgl_zbqh true", "click SmithyView/tr_goldPoint/coinspine(Clone)/Title/Button", "frames 10");
        Receive((int)GS2CPackType.RESPONSE_GOODS_OPERATION, 0, 4, 9201, 0, 0, 0, 0, 0);
        Receive((int)GS2CPackType.RESPONSE_GOODS_OPERATION, 0, 4, 9202, 0, 0, 0, 0, 0);
    }

    // The server's word that the pair's equipment changed (the swap is done) empties both slots, and the cost reads 0 again.
    [Fact]
    public void SwapDoneClearsTheCost()
    {
        int role = GameGlobal.Data.roleData.RoleID;
        Receive((int)GS2CPackType.NOTIFY_SPR_GETGOODSPACK, new List<AddGoodsData> { new AddGoodsData { id = 9203, roleID = role, goodsID = 1, goodsNum = 1, forgeLevel = 2, bagIndex = 20 },
            new AddGoodsData { id = 9204, roleID = role, goodsID = 1, goodsNum = 1, nAppendPropLev = 1, bagIndex = 21 } });
        string item = "click SmithyView/bg/left/scl_equip/content/prefabSmithyItem(Clone)#{0}/btn_self";
        Assert.Contains("strengthen_qhzy/cryif_need/bg_right/txt_count: \"30\"", Show("click MainUIView/RightIconBox/Box/Smithy", "frames 30", "set SmithyView/bg/right/SmithyView_Strengthen/tgl_group/tgl_qhzy true",
            "frames 10", "set SmithyView/bg/left/tgl_group_equip/tgl_unequiped true", "frames 10", string.Format(item, 1), "frames 5", string.Format(item, 2), "frames 5"));
        try
        {
            Receive(GS2CPackType.NOTIFY_EQUIP_CHANGE, GameGlobal.Data.roleData.GoodsDataList.FindAll(goods => goods.Id == 9203 || goods.Id == 9204));
            Assert.Contains("strengthen_qhzy/cryif_need/bg_right/txt_count: \"0\"", Show("frames 5"));
        }
        finally
        {
            GameServerTests.Type("set SmithyView/bg/right/SmithyView_Strengthen/tgl_group/tgl_zbqh true", "click SmithyView/tr_goldPoint/coinspine(Clone)/Title/Button", "frames 10");
            Receive((int)GS2CPackType.RESPONSE_GOODS_OPERATION, 0, 4, 9203, 0, 0, 0, 0, 0);
            Receive((int)GS2CPackType.RESPONSE_GOODS_OPERATION, 0, 4, 9204, 0, 0, 0, 0, 0);
        }
    }

    // The crystals' notice refreshes the open swap page's balance (a have-widget of Money3), with no reopening of the tab.
    [Fact]
    public void CrystalsNoticeRefreshesTheSwapPagesBalance()
    {
        GameServerTests.Type("click MainUIView/RightIconBox/Box/Smithy", "frames 30", "set SmithyView/bg/right/SmithyView_Strengthen/tgl_group/tgl_qhzy true", "frames 10");
        Receive(GS2CPackType.NOTIFY_MONEY3CHANGE, GameGlobal.Data.roleData.RoleID, 705, 1);
        Assert.Contains("strengthen_qhzy/cryif_have/bg_right/txt_count: \"705\"", Show());
        GameServerTests.Type("set SmithyView/bg/right/SmithyView_Strengthen/tgl_group/tgl_zbqh true", "click SmithyView/tr_goldPoint/coinspine(Clone)/Title/Button", "frames 10");
    }
}
