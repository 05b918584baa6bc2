using System.Collections.Generic;
using TeldeRia.Common.Data;
using Xunit;
using static GameServerTests;

// The rules that read the forge's merge recipes and the master's level window, in the shared world.
[Collection(World.Name)]
public class MasterMergeTests : InTheWorld
{
    public MasterMergeTests(World world) : base(world)
    {
    }

    // The forge's merge tab names its categories and picks the held material of the first: a batch takes the recipe's
    // count (3 herb bundles), so 7 held make at most 2 batches.
    [Fact]
    public void MergeCountsBatchesByTheRecipesCount()
    {
        int role = GameGlobal.Data.roleData.RoleID;
        int held = GameGlobal.GetTotalGoodsCountByID(1901);
        Receive((int)GS2CPackType.NOTIFY_SPR_GETGOODSPACK, new List<AddGoodsData> { new AddGoodsData { id = 9081, roleID = role, goodsID = 1901, goodsNum = 7 - held, bagIndex = 8 } });
        string merge = "SmithyView/bg/right/SmithyView_Merge/";
        string shown = Show("click MainUIView/RightIconBox/Box/Smithy", "frames 30", "set SmithyView/bg/tgl_group/tgl_merge true", "frames 30",
            "click " + merge + "btn_plus", "click " + merge + "btn_plus", "frames 5");
        Assert.Contains(merge + "tgl_group/tgl_hc_2/Label: \"Stones\"", shown);
        Assert.Contains(merge + "spine_merge/packItem_right/PackItem(Clone)/Name: \"Small potion\"", shown);
        Assert.Contains(merge + "spine_merge/packItem_left/PackItem(Clone)/Count: \"7/6\"", shown);
        Assert.Contains(merge + "txt_count: \"2\"", shown);
        GameServerTests.Type("click SmithyView/tr_goldPoint/coinspine(Clone)/Title/Button", "frames 10");
        Receive((int)GS2CPackType.RESPONSE_GOODS_OPERATION, 0, 4, 9081, 0, 0, 0, 0, 0);
    }

    // Finding a master at the first seal stage: a level-10 role is within the level window (up to 39) and gets the
    // questions; a level-40 role is refused with the window's top.
    [Fact]
    public void FindingAMasterKeepsToTheLevelWindow()
    {
        Receive((int)GS2CPackType.RESPONSECMD_SPR_M_PINIT, new InitMasterAndPrenticData { roleId = 1, SeverState = 1 });
        int level = GameGlobal.Data.roleData.Level;
        try
        {
            GameGlobal.Data.roleData.Level = 10;
            GameServerTests.Type("click MainUIView/RightIconBox/Box/Master", "frames 30", "click MasterView/MasterSystem/L/Null/ButtonApprentice", "frames 30");
            Assert.Same(UIFramework.UIType.MasterViewSubmit, UISystem.GetCurrentView());
            GameServerTests.Type("click MasterViewSubmit/Btn_Close", "frames 10");
            GameGlobal.Data.roleData.Level = 40;
            Assert.Contains(GameServerTests.Type("click MasterView/MasterSystem/L/Null/ButtonApprentice", "frames 10"), line => line.EndsWith("hint 当前服务器为60封印，等级不大于39才能拜师"));
        }
        finally
        {
            GameGlobal.Data.roleData.Level = level;
        }
        GameServerTests.Type("click MasterView/CoinsPos/coinspine(Clone)/Title/Button", "frames 10");
        Receive((int)GS2CPackType.RESPONSECMD_SPR_M_PINIT, new InitMasterAndPrenticData { roleId = 1 });
    }
}
