using System.Collections.Generic;
using System.Linq;
using TeldeRia.Common.Data;
using Xunit;
using static GameServerTests;

// The rows of the data that the jobs read: the guide's steps and the goods types' tip buttons, in the shared world.
[Collection(World.Name)]
public class DataRowsTests : InTheWorld
{
    public DataRowsTests(World world) : base(world)
    {
    }

    // A new role's first entry (the world's) plays the guide's group: its first step shows over the main view, each tap
    // goes on to the next step (the task button, the task list's close, the bag), and the last ends the guide: the group
    // is kept and told to the server, which keeps it, and task routes are free again.
    [Fact]
    public void NewRolesGuideIsTappedThrough()
    {
        Assert.Contains(world.Entry, shown => shown.Contains("GuideManager/root/tr_textPart/txt_word: \"Tap the task button\""));
        Assert.Contains(1, GameGlobal.Data.roleData.newPlayerGuide);
        Assert.Equal(0, GuideManager.CurrentGuideId);
        Assert.False(GuideManager.IsPlaying3());
        Assert.Contains("[game] guide 1 done", world.Server());
        Assert.DoesNotContain("hint GuideManager", GameServerTests.Type("show").Last());
    }

    // A tip shows the buttons of its goods' type: the fashion's tip offers its use, which takes it to the wardrobe (below
    // the level it wants, that level is hinted) and doesn't make it the quick cure (2511); a magic weapon's tip names its type.
    [Fact]
    public void TipsShowTheButtonsAndTypeOfTheirGoodsType()
    {
        int role = GameGlobal.Data.roleData.RoleID;
        Receive((int)GS2CPackType.NOTIFY_SPR_GETGOODSPACK, new List<AddGoodsData> { new AddGoodsData { id = 9061, roleID = role, goodsID = 4, quality = 2, goodsNum = 1, bagIndex = 5 },
            new AddGoodsData { id = 9062, roleID = role, goodsID = 3101, quality = 3, goodsNum = 1, bagIndex = 6 } });
        string content = "PackView/UIBody/SpineInPackRoot/RightPack/Viewport/Content/", buttons = "TipsView/body/Content/Tipgoods/Top/Btn_Group/";
        string shown = Show("click MainUIView/RightIconBox/btn_rolePack", "frames 30", "click " + content + "5", "frames 30");
        Assert.Contains(buttons + "Btn_Use: button", shown);
        Assert.Contains(buttons + "Btn_Wear: hidden", shown);
        Assert.Contains(GameServerTests.Type("click " + buttons + "Btn_Use", "frames 10"), line => line.EndsWith("hint 10级才可以使用该时装"));
        Assert.Empty(Requests(2511));

        Assert.Contains("TipsView/body/Content/TipFabao/Top/Type: \"Magic weapon\"", Show("click " + content + "6", "frames 30"));
        GameServerTests.Type("click TipsView/body/Close", "frames 10", "click PackView/UIBody/CoinPoint/coinspine(Clone)/Title/Button", "frames 10");
        Receive((int)GS2CPackType.RESPONSE_GOODS_OPERATION, 0, 4, 9061, 0, 0, 0, 0, 0);
        Receive((int)GS2CPackType.RESPONSE_GOODS_OPERATION, 0, 4, 9062, 0, 0, 0, 0, 0);
    }

    // An impounded goods' tip (its end time in seconds since 1970, a day ahead) shows the time it is held until, not that
    // it has expired.
    [Fact]
    public void ImpoundedGoodsTipShowsItsEndTime()
    {
        long end = System.DateTimeOffset.UtcNow.ToUnixTimeSeconds() + 86400;
        Receive((int)GS2CPackType.NOTIFY_SPR_GETGOODSPACK, new List<AddGoodsData> { new AddGoodsData { id = 9064, roleID = GameGlobal.Data.roleData.RoleID,
            goodsID = 4, goodsNum = 1, bagIndex = 7, jail_goods_id = 1, jail_end_time = end, jail_role_name = "Bob" } });
        string shown = Show("click MainUIView/RightIconBox/btn_rolePack", "frames 30", "click PackView/UIBody/SpineInPackRoot/RightPack/Viewport/Content/7", "frames 30");
        string held = System.DateTimeOffset.FromUnixTimeSeconds(end).LocalDateTime.ToString("yyyy-MM-dd hh:mm:ss");
        Assert.Contains("TipsView/body/Content/Tipgoods/Down/endTime: \"有效期:" + held + "\"", shown);
        GameServerTests.Type("click TipsView/body/Close", "frames 10", "click PackView/UIBody/CoinPoint/coinspine(Clone)/Title/Button", "frames 10");
        Receive((int)GS2CPackType.RESPONSE_GOODS_OPERATION, 0, 4, 9064, 0, 0, 0, 0, 0);
    }
}
