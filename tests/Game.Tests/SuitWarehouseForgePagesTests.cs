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

    // The warehouse's second page is locked: its tab offers to unlock it for coins (the page's deblockNumConsume: count,
    // coins), and the prompt's OK asks for that page.
    [Fact]
    public void WarehouseUnlockAsksForTheChosenPage()
    {
        WareHouseconfig page = DataTableManager.Get<ConfigWareHouseConfig>().GetWareHouseconfigByIndex(1);
        string consume = page.deblockNumConsume;
        try
        {
            page.deblockNumConsume = "1,500";
            Receive(GS2CPackType.RESPONSE_ARRANGE_WHOLE_BOX, new WareHouseTidyAll { deblocktabs = new WareHouseDetail { whoreHouse = new List<WareHousePart> {
                new WareHousePart { tabsIndex = 0, state = 2 }, new WareHousePart { tabsIndex = 1, state = 0 } } } });
            UISystem.Push(new PackContext(PackState.Warehouse));
            GameServerTests.Type("frames 30", "click PackView/UIBody/Warehouse/SelectTab", "frames 5", "click PackView/UIBody/Warehouse/SelectBg/SelectTab_2", "frames 10",
                "click MaskRoot/prefab_msgBox(Clone)/btn_2", "frames 10");
            Requested("1038: " + GameGlobal.Data.roleData.RoleID + " | 1");
            Receive(GS2CPackType.RESPONSE_PURCHASEBOX, new WareHouseDeblock { result = 2 });
        }
        finally
        {
            page.deblockNumConsume = consume;
            GameGlobal.Data.CurrentSession.roleData.WareHouse = null;
        }
        GameServerTests.Type("click PackView/UIBody/CoinPoint/coinspine(Clone)/Title/Button", "frames 10");
    }

    // A merge of two materials, 3 herb bundles and 1 forge stone a batch: the binding split is counted on the 2 stones
    // at their own amount a batch, so the one batch shows as bound.
    [Fact]
    public void TwoMaterialMergeCountsBoundBatchesByTheMaterialsOwnAmount()
    {
        MergeItemNode recipe = DataTableManager.Get<ConfigMerge>().ConfigMergeDict[1];
        Receive(GS2CPackType.NOTIFY_SPR_GETGOODSPACK, new List<AddGoodsData> { new AddGoodsData { id = 9341, roleID = GameGlobal.Data.roleData.RoleID, goodsID = 1904, goodsNum = 2, bagIndex = 9 } });
        try
        {
            recipe.matGoodsId2 = new[] { 1904, 1 };
            string shown = Show("click MainUIView/RightIconBox/Box/Smithy", "frames 30", "set SmithyView/bg/tgl_group/tgl_merge true", "frames 30");
            Assert.Contains("SmithyView/bg/right/SmithyView_Merge/Binding: \"绑定PotionX1", shown);
        }
        finally
        {
            recipe.matGoodsId2 = null;
        }
        GameServerTests.Type("click SmithyView/tr_goldPoint/coinspine(Clone)/Title/Button", "frames 10");
        Receive(GS2CPackType.RESPONSE_GOODS_OPERATION, 0, 4, 9341, 0, 0, 0, 0, 0);
    }

    // The forge opened by its key lands on the recast's new-affix page, its other two pages hidden.
    [Fact]
    public void ForgeKeyOpensTheRecastsFirstPage()
    {
        string recast = "SmithyView/bg/right/SmithyView_Reproduce/";
        string shown = Show("key V 1", "frames 30");
        Assert.Contains(recast + "tgl_group/tgl_ctxl: toggle on", shown);
        Assert.Contains(recast + "reproduce_jcxl: hidden", shown);
        GameServerTests.Type("click SmithyView/tr_goldPoint/coinspine(Clone)/Title/Button", "frames 10");
    }
}
