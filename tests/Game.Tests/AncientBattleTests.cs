using TeldeRia.Common.Data;
using Xunit;
using static GameServerTests;

// The ancient battle's popups in the shared world.
[Collection(World.Name)]
public class AncientBattleTests : InTheWorld
{
    public AncientBattleTests(World world) : base(world)
    {
    }

    // The server's start notice opens its popup, and a world quiz sent meanwhile waits in the popup queue; the popup's
    // confirm asks to join the battle of the notice's key (1252) and ends the popup's turn under the name it was queued
    // with, so the quiz opens next.
    [Fact]
    public void StartPopupJoinsAndTheQueuedQuizOpensNext()
    {
        int role = GameGlobal.Data.roleData.RoleID;
        Receive(GS2CPackType.RESPONSE_BLACK_DRAGON_BROADCAST, 1, 5);
        Receive(GS2CPackType.RESPONSE_GetWorldAnswerProblem, 1, 1, 30, role, "Hero", 60, 0);
        string shown = Show("frames 30");
        Assert.Contains("PopupUIView/txt_content: \"仙域战场开启, 是否马上进入?\"", shown);
        Assert.DoesNotContain("view WorldAnswerView", shown);
        shown = Show("click PopupUIView/btn_2", "frames 30");
        Requested("1252: " + role + " | 2 | 5");
        Assert.Contains("view WorldAnswerView (current)", shown);
        HintMsgView.HideNetWaiting();
        Type("click WorldAnswerView/Panel/BG/TopPanel/Btn_Close", "frames 10");
    }
}
