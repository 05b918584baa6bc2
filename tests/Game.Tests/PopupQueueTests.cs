using TeldeRia.Common.Data;
using Xunit;
using static GameServerTests;

// The server's popups, one at a time through the popup queue, in the shared world.
[Collection(World.Name)]
public class PopupQueueTests : InTheWorld
{
    public PopupQueueTests(World world) : base(world)
    {
    }

    // The master's suggestion (20149) opens through the queue; a world quiz that comes while it shows waits, and opens
    // once its refusal has closed it.
    [Fact]
    public void AServersPopupHoldsTheQueueUntilItCloses()
    {
        Receive(GS2CPackType.RESPONSECMD_SPR_M_PREQUEST, 1, 1);
        Assert.Contains("PopupUIView/txt_title: \"推荐拜师\"", Show("frames 30"));
        Receive(GS2CPackType.RESPONSE_GetWorldAnswerProblem, 1, 1, 30, GameGlobal.Data.roleData.RoleID, "Hero", 60, 0);
        Assert.DoesNotContain("view WorldAnswerView", Show("frames 30"));

        string shown = Show("click PopupUIView/btn_1", "frames 30");
        Requested(2824);
        Assert.DoesNotContain("view PopupUIView", shown);
        Assert.Contains("view WorldAnswerView (current)", shown);
        Type("click WorldAnswerView/Panel/BG/TopPanel/Btn_Close", "frames 20");
    }
}
