using System.Linq;
using TeldeRia.Common.Data;
using Xunit;
using static GameServerTests;

// The smith's shop (sale list 1 of the data, which his dialog opens by his row's SaleID) in the shared world: its goods'
// prices come from the data, the count and total follow the role's gold, and a purchase that the gold doesn't pay is
// refused or, where the other gold (YinLiang) makes up the rest, asked for first.
[Collection(World.Name)]
public class ShopDataTests : InTheWorld
{
    public ShopDataTests(World world) : base(world)
    {
    }

    // With 25 gold the potion (10) goes to two at most, and two are bought; the sword (100) is refused with 金币不足 and
    // nothing leaves; with 100 other gold the sword asks to pay the 75 missing, and the yes buys it.
    [Fact]
    public void SmithsShopBuysWhatTheGoldPaysAndRefusesTheRest()
    {
        int role = GameGlobal.Data.roleData.RoleID;
        long money1 = GameGlobal.Data.roleData.Money1, yinLiang = GameGlobal.Data.roleData.YinLiang;
        Receive(GS2CPackType.NOTIFY_MONEY1CHANGE, role, 25, 0, 1);
        Receive(GS2CPackType.NOTIFY_MONEY2CHANGE, role, 0, 1);
        UISystem.Push(new NPCSaleContext(new NPCSalePos(1)));
        string goods = "CommonShopView/LeftPanel/LeftPartScrollRect/Mask/BodyContent/", count = "CommonShopView/RightPanel/DownContent/";
        string shown = Show("frames 10");
        Assert.Contains("CommonShopView/bg/txt_title: \"Blacksmith's shop\"", shown);
        Assert.Contains(goods + "1/Price: \"100\"", shown);
        Assert.Contains(goods + "3/Price: \"10\"", shown);

        shown = Show("click " + goods + "3", "frames 5", "click " + count + "NumObj/Btn_Add", "click " + count + "NumObj/Btn_Add");
        Assert.Contains(count + "NumObj/Btn_BuyAmountVal/Text: \"2\"", shown);
        Assert.Contains(count + "PriceObj/AllPrice_Text: \"20\"", shown);
        Type("click CommonShopView/RightPanel/Btn_Buy");
        Requested("138: " + role + " | 3 | 2 | 1 ");

        Type("click " + goods + "1", "frames 5");
        Assert.Contains(Type("click CommonShopView/RightPanel/Btn_Buy", "frames 5"), line => line.EndsWith("hint 金币不足"));
        Assert.DoesNotContain(world.Server(), line => line.StartsWith("[game] request 138: " + role + " | 1 "));

        Receive(GS2CPackType.NOTIFY_MONEY2CHANGE, role, 100, 1);
        Assert.Contains("MaskRoot/prefab_msgBox(Clone)/txt_content: \"绑金不足，是否使用75金币继续购买\"", Show("click CommonShopView/RightPanel/Btn_Buy", "frames 5"));
        Type("click MaskRoot/prefab_msgBox(Clone)/btn_2", "frames 5");
        Requested("138: " + role + " | 1 | 1 | 1 ");

        Receive(GS2CPackType.NOTIFY_MONEY1CHANGE, role, money1, 0, 1);
        Receive(GS2CPackType.NOTIFY_MONEY2CHANGE, role, yinLiang, 1);
        Type("click CommonShopView/btn_close", "frames 10");
    }
}
