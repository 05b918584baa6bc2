using System.Collections.Generic;
using TeldeRia.Common.Data;
using Xunit;
using static GameServerTests;

// The rules that read a way to get's action and a master's refusal by its code, in the shared world.
[Collection(World.Name)]
public class WaysMasterTests : InTheWorld
{
    public WaysMasterTests(World world) : base(world)
    {
    }

    // A mount whose fragments the bag lacks offers the ways to get them; the provincial exam's Go runs its action, the
    // exam's start (892).
    [Fact]
    public void WayToGetsGoStartsItsAction()
    {
        GameServerTests.Type("click MainUIView/RightIconBox/Box/Horse", "frames 30");
        Receive((int)GS2CPackType.RESPONSECMD_SPR_MOUNTLIST, new MountListToClient());
        string item = "GonglueGuideUIView/Panel/Scroll View/Viewport/Content/GonglueGuideItem(Clone)/";
        Assert.Contains(item + "name: \"Provincial exam\"", Show("frames 30", "click HouseView/weijiesuo/jiesuo", "frames 30"));
        int asked = Requests(892).Count;
        GameServerTests.Type("click " + item + "Button", "frames 10");
        GameServerTests.Until(() => Requests(892).Count > asked, 30);
        Assert.Equal(asked + 1, Requests(892).Count);
        GameServerTests.Type("click HouseView/subObj/GlodBannerPoint/coinspine(Clone)/Title/Button", "frames 10");
    }

    // Finding a master refused: the number the server gives is the level of the window (code 3) or the seconds of the
    // wait (code 7, in hours), and each is hinted.
    [Fact]
    public void MastersRefusalHintsItsNumberByCode()
    {
        Assert.Contains(Refused(3, 39), line => line.EndsWith("hint 当前拜师为一阶解封，等级小于39级才可申请拜师"));
        Assert.Contains(Refused(7, 7200), line => line.EndsWith("hint 由于您强制解除师徒关系，您将在2小时内无法拜师"));
    }

    // The server's refusal (20147) and the frames in which its hint shows.
    static List<string> Refused(int code, int number)
    {
        List<string> shown = Receive(20147, new ReturnMathcInforData { success = code, successNumber = number });
        shown.AddRange(GameServerTests.Type("frames 30"));
        return shown;
    }
}
