using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using GameServerStandIn;
using TeldeRia.Network.EventSystem;
using Xunit;

// The jobs of the bag, the equipment, the shops, recharge and welfare, the lucky games and the red packets, run through
// the start as a user would (typed commands) in the shared world (its role holds goods 1, 3 x5 and 1901 x4), with the
// server's replies fed through NetworkEventSystem.
[Collection(World.Name)]
public class BagShopsTests
{
    readonly World world;

    public BagShopsTests(World world)
    {
        this.world = world;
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
        Assert.Contains(world.Server(), line => line.StartsWith("[game] request 20576: 1=1 2=3 3=1901 4=2 "));
        Receive((int)GS2CPackType.RESPONSE_GOODS_OPERATION, 0, 3, 3, 0, 0, 2, 2, 0);
        GameServerTests.Type("click TipsView/body/Close", "frames 10");
        Assert.Contains(content + "2/Count: \"2\"", GameServerTests.Type("show").Last());

        GameServerTests.Type("click PackView/UIBody/SpineInPackRoot/Btn_Recycle/Btn_Recycle", "frames 10",
            "click PackView/UIBody/RecyclePage/RecycleRight/Viewport/Content/0", "click PackView/UIBody/RecyclePage/Btn_Recycle", "frames 10");
        Assert.Contains(world.Server(), line => line.StartsWith("[game] request 20541: 1 | 1 | 1 "));
    }
}
