using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using GameServerStandIn;
using TeldeRia.Network.EventSystem;
using Xunit;
using static GameServerTests;

// The jobs of the bag, the equipment, the shops, recharge and welfare, the lucky games and the red packets, run through
// the start as a user would (typed commands) in the shared world (its role holds goods 1, 3 x5 and 1901 x4 of
// quality 1), with the server's replies fed through NetworkEventSystem.
[Collection(World.Name)]
public class BagShopsTests : InTheWorld
{
    public BagShopsTests(World world) : base(world)
    {
    }

    // How many times the server printed the request; a request that left again is printed once more within a second.
    int Requests(string request)
    {
        return world.Server().Count(line => line.StartsWith("[game] request " + request));
    }

    void RequestedAgain(string request, int before)
    {
        GameServerTests.Until(() => Requests(request) > before, 30);
        Assert.Equal(before + 1, Requests(request));
    }

    // The frames until the hint shows (the hints before it go first), up to ten seconds; what the start printed, after
    // the lines already printed.
    static List<string> FramesUntilHint(string hint, List<string> lines = null)
    {
        lines = lines ?? new List<string>();
        for (int i = 0; i < 10 && !lines.Any(line => line.EndsWith("hint " + hint)); i++)
        {
            lines.AddRange(GameServerTests.Type("frames 30"));
        }
        return lines;
    }

    // The bag shows the role's goods with their counts; a potion at full life is refused with a hint; a stack that is
    // used in bulk asks how many (BatchUseView), the use leaves with the count chosen, and the server's reply shows
    // what is left; goods picked on the recycle page are sold.
    [Fact]
    public void BagShowsTheGoodsUsesSomeOfAStackAndSells()
    {
        string content = "PackView/UIBody/SpineInPackRoot/RightPack/Viewport/Content/";
        string shown = GameServerTests.Type("click MainUIView/RightIconBox/btn_rolePack", "frames 30", "show").Last();
        Assert.Contains(content + "1/Name: \"Small potion\"", shown);
        Assert.Contains(content + "1/Count: \"5\"", shown);
        Assert.Contains(content + "2/Name: \"Herb bundle\"", shown);

        List<string> lines = GameServerTests.Type("click " + content + "1", "frames 30", "click TipsView/body/Content/Tipgoods/Top/Btn_Group/Btn_Use", "frames 30");
        Assert.Contains(lines, line => line.EndsWith("hint 您当前的状态无需使用生命药品"));
        GameServerTests.Type("click TipsView/body/Close", "frames 10");

        shown = GameServerTests.Type("click " + content + "2", "frames 30", "click TipsView/body/Content/Tipgoods/Top/Btn_Group/Btn_Use", "frames 30", "show").Last();
        Assert.Contains("BatchUseView/body/BatchWin/InputNum/Text: \"4\"", shown);
        GameServerTests.Type("click BatchUseView/body/BatchWin/Minus", "click BatchUseView/body/BatchWin/Minus", "click BatchUseView/body/BatchWin/SendUse", "frames 30");
        Requested("20576: 1=1 2=3 3=1901 4=2 ");
        Receive((int)GS2CPackType.RESPONSE_GOODS_OPERATION, 0, 3, 3, 0, 0, 2, 2, 0);
        Assert.Contains(content + "2/Count: \"2\"", GameServerTests.Type("show").Last());
        GameServerTests.Type("click TipsView/body/Close", "frames 10");

        GameServerTests.Type("click PackView/UIBody/SpineInPackRoot/Btn_Recycle/Btn_Recycle", "frames 10",
            "click PackView/UIBody/RecyclePage/RecycleRight/Viewport/Content/0", "click PackView/UIBody/RecyclePage/Btn_Recycle", "frames 10");
        Requested("20541: 1 | 1 | 1 ");
        // The sword is taken off the recycle list again (the server's answer isn't given: the other tests wear it).
        GameServerTests.Type("click PackView/UIBody/RecyclePage/RecycleRight/Viewport/Content/0", "click PackView/UIBody/RecyclePage/Btn_Back", "click PackView/UIBody/CoinPoint/coinspine(Clone)/Title/Button", "frames 10");
        Assert.StartsWith("view MainUIView" + System.Environment.NewLine, GameServerTests.Show());
    }

    // Equipment: the smithy lists the sword and refuses to strengthen it without forge stones; a hole that needs one
    // leads to the quick purchase, which refuses without diamonds and buys once they come; the sword is worn and taken
    // off (the server's replies move it to the body and back); the wings the server sends are worn and refuse a star
    // without feathers; the dress waits for its level.
    [Fact]
    public void EquipmentIsStrengthenedWornAndDressed()
    {
        int role = TeldeRia.Common.Data.GameGlobal.Data.roleData.RoleID;
        List<string> lines = GameServerTests.Type("click MainUIView/RightIconBox/Box/Smithy", "frames 40", "show",
            "click SmithyView/bg/right/SmithyView_Strengthen/strengthen_zbqh/btn_strengthen", "frames 20", "click SmithyStrNolView/bg/bg_full/right/btn_do", "frames 30");
        Assert.Contains("SmithyView/bg/right/SmithyView_Strengthen/strengthen_zbqh/packItem/PackItem(Clone)/Name: \"Iron sword\"", lines.Single(line => line.Contains("view SmithyView (current)")));
        Assert.Contains(lines, line => line.EndsWith("hint Forge stone数量不足，可勾选右侧自动商城购买"));

        string hole = "SmithyView/bg/right/SmithyView_InlayGem/spine_InlayGem/3/smithyview_gemcell(Clone)/CreateHole";
        string buy = "click QuickPurchaseView/Content/";
        lines = GameServerTests.Type("click SmithyStrNolView/bg/btn_close", "frames 5", "set SmithyView/bg/tgl_group/tgl_InlayGem true", "frames 20", "click " + hole, "frames 20",
            "click NeedGoodView/Box/ItemsRoot/PackItem(Clone)", "frames 30", "click GonglueGuideUIView/Panel/Scroll View/Viewport/Content/GonglueGuideItem(Clone)/Button", "frames 30",
            buy + "AddBtn", buy + "AddBtn", "show", buy + "BuyBtn", "frames 30");
        Assert.Contains("QuickPurchaseView/Content/ResduceMoney/Text: \"30\"", lines.Single(line => line.Contains("view QuickPurchaseView (current)")));
        Assert.Contains(lines, line => line.EndsWith("hint 钻石不足"));
        Receive((int)GS2CPackType.NOTIFY_USERMONEYCHANGE, role, 50, 1);
        GameServerTests.Type(buy + "BuyBtn");
        Requested("176: " + role + " | 3 | 3 | 0 | 1 ");
        Receive((int)GS2CPackType.NOTIFY_USERMONEYCHANGE, role, 0, 1);
        GameServerTests.Type("click QuickPurchaseView/TopObj/Btn_Close", "click SmithyView/tr_goldPoint/coinspine(Clone)/Title/Button", "frames 10");

        string body = "PackView/UIBody/BodyPage/BodyContent/BodyItem2";
        Assert.Contains(body + "/Icon: hidden", GameServerTests.Type("click MainUIView/RightIconBox/btn_rolePack", "frames 30", "show").Last());
        GameServerTests.Type("click PackView/UIBody/SpineInPackRoot/RightPack/Viewport/Content/0", "frames 30", "click TipsView/body/Content/TipRight/Top/Btn_Group/Btn_Wear", "frames 10");
        Requested("168: " + role + " | 1 | 1 | 1 | 1 ");
        Receive((int)GS2CPackType.RESPONSE_GOODS_OPERATION, 0, 1, 1, 1, 0, 1, 0, 0);
        Assert.DoesNotContain(body + "/Icon: hidden", GameServerTests.Type("show").Last());
        GameServerTests.Type("click " + body, "frames 30", "click TipsView/body/Content/TipRight/Top/Btn_Group/Btn_Discharge", "frames 10");
        Requested("168: " + role + " | 2 | 1 | 1 | 0 ");
        Receive((int)GS2CPackType.RESPONSE_GOODS_OPERATION, 0, 2, 1, 0, 0, 1, 0, 0);
        Assert.Contains("PackView/UIBody/SpineInPackRoot/RightPack/Viewport/Content/0/Name: \"Iron sword\"", GameServerTests.Type("show").Last());

        lines = GameServerTests.Type("click PackView/UIBody/BodyPage/btn_FashionDress", "frames 10", "show");
        Assert.Contains("PackView/UIBody/BodyPage/btn_FashionDress/TextUnLock: \"10级解锁\"", lines.Last());
        Assert.Same(UIFramework.UIType.PackView, UISystem.GetCurrentView());

        Receive(GS2CPackType.RESPONSE_WING_INFO, new TeldeRia.Common.Data.WingData { WingID = 1 });
        lines = GameServerTests.Type("click PackView/UIBody/CoinPoint/coinspine(Clone)/Title/Button", "frames 10", "click MainUIView/RightIconBox/Box/Wing", "frames 40", "show",
            "click WingView/BottomContent/btn_wear", "click WingView/RightContent/btn_shengji", "frames 30", "click WingDetailView/BottomContent/TSPanel/NeedGoodBtn", "frames 40");
        Assert.Contains("WingView/TopObj/txt_title: \"Feather wings\"", lines.Single(line => line.Contains("view WingView (current)")));
        Requested("620: " + role + " | 1 ");
        Assert.Contains(lines, line => line.EndsWith("hint 所需物品数量不足，自动提升停"));
        GameServerTests.Type("click WingDetailView/TopObj/Btn_Close", "click WingView/TopObj/Btn_Close", "frames 10");
    }

    // At the wing's tenth star the advance asks for the next stage's goods (WingLvUp.xml: 5 of goods 2017) and gold; with
    // the gold but none of the goods it is refused with a hint and not asked of the server.
    [Fact]
    public void WingAdvanceWithoutItsGoodsIsRefused()
    {
        TeldeRia.Common.Data.RoleData roleData = TeldeRia.Common.Data.GameGlobal.Data.roleData;
        int level = roleData.Level;
        long money = roleData.Money1;
        TeldeRia.Common.Data.WingData wing = roleData.MyWingData;
        try
        {
            roleData.Level = 10;
            roleData.Money1 = 1000;
            Receive(GS2CPackType.RESPONSE_WING_INFO, new TeldeRia.Common.Data.WingData { WingID = 1, ForgeLevel = 10 });
            List<string> lines = GameServerTests.Type("click MainUIView/RightIconBox/Box/Wing", "frames 40", "click WingView/RightContent/btn_shengji", "frames 30",
                "click WingDetailView/BottomContent/JJPanel/JJBtn", "frames 30");
            Assert.Contains(lines, line => line.EndsWith("hint 所需羽翼火种数量不够足"));
            Assert.Empty(Requests(619));
        }
        finally
        {
            roleData.Level = level;
            roleData.Money1 = money;
            roleData.MyWingData = wing;
            GameServerTests.Type("click WingDetailView/TopObj/Btn_Close", "click WingView/TopObj/Btn_Close", "frames 10");
        }
    }

    // The diamond shop lists its goods with the prices from the data; with no diamonds the count stays at one, with the
    // diamonds the server gives, the goods chosen again rise to what they pay for, and the purchase leaves with that count.
    [Fact]
    public void ShopSellsItsGoodsForDiamonds()
    {
        int role = TeldeRia.Common.Data.GameGlobal.Data.roleData.RoleID;
        string panel = "ShopRechargeView/UIBody/ShopLingyu/shoppanel(Clone)/";
        string shown = GameServerTests.Type("click MainUIView/TopIconBox/Box/ShopRecharge/ShopRecharge", "frames 60", "click " + panel + "RightPanel/DownContent/NumObj/Btn_Add", "show").Last();
        Assert.Contains(panel + "LeftPanel/LeftPartScrollRect/Mask/BodyContent/ShopItem0/Body/Title: \"Small potion\"", shown);
        Assert.Contains(panel + "LeftPanel/LeftPartScrollRect/Mask/BodyContent/ShopItem0/Body/Price: \"20\"", shown);
        Assert.Contains(panel + "RightPanel/DownContent/PriceObj/AllPrice_Text: \"20\"", shown);

        Receive((int)GS2CPackType.NOTIFY_USERMONEYCHANGE, role, 50, 1);
        shown = GameServerTests.Type("click " + panel + "LeftPanel/LeftPartScrollRect/Mask/BodyContent/ShopItem0", "click " + panel + "RightPanel/DownContent/NumObj/Btn_Add",
            "click " + panel + "RightPanel/DownContent/NumObj/Btn_Add", "show").Last();
        Assert.Contains(panel + "RightPanel/DownContent/PriceObj/AllPrice_Text: \"40\"", shown);
        GameServerTests.Type("click " + panel + "RightPanel/Btn_Buy");
        Requested("176: " + role + " | 4 | 2 | 0 | 1 ");
        Receive((int)GS2CPackType.NOTIFY_USERMONEYCHANGE, role, 0, 1);
        GameServerTests.Type("click ShopRechargeView/UIBody/CoinPoint/coinspine(Clone)/Title/Button", "frames 10");
    }

    // The recharge tab offers the desktop channel's top-up and the VIP level the server tells; a top-up tells the server
    // and goes to the platform's payment, which pays nothing here: no diamonds come.
    [Fact]
    public void RechargeGoesToThePaymentAndBuysNothingUnpaid()
    {
        int role = TeldeRia.Common.Data.GameGlobal.Data.roleData.RoleID;
        int before = Requests("20638: " + role + " ");
        string item = "ShopRechargeView/UIBody/RechargeRoot/rechargepanel(Clone)/Scroll View/Viewport/Content/RechargeItem(Clone)/";
        GameServerTests.Type("click MainUIView/TopIconBox/Box/ShopRecharge/ShopRecharge", "frames 60", "set ShopRechargeView/UIBody/ShopRechargeTab/Btn_chongzhi true", "frames 30");
        Receive((int)TCPServerCmds.CMD_SPR_GETVIPINFO, 0, 10);
        string shown = GameServerTests.Type("show").Last();
        Assert.Contains(item + "txt_name: \"60钻石\"", shown);
        Assert.Contains(item + "btn_buy/Text: \"6元\"", shown);
        Assert.Contains("ShopRechargeView/UIBody/RechargeRoot/rechargepanel(Clone)/Vip/txt_vip: \"VIP0/10\"", shown);

        GameServerTests.Type("click " + item + "btn_buy", "frames 30");
        RequestedAgain("20638: " + role + " ", before);
        Assert.Equal(0, PlayerInfo.GetInt(PlayerInfo.Type.Money4));
        GameServerTests.Type("click ShopRechargeView/UIBody/CoinPoint/coinspine(Clone)/Title/Button", "frames 10");
    }

    // The first charge opens from the main view's button (its turn comes in the pop-up queue) with the reward from the
    // data; its top-up goes to the recharge tab (where a top-up pays nothing, see above) and closes it.
    [Fact]
    public void FirstChargeShowsItsRewardAndGoesToTheRecharge()
    {
        string reward = "ShouChongFirstView/RightPanel/Content/ListObj/ShouChongFirstItem(Clone)/GoodList/PackItem/";
        string shown = GameServerTests.Type("click MainUIView/TopIconBox/Box2/ShouChong", "frames 30", "show").Last();
        Assert.Contains(reward + "Name: \"Small potion\"", shown);
        Assert.Contains(reward + "Count: \"10\"", shown);

        shown = GameServerTests.Type("click ShouChongFirstView/RightPanel/Content/GotoRecharge", "frames 60", "show").Last();
        Assert.Contains("ShopRechargeView/UIBody/RechargeRoot/rechargepanel(Clone)/Scroll View/Viewport/Content/RechargeItem(Clone)/txt_name: \"60钻石\"", shown);
        Assert.DoesNotContain("view ShouChongFirstView", shown);
        GameServerTests.Type("click ShopRechargeView/UIBody/CoinPoint/coinspine(Clone)/Title/Button", "frames 10");
    }

    // The welfare view opens on the daily sign-in and asks the server for it; the month the server tells is shown from
    // the data, a make-up sign-in before today's is refused with a hint, and today's cell signs in.
    [Fact]
    public void WelfareSignsInForTheDay()
    {
        int role = TeldeRia.Common.Data.GameGlobal.Data.roleData.RoleID;
        string page = "WelfareView/innerBg/RightPage/WelfareView_SignInEachDay/";
        GameServerTests.Type("click MainUIView/TopIconBox/Box/WelfareRoot/Welfare", "frames 60");
        Requested("551: " + role + " ");
        Receive(GS2CPackType.RESPONSE_DAILYSIGN_DATA, new TeldeRia.Common.Data.DailySignData { CurMonth = 1, CurDay = 1, TwoCurDay = 1 });
        Assert.Contains(page + "DayIndex: \"本月累计签到<color=#fff43d><size=32>1</size></color>天\"", GameServerTests.Type("show").Last());

        GameServerTests.Type("click " + page + "ReSignin");
        Assert.Contains(FramesUntilHint("请先签到"), line => line.EndsWith("hint 请先签到"));
        GameServerTests.Type("click " + page + "Scroll View/Viewport/Content/EveryDay1(Clone)#1", "frames 5");
        Requested("552: " + role + " ");
        GameServerTests.Type("click WelfareView/CoinPoint/coinspine(Clone)/Title/Button", "frames 20");
    }

    // The red packets open from the chat's emoji panel (its button opens it) on the world's list; the guild's list is
    // refused to a role with no guild (the world's tab alone is on again), and a packet the server reports sent is listed with its sender and value.
    [Fact]
    public void RedPacketsListThePacketsSent()
    {
        string list = "RedPacketView/bg/ScrollView/Viewport/red_content/5/";
        GameServerTests.Type("click MainUIView/ChatBox/chatBg/btn_chat", "frames 40", "click ChatView/bg/obj_bottom/obj_text/btn_emoji", "click ChatView/other/obj_emoji/bg/btn_redpack", "frames 60",
            "set RedPacketView/bg/group_1/toggle_club true");
        Assert.Contains(FramesUntilHint("请先加入公会！"), line => line.EndsWith("hint 请先加入公会！"));
        string tabs = GameServerTests.Type("show").Last();
        Assert.Contains("RedPacketView/bg/group_1/toggle_world: toggle on", tabs);
        Assert.Contains("RedPacketView/bg/group_1/toggle_club: toggle off", tabs);

        Receive(GS2CPackType.RESPONSE_REDEXCHANGERESULT, new TeldeRia.Common.Data.RedPacketSendResult { result = 1, mainTypes = 1,
            red = new TeldeRia.Common.Data.RedPacketBase { dbID = 5, state = 1, roleName = "Hero", content = "Good luck!", sumNum = 100 } });
        string shown = GameServerTests.Type("show").Last();
        Assert.Contains(list + "lab_sender: \"Hero\"", shown);
        Assert.Contains(list + "lab_value: \"100\"", shown);
        GameServerTests.Type("click RedPacketView/bg/btn_close", "frames 10", "click RedPacketView/bg/btn_close", "frames 10", "click ChatView/bg/btn_close", "frames 10");
    }

    // At the list's limit (RedPacketConfig.Xml's ShowNumDayWorld: 10), the server announcing a packet that is listed
    // again leaves every listed packet shown.
    [Fact]
    public void RedPacketsAtTheLimitStayListedWhenAListedOneComesAgain()
    {
        string list = "RedPacketView/bg/ScrollView/Viewport/red_content/";
        var packets = new TeldeRia.Common.Data.RedPacket { mainTypes = 1, sign = 1 };
        for (int id = 101; id <= 110; id++)
        {
            packets.red.Add(new TeldeRia.Common.Data.RedPacketBase { dbID = id, state = 1, roleName = "Hero", content = "Good luck!", sumNum = id });
        }
        Receive(GS2CPackType.RESPONSE_REDUPDATE, packets);
        GameServerTests.Type("click MainUIView/ChatBox/chatBg/btn_chat", "frames 40", "click ChatView/bg/obj_bottom/obj_text/btn_emoji", "click ChatView/other/obj_emoji/bg/btn_redpack", "frames 60");
        Receive(GS2CPackType.RESPONSE_REDONLINE, new TeldeRia.Common.Data.RedPacketOnce { mainTypes = 1, red = packets.red[9] });
        string shown = GameServerTests.Type("frames 5", "show").Last();
        Assert.Contains(list + "101/lab_value: \"101\"", shown);
        Assert.Contains(list + "110/lab_value: \"110\"", shown);
        Receive(GS2CPackType.RESPONSE_REDUPDATE, new TeldeRia.Common.Data.RedPacket { mainTypes = 1, sign = 1 });
        GameServerTests.Type("click RedPacketView/bg/btn_close", "frames 10", "click ChatView/bg/btn_close", "frames 10");
        Assert.StartsWith("view MainUIView" + System.Environment.NewLine, GameServerTests.Show());
    }

    // A trade the other role accepted opens with its name, level and occupation; locking with nothing chosen is refused
    // with a hint, and a cancel tells the server and closes the trade when it answers.
    [Fact]
    public void DealOpensWithTheOtherRoleAndCancels()
    {
        int role = TeldeRia.Common.Data.GameGlobal.Data.roleData.RoleID;
        Receive((int)GS2CPackType.RESPONSE_RECEIVE_SWORNBROTHER, 7, "Bob", 10, 1, 0);
        string shown = GameServerTests.Type("frames 30", "show").Last();
        Assert.Contains("DealView/Bg/InnerBg/Other/RoleName: \"Bob\"", shown);
        Assert.Contains("DealView/Bg/InnerBg/Other/LV: \"LV.10\"", shown);
        Assert.Contains("DealView/Bg/InnerBg/Other/Occ: \"先天道体\"", shown);
        GameServerTests.Type("click DealView/Btn_Lock");
        Assert.Contains(FramesUntilHint("尚未选择物体"), line => line.EndsWith("hint 尚未选择物体"));

        GameServerTests.Type("click DealView/Btn_Cancel");
        Requested("20659: " + role + " ");
        Receive((int)GS2CPackType.RESPONSE_FINISH_SWORNBROTHER, 0);
        Assert.DoesNotContain("view DealView", GameServerTests.Type("frames 10", "show").Last());
    }

    // The slot machine that the server starts (a trigger of type 18) opens ready to start; a start the server refuses
    // leaves it so with a hint, the buff the server draws is rolled to and named, and the claim closes it.
    [Fact]
    public void SlotMachineRollsToTheBuffTheServerDraws()
    {
        int role = TeldeRia.Common.Data.GameGlobal.Data.roleData.RoleID;
        Receive((GS2CPackType)(int)ServerCode.LaBaFanPai, new TeldeRia.Common.Data.LaPaTrigger { TriggerType = 18, ZoneID = 3 });
        Assert.Contains("LabaView/UIRoot/Start/TextStart: \"开始\"", GameServerTests.Type("frames 30", "show").Last());
        GameServerTests.Type("click LabaView/UIRoot/Start");
        Requested("20666: " + role + " ");
        byte[] refused = Encoding.UTF8.GetBytes("-1");
        Assert.True(NetworkEventSystem.HandleMsg((int)ServerCode.LaBaResult, refused, refused.Length));
        Assert.Contains(FramesUntilHint("没有触发天机符令玩法"), line => line.EndsWith("hint 没有触发天机符令玩法"));

        GameServerTests.Type("click LabaView/UIRoot/Start");
        Receive((int)ServerCode.LaBaResult, 1, 3, 10, 2, 1, 0, 0);
        Assert.Contains("LabaView/UIRoot/Title/BuffName: \"Swift wind\"", GameServerTests.Type("frames 200", "show").Last());
        GameServerTests.Type("click LabaView/UIRoot/Get");
        Requested("20667: " + role + " ");
        Receive((int)ServerCode.LaBaGetResult, 0);
        Assert.DoesNotContain("view LabaView", GameServerTests.Type("frames 10", "show").Last());
    }

    // A lucky pack the server offers opens with its goods and prices and shows its button on the main view; buying it
    // tells the server and goes to the platform's payment, which pays nothing here: no diamonds come.
    [Fact]
    public void LuckyPackGoesToThePaymentAndBuysNothingUnpaid()
    {
        int role = TeldeRia.Common.Data.GameGlobal.Data.roleData.RoleID;
        int before = Requests("20638: " + role + " ");
        TeldeRia.Common.Data.LuckPackData pack = new TeldeRia.Common.Data.LuckPackData { PackID = 1, EndTicks = TeldeRia.Util.TimeManager.GetCorrectLocalTimeTick() + 3600000,
            LuckPackItemDataList = new List<TeldeRia.Common.Data.LuckPackItemData> { new TeldeRia.Common.Data.LuckPackItemData { GoodsID = 3, GCount = 5 } } };
        Receive(GS2CPackType.RESPONSECMD_SPR_LUCKPACKDATA, new TeldeRia.Common.Data.LuckPackDataResponse { LuckPack = pack, OriginalPrice = 30, PresentPrice = 6, CurrencySymbol = "¥", RechargeID = 3 });
        string shown = GameServerTests.Type("frames 30", "show").Last();
        Assert.Contains("LuckPackView/GotoRecharge/OriginalPrice: \"¥30\"", shown);
        Assert.Contains("LuckPackView/GotoRecharge/PresentPrice: \"¥6\"", shown);
        Assert.Contains("LuckPackView/BG/ListObj/GoodIconItem(Clone)/Number: \"5\"", shown);
        Assert.Contains("MainUIView/TopIconBox/Box2/LuckPack: button", shown);

        GameServerTests.Type("click LuckPackView/GotoRecharge", "frames 10");
        RequestedAgain("20638: " + role + " ", before);
        Assert.Equal(0, PlayerInfo.GetInt(PlayerInfo.Type.Money4));
        GameServerTests.Type("click LuckPackView/Btn_Close", "frames 10");
    }

    // The trade house opens on the diamond market: its category from the data asks the server for its goods, which are
    // listed with their prices; a purchase leaves with the price shown, and the server's answer of a purchase made is
    // hinted and asks for the category's goods again.
    [Fact]
    public void TradeHouseListsTheDiamondMarketAndBuys()
    {
        int role = TeldeRia.Common.Data.GameGlobal.Data.roleData.RoleID;
        string buy = "JiaoYiSuoView/Pnl/diamondtradeui(Clone)/BuyPage/";
        string list = "20515: " + role + " | 1 | 1 | -1 | 0 ";
        GameServerTests.Type("click MainUIView/TopIconBox/Box/TradeBank/TradeBank", "frames 60");
        Requested(list);
        Receive(GS2CPackType.RESPONSECMD_SPR_DIAMONDMARKETQUERYSAVE, new TeldeRia.Common.Data.DiamondMarketSaveClientData { diamondMarketData =
            { new TeldeRia.Common.Data.DiamondMarketData { goodsID = 3, price = 20, buyNum = -1, surplus = -1, goodsType = 1 } } });
        string shown = GameServerTests.Type("frames 30", "show").Last();
        Assert.Contains(buy + "BtnPanel/Scroll View/Viewport/Content/bigbutton(Clone)/Text: \"Goods\"", shown);
        Assert.Contains(buy + "ItemPanel/Scroll View/Viewport/Content/diamonditem(Clone)/name: \"<color=#FFFFFF>Small potion</color>\"", shown);
        Assert.Contains(buy + "ItemPanel/Scroll View/Viewport/Content/diamonditem(Clone)/price: \"20\"", shown);

        GameServerTests.Type("click " + buy + "Bottom/BuyBtn");
        Requested("20526: " + role + " | 3 | 20 ");
        int asked = Requests(list);
        Receive((int)TCPServerCmds.CMD_SPR_PURCHASE_DIAMONDMARKET, 0);
        Assert.Contains(": \"物品购买成功!\"", GameServerTests.Type("show").Last());
        RequestedAgain(list, asked);
        Receive((int)TCPServerCmds.CMD_SPR_PURCHASE_DIAMONDMARKET, -4);
        Assert.Contains("MaskRoot/prefab_msgBox(Clone)/txt_content: \"您的水晶不足，是否前往兑换\"", GameServerTests.Type("show").Last());
        GameServerTests.Type("click MaskRoot/prefab_msgBox(Clone)/btn_1");
        GameServerTests.Type("click JiaoYiSuoView/CoinPoint/coinspine(Clone)/Title/Button", "frames 10");
    }

    // Goods that come back as many as those shown are shown in place: a tap on an item's icon gives the tips of the
    // goods now shown there.
    [Fact]
    public void TradeHouseTipsTheGoodsItShowsInPlace()
    {
        string item = "JiaoYiSuoView/Pnl/diamondtradeui(Clone)/BuyPage/ItemPanel/Scroll View/Viewport/Content/diamonditem(Clone)/";
        GameServerTests.Type("click MainUIView/TopIconBox/Box/TradeBank/TradeBank", "frames 60");
        foreach (int goods in new[] { 3, 1901 })
        {
            Receive(GS2CPackType.RESPONSECMD_SPR_DIAMONDMARKETQUERYSAVE, new TeldeRia.Common.Data.DiamondMarketSaveClientData { diamondMarketData =
                { new TeldeRia.Common.Data.DiamondMarketData { goodsID = goods, price = 20, buyNum = -1, surplus = -1, goodsType = 1 } } });
            GameServerTests.Type("frames 30");
        }
        string shown = GameServerTests.Type("click " + item + "goodsIcon", "frames 30", "show").Last();
        Assert.Contains(item + "name: \"<color=#FFFFFF>Herb bundle</color>\"", shown);
        Assert.Contains("TipsView/body/Content/Tipgoods/Top/Name: \"<color=#FFFFFF>Herb bundle</color>\"", shown);
        GameServerTests.Type("click TipsView/body/Close", "frames 10");
        GameServerTests.Type("click JiaoYiSuoView/CoinPoint/coinspine(Clone)/Title/Button", "frames 10");
    }

    // On the sell page the count sold is the count shown: a price reply that shows the count 1 again sells 1, not the
    // count chosen before it.
    [Fact]
    public void TradeHouseSellsTheCountItShows()
    {
        List<TeldeRia.Common.Data.GoodsData> bag = TeldeRia.Common.Data.GameGlobal.Data.roleData.GoodsDataList;
        var robes = new TeldeRia.Common.Data.GoodsData { Id = 9091, GoodsID = 2, GCount = 3, Binding = 1 };
        var price = new TeldeRia.Common.Data.DiamondMarketSaveClientData { diamondMarketData =
            { new TeldeRia.Common.Data.DiamondMarketData { goodsID = 2, price = 20, buyNum = -1, surplus = -1, goodsType = 1 } } };
        bag.Add(robes);
        try
        {
            string page = "JiaoYiSuoView/Pnl/diamondtradeui(Clone)/SellPage/", count = page + "rightPage/plusOrSubtract/Btn/";
            GameServerTests.Type("click MainUIView/TopIconBox/Box/TradeBank/TradeBank", "frames 60", "click JiaoYiSuoView/ShopBG/Btn/BtnSaleGoods", "frames 30",
                "click " + page + "ItemPanel/Scroll View/Viewport/Content/sellitem(Clone)#2", "frames 10");
            Receive(GS2CPackType.RESPONSECMD_SPR_DIAMONDMARKETQUERYSAVE, price);
            Assert.Contains(count + "Input/Text: \"3\"", GameServerTests.Type("click " + count + "Plus", "click " + count + "Plus", "show").Last());
            Receive(GS2CPackType.RESPONSECMD_SPR_DIAMONDMARKETQUERYSAVE, price);
            Assert.Contains(count + "Input/Text: \"1\"", GameServerTests.Type("show").Last());
            GameServerTests.Type("click " + page + "rightPage/SellBtn");
            Requested("20529: " + TeldeRia.Common.Data.GameGlobal.Data.roleData.RoleID + " | 9091 | 1 | 20");
            Receive((int)TCPServerCmds.CMD_SPR_SELL_DIAMONDMARKET, -5, 0, 0, 0, 0);
        }
        finally
        {
            bag.Remove(robes);
        }
        GameServerTests.Type("click JiaoYiSuoView/CoinPoint/coinspine(Clone)/Title/Button", "frames 10");
    }

    // On the gold market's notice page the page number asks the server for the page bounds, and its answer opens the
    // keyboard to jump to a page (each page asked is answered with its goods, which close the waiting overlay).
    [Fact]
    public void NoticePageNumberOpensTheKeyboard()
    {
        string pages = "JiaoYiSuoView/Pnl/tradenoticeui(Clone)/BuyPage/Bottom/PageSelect/";
        GameServerTests.Type("click MainUIView/TopIconBox/Box/TradeBank/TradeBank", "frames 60", "click JiaoYiSuoView/JiaoYiSuoTab/BtnJinbi", "frames 30",
            "click JiaoYiSuoView/ShopBG/Btn/BtnNoticeGoods", "frames 30", "click " + pages + "ButtonPageSelecter");
        Requested("20532: " + TeldeRia.Common.Data.GameGlobal.Data.roleData.RoleID + " | 1 | 1");
        Receive(1213, 1, 3, 1);
        Receive(1214, new List<TeldeRia.Common.Data.MarketGoodsData>());
        Assert.Contains(pages + "KeyBoardParent/numberkeyboardui(Clone)/group_vertical/group_1/img_count_bg/lab_value: \"1\"", GameServerTests.Type("show").Last());
        GameServerTests.Type("click " + pages + "KeyBoardParent/numberkeyboardui(Clone)/btn_close", "frames 10");
        Receive(1214, new List<TeldeRia.Common.Data.MarketGoodsData>());
        GameServerTests.Type("click JiaoYiSuoView/JiaoYiSuoTab/BtnDianmond", "frames 10", "click JiaoYiSuoView/CoinPoint/coinspine(Clone)/Title/Button", "frames 10");
    }

    // A diamond pack's reply lists its reward days (DiamondPack.xml); a reply again while it is open lists them once.
    [Fact]
    public void DiamondPackListsEachRewardDayOnce()
    {
        long uid = TeldeRia.Common.Data.GameGlobal.Data.roleData.GoodsDataList.Find(g => g.GoodsID == 1).Id;
        var reply = new TeldeRia.Common.Data.DiamondPrizeInfoResData { result = 0, goodsUid = uid, loginDayNum = 1 };
        Receive(GS2CPackType.RESPONSE_DIAMOND_PRIZE_INFO, reply);
        GameServerTests.Type("frames 10");
        Receive(GS2CPackType.RESPONSE_DIAMOND_PRIZE_INFO, reply);
        string shown = GameServerTests.Type("frames 10", "show").Last();
        Assert.Single(shown.Split('\n'), line => line.Contains("DiamondPackView/ScrollList/Viewport/Content/itemcell(Clone)/txtDay: \"第1天\""));
        GameServerTests.Type("click DiamondPackView/Bg/btnClose", "frames 30");
    }

    // The crystal slot machine's Start asks the server for a roll (its cost from the server's reply); tapped again before
    // the server answers, it asks no more.
    [Fact]
    public void CrystalSlotMachineAsksOnceForARoll()
    {
        int role = TeldeRia.Common.Data.GameGlobal.Data.roleData.RoleID;
        GameServerTests.Type("click MainUIView/TopIconBox/Box/WelfareRoot/Welfare", "frames 60");
        Receive((int)ServerCode.RewardSpend, 10, 1);
        GameServerTests.Type("set WelfareView/innerBg/LeftPage/Scroll View/Viewport/Content/Btn_BigGift true", "frames 30");
        Receive((int)ServerCode.RewardSpend, 10, 1);
        Assert.Contains("CrystalLabaView/UIRoot/CrystalNum/Cost/Num: \"10\"", GameServerTests.Type("show").Last());
        int before = Requests("20669: " + role + " ");
        GameServerTests.Type("click CrystalLabaView/UIRoot/Start", "click CrystalLabaView/UIRoot/Start");
        RequestedAgain("20669: " + role + " ", before);
        GameServerTests.Type("frames 30", "click CrystalLabaView/UIRoot/BtnClose", "frames 30");
        GameServerTests.Type("click WelfareView/CoinPoint/coinspine(Clone)/Title/Button", "frames 20");
    }

    // At level 40 with a shop, the herb bundle's Sell opens the role's shop, which lists it; put on the shelf, its fee
    // (GoodsType.xml's cap, GoldShopParam.xml's ratio) grows with the count, and the shelf request carries both.
    [Fact]
    public void ShopPutsTheHerbOnItsShelfForAFee()
    {
        TeldeRia.Common.Data.RoleData roleData = TeldeRia.Common.Data.GameGlobal.Data.roleData;
        int level = roleData.Level;
        TeldeRia.Common.Data.GoldMarketData market = roleData.GoldMarket;
        try
        {
            roleData.Level = 40;
            roleData.GoldMarket = new TeldeRia.Common.Data.GoldMarketData { ShopName = "Hero's shop" };
            GameServerTests.Type("click MainUIView/RightIconBox/btn_rolePack", "frames 30", "click PackView/UIBody/SpineInPackRoot/RightPack/Viewport/Content/2", "frames 30",
                "click TipsView/body/Content/Tipgoods/Top/Btn_Group/Btn_Sell", "frames 60");
            Receive((int)GS2CPackType.RESPONSECMD_SPR_DIAMONDMARKETPUBLISHCALLBACK, new TeldeRia.Common.Data.ClientGoldMarket { GoldMarket = new TeldeRia.Common.Data.GoldMarketData { Close = 1, OperateGold = 5000, ShopName = "Hero's shop" } });
            string shop = "JiaoYiSuoView/Pnl/playergoldtradeui(Clone)/ShopPage/Shop/";
            GameServerTests.Type("frames 30", "click " + shop + "SellPanel/Scroll View/Viewport/Content/sellitem(Clone)(Clone)", "frames 30");
            Requested("20518: " + roleData.RoleID + " | 1901 ");
            Receive((int)GS2CPackType.RESPONSECMD_SPR_DIAMONDMARKETQUERYGOODSDATA, new List<TeldeRia.Common.Data.MarketGoodsData> { new TeldeRia.Common.Data.MarketGoodsData { RoleID = -1, referencePrice = 10 } });
            string page = shop + "shangjiapanel(Clone)/GoodsInfoPage/";
            Assert.Contains(page + "Fee/Text: \"1\"", GameServerTests.Type("frames 30", "show").Last());
            Assert.Contains(page + "Fee/Text: \"2\"", GameServerTests.Type("click " + page + "Num/PlusBtn", "frames 5", "show").Last());
            GameServerTests.Type("click " + page + "OKBtn", "frames 30");
            Requested("20524: " + roleData.RoleID + " | 1 | 3 | 2 | 10 | 0");
        }
        finally
        {
            roleData.Level = level;
            roleData.GoldMarket = market;
        }
        // The trade house opens on the market used last: the diamond market again for the other tests.
        GameServerTests.Type("click JiaoYiSuoView/JiaoYiSuoTab/BtnDianmond", "frames 10", "click JiaoYiSuoView/CoinPoint/coinspine(Clone)/Title/Button", "frames 10");
        Assert.StartsWith("view MainUIView" + System.Environment.NewLine, GameServerTests.Show());
    }

    // A gift the server says another role offers waits its turn in the pop-up queue and opens the deal list with the
    // role; accepting it tells the server and closes the list.
    [Fact]
    public void DealListOpensWithTheOfferAndAccepts()
    {
        int role = TeldeRia.Common.Data.GameGlobal.Data.roleData.RoleID;
        Receive((int)GS2CPackType.RESPONSE_GRANT_SWORNBROTHER, 7, "Bob", 10, 1);
        string shown = GameServerTests.Type("frames 30", "show").Last();
        string row = "DealListView/Bg/InnerBg/Scroll View/Viewport/Content/ReqItem(Clone)/Background/";
        Assert.Contains(row + "RoleName: \"Bob\"", shown);
        Assert.Contains(row + "Occ: \"先天道体\"", shown);
        GameServerTests.Type("click DealListView/Bg/Btn_Accept", "frames 10");
        Requested("20656: " + role + " | 7 | 1 ");
        Assert.DoesNotContain("view DealListView", GameServerTests.Type("show").Last());
    }

    // A dice task: its cell in the side box goes to the captain, where the dice open for the task against him; three
    // throws tell the server the game is played and close the dice.
    [Fact]
    public void DiceOpenFromTheirTaskAndArePlayed()
    {
        int role = TeldeRia.Common.Data.GameGlobal.Data.roleData.RoleID;
        bool captain = TeldeRia.Client.Kernel.GameSystem.Instance.GetNPCInfo(1610612739) != null;
        Receive(GS2CPackType.NOTIFY_NEWNPC, new TeldeRia.Common.Data.NPCRole { NpcID = 3, MapCode = 2, PosX = 1000, PosY = 1000 });
        Receive(GS2CPackType.NOTIFY_NEWTASK, new TeldeRia.Common.Data.TaskData { DoingTaskID = 104, DbID = 11 });
        string shown = GameServerTests.Type("frames 5", "click MainUIView/SideBox/Component/Task/Scroll View/Viewport/Content/Cell(Clone)", "frames 60", "show").Last();
        Assert.Contains("view PlayDiceViewNew (current)", shown);
        Assert.Contains("PlayDiceViewNew/NpcName: \"Guard captain\"", shown);
        Assert.Contains("PlayDiceViewNew/Tip: \"本轮可投掷次数：3\"", shown);

        GameServerTests.Type("click PlayDiceViewNew/BtnStart", "frames 40", "click PlayDiceViewNew/BtnStart", "frames 40", "click PlayDiceViewNew/BtnStart", "frames 40");
        Requested("20606: " + role + " | 104 ");
        Assert.DoesNotContain("view PlayDiceViewNew", GameServerTests.Type("frames 120", "show").Last());
        Receive((int)GS2CPackType.RESPONSE_ABANDONTASK, role + ":0:104:0");
        if (!captain)
        {
            Receive((int)GS2CPackType.NOTIFY_DELNPC, 3);
        }
    }

    // A red packet is sent from the list with its message, amount and count once the cost is confirmed; the server's
    // refusal of an amount too small for the count is hinted.
    [Fact]
    public void RedPacketIsSentWithItsAmountAndCount()
    {
        int role = TeldeRia.Common.Data.GameGlobal.Data.roleData.RoleID;
        List<string> lines = GameServerTests.Type("click MainUIView/ChatBox/chatBg/btn_chat", "frames 40", "click ChatView/bg/obj_bottom/obj_text/btn_emoji", "click ChatView/other/obj_emoji/bg/btn_redpack", "frames 60",
            "click RedPacketView/bg/group_bottom/btn_send", "frames 60", "click SendRedPacket/group_vertical/group_3/btn_count_add", "set SendRedPacket/input_content Hi",
            "click SendRedPacket/btn_send_red", "frames 30", "show");
        Assert.Contains("SendRedPacket/group_vertical/group_3/img_text_bg/lab_red_count: \"11\"", lines.Last());
        Assert.Contains(lines, line => line.EndsWith("hint 是否花费100金币发红包？"));
        GameServerTests.Type("click MaskRoot/prefab_msgBox(Clone)/btn_2", "frames 30");
        Requested("976: 1=1 2=" + role + " 3=\"Hi\" 4=11 5=100 6=100 7=-1 9=1 ");
        lines = Receive(GS2CPackType.RESPONSE_REDEXCHANGERESULT, new TeldeRia.Common.Data.RedPacketSendResult { result = 4 });
        Assert.Contains(FramesUntilHint("发送的钻石小于或者大于钻石数量", lines), line => line.EndsWith("hint 发送的钻石小于或者大于钻石数量"));
        GameServerTests.Type("click RedPacketView/bg/btn_close", "frames 10", "click ChatView/bg/btn_close", "frames 10");
    }

    // A sealed book opened again while its view shows an earlier opening lists the new opening's rewards alone: the
    // cells of the earlier, longer list are hidden.
    [Fact]
    public void SealedBookShowsTheNewOpeningsRewardsAlone()
    {
        string name = "DTSBDayBookView/BG/Scroll View/Viewport/Content/PackItem(Clone)/Name: ";
        Receive(GS2CPackType.GET_SEALED_BOOK_LIST_DONE, new TeldeRia.Common.Data.OpenSealedBookData { BookGoodID = 3, GoodsIDs = new List<int> { 1901, 1902, 1904 } });
        Assert.Contains(name + "\"<color=#FFFFFF>Forge stone</color>\"", Show("frames 40"));
        Receive(GS2CPackType.GET_SEALED_BOOK_LIST_DONE, new TeldeRia.Common.Data.OpenSealedBookData { BookGoodID = 3, GoodsIDs = new List<int> { 1902 } });
        string shown = Show("frames 40");
        Assert.Contains(name + "\"<color=#FFFFFF>Small mana potion</color>\"", shown);
        Assert.DoesNotContain(name + "\"<color=#FFFFFF>Forge stone</color>\"", shown);
        GameServerTests.Type("click DTSBDayBookView/BG/btn_close", "frames 10");
        Assert.DoesNotContain("view DTSBDayBookView", Show());
    }
}
