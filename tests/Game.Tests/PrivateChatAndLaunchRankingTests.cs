using TeldeRia.Common.Data;
using Xunit;
using static GameServerTests;

// The chat's private mode and the launch ranking's view, run through the start in the shared world.
[Collection(World.Name)]
public class PrivateChatAndLaunchRankingTests : InTheWorld
{
    public PrivateChatAndLaunchRankingTests(World world) : base(world)
    {
    }

    // A private line typed without a name before it leaves with its text.
    [Fact]
    public void PrivateLineWithoutANameKeepsItsText()
    {
        string view = "ChatView/bg/obj_bottom/obj_text/";
        Type("click MainUIView/ChatBox/chatBg/btn_chat", "frames 30", "click " + view + "btn_chatMode", "click ChatView/other/obj_modeChose/bg/btn_mode_5",
            "set " + view + "ipf_textMsg hello you", "click " + view + "btn_send", "frames 10");
        Assert.EndsWith("4=\"\" 5=4 6=\"hello you\" (no answer)", Requested(167));
        Type("click " + view + "btn_chatMode", "click ChatView/other/obj_modeChose/bg/btn_mode_1", "click ChatView/bg/btn_close", "frames 5");
    }

    // The welfare view's tab opens the ranking, which slides in while the server's day is not one of the week's (-1).
    [Fact]
    public void LaunchRankingOpensOnAnUnknownDay()
    {
        Receive(GS2CPackType.RESPONSECMD_SPR_SET_ICONMODEL_INFO, 1);
        Receive(GS2CPackType.RESPONSECMD_SPR_SVR_GAME_ACTIVITY_RET, new GlobalActivityData { dayId = -1 });
        Type("click MainUIView/TopIconBox/Box/WelfareRoot/Welfare", "frames 30", "set WelfareView/innerBg/LeftPage/Scroll View/Viewport/Content/Btn_AllActive true", "frames 40");
        Assert.True(UISystem.IsUIOpen(UIFramework.UIType.OpenAllActivity, true));
        Type("click OpenAllActivity/CoinPoint/coinspine(Clone)/Title/Button", "frames 20", "click WelfareView/CoinPoint/coinspine(Clone)/Title/Button", "frames 20");
    }
}
