using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using GameServerStandIn;
using TeldeRia.Network.EventSystem;
using Xunit;

// The jobs of the bag, the equipment, the shops, recharge and welfare, the lucky games and the red packets, run through
// the start as a user would (typed commands) against the server stand-in, with the server's replies fed through
// NetworkEventSystem.
public class BagShopsTests
{
    // A role of the stand-in's database with the given goods (GoodsID, Count pairs) enters the world; what the server
    // prints is kept in printed.
    static GameServer EnterWorld(List<string> printed, int level, params int[] goods)
    {
        Database database = new Database(Path.Combine(Path.GetTempPath(), "bag-tests", Path.GetRandomFileName(), "database.json"));
        Database.Role role = database.AddRole(database.AddAccount("carol", "secret"), "Hero", 0, 0);
        role.Level = level;
        role.Money1 = 1000;
        role.YinLiang = 500;
        role.Gold = 100;
        role.UserMoney = 50;
        role.WingID = 1;
        for (int i = 0; i < goods.Length; i += 2)
        {
            role.Goods.Add(new Database.Goods { GoodsID = goods[i], Count = goods[i + 1] });
        }
        GameServer server = GameServerTests.StartWithServer(database, printed);
        GameServerTests.LogIn("carol", "secret");
        GameServerTests.Type("click RoleSelectorView/btn_enter", "frames 300");
        Assert.Contains("MainUIView/FacePlate/roleInfo/txt_name: \"Hero\"", GameServerTests.Type("show").Last());
        return server;
    }

    // A server reply in the text form (fields joined by ':') as the receive thread hands it on, then a frame to run it.
    static void Receive(int cmd, params object[] fields)
    {
        byte[] body = Encoding.UTF8.GetBytes(string.Join(":", fields));
        Assert.True(NetworkEventSystem.HandleMsg(cmd, body, body.Length));
        GameServerTests.Type("frames 2");
    }

    // The bag shows the role's goods with their counts; a potion at full life is refused with a hint; a stack that is
    // used in bulk asks how many (BatchUseView), the use leaves with the count chosen, and the server's reply shows
    // what is left; goods picked on the recycle page are sold.
    [Fact]
    public void BagShowsTheGoodsUsesSomeOfAStackAndSells()
    {
        List<string> printed = new List<string>();
        GameServer server = EnterWorld(printed, 1, 1, 1, 3, 5, 1901, 4);
        try
        {
            string content = "PackView/UIBody/SpineInPackRoot/RightPack/Viewport/Content/";
            string shown = GameServerTests.Type("click MainUIView/RightIconBox/btn_rolePack", "frames 30", "show").Last();
            Assert.Contains(content + "1/Name: \"Small potion\"", shown);
            Assert.Contains(content + "1/Count: \"5\"", shown);
            Assert.Contains(content + "2/Name: \"Herb bundle\"", shown);

            List<string> lines = GameServerTests.Type("click " + content + "1", "frames 30", "click TipsView/body/Content/Tipgoods/Top/Btn_Group/Btn_Use", "frames 10");
            Assert.Contains(lines, line => line.EndsWith("hint 您当前的状态无需使用生命药品"));

            shown = GameServerTests.Type("click " + content + "2", "frames 30", "click TipsView/body/Content/Tipgoods/Top/Btn_Group/Btn_Use", "frames 30", "show").Last();
            Assert.Contains("BatchUseView/body/BatchWin/InputNum/Text: \"4\"", shown);
            GameServerTests.Type("click BatchUseView/body/BatchWin/Minus", "click BatchUseView/body/BatchWin/Minus", "click BatchUseView/body/BatchWin/SendUse", "frames 30");
            Assert.Contains(printed, line => line.StartsWith("[game] request 20576: 1=1 2=3 3=1901 4=2 "));
            Receive((int)GS2CPackType.RESPONSE_GOODS_OPERATION, 0, 3, 3, 0, 0, 2, 2, 0);
            GameServerTests.Type("click TipsView/body/Close", "frames 10");
            Assert.Contains(content + "2/Count: \"2\"", GameServerTests.Type("show").Last());

            GameServerTests.Type("click PackView/UIBody/SpineInPackRoot/Btn_Recycle/Btn_Recycle", "frames 10",
                "click PackView/UIBody/RecyclePage/RecycleRight/Viewport/Content/0", "click PackView/UIBody/RecyclePage/Btn_Recycle", "frames 10");
            Assert.Contains(printed, line => line.StartsWith("[game] request 20541: 1 | 1 | 1 "));
        }
        finally
        {
            GameServerTests.Stop(server);
        }
    }

    // Equipment: the smithy lists the sword and refuses to strengthen it without forge stones; a hole that needs one
    // leads to the quick purchase, which buys what the diamonds pay for and refuses more; the sword is worn (the
    // server's reply puts it on the body); the wings rise a star with feathers; a hat from the bag goes into the
    // wardrobe.
    [Fact]
    public void EquipmentIsWornStrengthenedAndDressed()
    {
        List<string> printed = new List<string>();
        GameServer server = EnterWorld(printed, 10, 1, 1, 4, 1, 2016, 3);
        try
        {
            List<string> lines = GameServerTests.Type("click MainUIView/RightIconBox/Box/Smithy", "frames 40", "show",
                "click SmithyView/bg/right/SmithyView_Strengthen/strengthen_zbqh/btn_strengthen", "frames 20", "click SmithyStrNolView/bg/bg_full/right/btn_do", "frames 5");
            Assert.Contains("SmithyView/bg/right/SmithyView_Strengthen/strengthen_zbqh/packItem/PackItem(Clone)/Name: \"Iron sword\"", lines[lines.Count - 3]);
            Assert.Contains(lines, line => line.EndsWith("hint Forge stone数量不足，可勾选右侧自动商城购买"));

            string hole = "SmithyView/bg/right/SmithyView_InlayGem/spine_InlayGem/3/smithyview_gemcell(Clone)/CreateHole";
            string buy = "click QuickPurchaseView/Content/";
            lines = GameServerTests.Type("click SmithyStrNolView/bg/btn_close", "frames 5", "set SmithyView/bg/tgl_group/tgl_InlayGem true", "frames 20", "click " + hole, "frames 20",
                "click NeedGoodView/Box/ItemsRoot/PackItem(Clone)", "frames 30", "click GonglueGuideUIView/Panel/Scroll View/Viewport/Content/GonglueGuideItem(Clone)/Button", "frames 30",
                buy + "AddBtn", buy + "AddBtn", "show", buy + "BuyBtn", "frames 5", buy + "AddBtn", buy + "AddBtn", buy + "AddBtn", buy + "BuyBtn", "frames 5");
            Assert.Contains("QuickPurchaseView/Content/ResduceMoney/Text: \"30\"", lines.Single(line => line.Contains("view QuickPurchaseView (current)")));
            Assert.Contains(printed, line => line.StartsWith("[game] request 176: 1 | 3 | 3 | 0 | 1 "));
            Assert.Contains(lines, line => line.EndsWith("hint 钻石不足"));

            string item = "PackView/UIBody/BodyPage/BodyContent/BodyItem2/Icon: hidden";
            string shown = GameServerTests.Type("click QuickPurchaseView/TopObj/Btn_Close", "click MainUIView/RightIconBox/btn_rolePack", "frames 30", "show").Last();
            Assert.Contains(item, shown);
            GameServerTests.Type("click PackView/UIBody/SpineInPackRoot/RightPack/Viewport/Content/0", "frames 30", "click TipsView/body/Content/TipRight/Top/Btn_Group/Btn_Wear", "frames 10");
            Assert.Contains(printed, line => line.StartsWith("[game] request 168: 1 | 1 | 1 | 1 | 1 "));
            Receive((int)GS2CPackType.RESPONSE_GOODS_OPERATION, 0, 1, 1, 1, 0, 1, 0, 0);
            Assert.DoesNotContain(item, GameServerTests.Type("show").Last());

            GameServerTests.Type("click MainUIView/RightIconBox/Box/Wing", "frames 40", "click WingView/RightContent/btn_shengji", "frames 30", "click WingDetailView/BottomContent/TSPanel/NeedGoodBtn", "frames 5");
            Assert.Contains(printed, line => line.StartsWith("[game] request 618: 1 | 0 "));

            shown = GameServerTests.Type("click PackView/UIBody/BodyPage/btn_FashionDress", "frames 30",
                "click DecorateView/FashionDressRoot/SpineInPackRoot/ClothesScrollView/Viewport/Content/FashionCell(Clone)/Empty/ButtonAdd", "frames 30", "show",
                "click GetMoreFashionView/ItemContent/Scroll View/Viewport/Content/ItemCell(Clone)/ButtonOpenItemInfo", "frames 30",
                "click TipsView/body/Content/Tipgoods/Top/Btn_Group/Btn_Add", "frames 10").Single(line => line.Contains("view GetMoreFashionView (current)"));
            Assert.Contains("ItemCell(Clone)/Content/TextName: \"Blue hat\"", shown);
            Assert.Contains(printed, line => line.StartsWith("[game] request 168: 1 | 6 | 2 | 4 | 0 "));
        }
        finally
        {
            GameServerTests.Stop(server);
        }
    }
}
