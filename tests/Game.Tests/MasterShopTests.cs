using System.Collections.Generic;
using TeldeRia.Common.Data;
using Xunit;
using static GameServerTests;

// The master's shop, in the shared world.
[Collection(World.Name)]
public class MasterShopTests : InTheWorld
{
    public MasterShopTests(World world) : base(world)
    {
    }

    // Each limited row (daily, weekly, monthly) counts down from its count at the role's VIP level (the third of
    // MasterApprenticeShop.xml's BuyLimit at VIP 2) by what the server says was bought; the unlimited row shows none.
    [Fact]
    public void ShopCountsDownFromTheVipLevelsCount()
    {
        int vip = GameGlobal.Data.roleData.VIPLevel;
        try
        {
            GameGlobal.Data.roleData.VIPLevel = 2;
            Type("click MainUIView/RightIconBox/Box/Master", "frames 30", "set MasterView/Toggles/Toggle (2) true", "frames 30");
            Receive((int)TCPServerCmds.CMD_SPR_GET_MASTERMALLLIMITBUY, new Dictionary<int, int> { { 1901, 2 }, { 1904, 3 } });
            string cells = "MasterView/MasterShop/Scroll View/Viewport/Content/Cells/";
            string shown = Show();
            Assert.Contains(cells + "0/LimitBuy: \"限购6\"", shown);
            Assert.Contains(cells + "1/LimitBuy: \"限购12\"", shown);
            Assert.Contains(cells + "2/LimitBuy: \"限购30\"", shown);
            Assert.Contains(cells + "3/LimitBuy: \"\"", shown);
            Assert.Contains("MasterView/MasterShop/RightPanel/Title_bg/Xiangou: \"每日限购:6\"", shown);
        }
        finally
        {
            GameGlobal.Data.roleData.VIPLevel = vip;
            MasterView.LimitData = new Dictionary<int, int>();
            Type("click MasterView/CoinsPos/coinspine(Clone)/Title/Button", "frames 10");
        }
    }
}
