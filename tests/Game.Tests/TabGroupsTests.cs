using System.Collections.Generic;
using System.Linq;
using TeldeRia.Common.Data;
using TeldeRia.Common.Enum;
using Xunit;
using static GameServerTests;

// Tabs that the prefabs group one on at a time (the team list's targets, the ranking boards, the red packets' tabs), the
// activity list's rows of one tab and its tabs, and the PK mode the face plate names, run through the start in the shared
// world with the server's replies fed through NetworkEventSystem.
[Collection(World.Name)]
public class TabGroupsTests : InTheWorld
{
    public TabGroupsTests(World world) : base(world)
    {
    }

    int Count(string request)
    {
        return world.Server().Count(line => line.StartsWith("[game] request " + request));
    }

    // The request printed once more than before, waiting a second for it.
    void AskedAgain(string request, int before)
    {
        GameServerTests.Until(() => Count(request) > before, 30);
        Assert.Equal(before + 1, Count(request));
    }

    // The team list's targets: another target turns "no target" off, and "no target" tapped again turns it back off and
    // asks for the teams without a target.
    [Fact]
    public void TeamTargetsAreOneAtATimeAndNoTargetAsksAgain()
    {
        string targets = "TeamUIView/TeamList/Scroll View (1)/Viewport/Content/DoubleToggles/";
        string noTarget = "916: " + GameGlobal.Data.roleData.RoleID + " | 0 |";
        GameServerTests.Type("click MainUIView/SideBox/btn_team", "frames 30", "click " + targets + "2", "frames 5");
        Assert.Contains(targets + "1: toggle off", Show());
        int before = Count(noTarget);
        string shown = Show("click " + targets + "1", "frames 5");
        Assert.Contains(targets + "1: toggle on", shown);
        Assert.Contains(targets + "2: toggle off", shown);
        AskedAgain(noTarget, before);
        GameServerTests.Type("click TeamUIView/CoinPoint/coinspine(Clone)/Title/Button", "frames 10", "click MainUIView/SideBox/btn_task", "frames 10");
    }

    // The ranking boards: the first top board, tapped again after another, is the one on and asks for its first board.
    [Fact]
    public void RankingTopBoardsAreOneAtATime()
    {
        string boards = "PaiHangBangView/Left/Scroll View/Viewport/DoubleToggle/";
        string roleBoard = "20588: 1=" + GameGlobal.Data.roleData.RoleID + " 2={1=1 2=1}";
        GameServerTests.Type("click MainUIView/RightIconBox/Box/PaiHangBang", "frames 30", "click " + boards + "2|2", "frames 10");
        int before = Count(roleBoard);
        string shown = Show("click " + boards + "1|1", "frames 10");
        Assert.Contains(boards + "1|1: toggle on", shown);
        Assert.Contains(boards + "2|2: toggle off", shown);
        AskedAgain(roleBoard, before);
        GameServerTests.Type("click PaiHangBangView/bg/btn_close", "frames 10");
    }

    // The red packets' guild tab, refused to a role with no guild, leaves the world tab on and itself off.
    [Fact]
    public void RedPacketGuildTabRefusedLeavesOnlyTheWorldOn()
    {
        GameServerTests.Type("click MainUIView/ChatBox/chatBg/btn_chat", "frames 40", "click ChatView/bg/obj_bottom/obj_text/btn_emoji", "click ChatView/other/obj_emoji/bg/btn_redpack",
            "frames 60", "set RedPacketView/bg/group_1/toggle_club true", "frames 5");
        string shown = Show();
        Assert.Contains("RedPacketView/bg/group_1/toggle_world: toggle on", shown);
        Assert.Contains("RedPacketView/bg/group_1/toggle_club: toggle off", shown);
        GameServerTests.Type("click RedPacketView/bg/btn_close", "frames 10", "click ChatView/bg/btn_close", "frames 10");
    }

    // The activity list: two of the server's activities of one tab are both listed, and the tab of the activities not
    // open yet (more in the day's data than the server sent) has its label.
    [Fact]
    public void ActivitiesOfOneTabAreListedWithTheNotOpenTab()
    {
        GameServerTests.Type("click MainUIView/TopIconBox/Box/ActivitySchedule/ActivitySchedule", "frames 30");
        Receive((int)TCPServerCmds.CMD_SPR_ROLEONLINEACTIVELY_NOTIFY, new List<TodayCandoData> { new TodayCandoData { ID = 2, MaxCount = 1 }, new TodayCandoData { ID = 8, MaxCount = 1 } });
        string items = "ActivityScheduleView/m_Pnl/ActivityScheduleListPage(Clone)/m_Items/";
        string shown = Show("frames 10");
        Assert.Contains(items + "ActivityScheduleListItem(Clone)/txt_name: \"Daily dungeon\"", shown);
        Assert.Contains(items + "ActivityScheduleListItem(Clone)(Clone)/txt_name: \"Fortune boss\"", shown);
        Assert.Contains("ActivityScheduleView/m_ListTabBtn/TabBtnLeft(Clone)/m_txt: \"Not open yet\"", shown);
        GameServerTests.Type("click ActivityScheduleView/m_CloseBtn", "frames 10");
    }

    // PK modes: the server's confirmation of the whole mode (GPKModes, the number ChooseModeView sends) shows on the face
    // plate by that number.
    [Fact]
    public void ConfirmedWholeModeShowsOnTheFacePlate()
    {
        int role = GameGlobal.Data.roleData.RoleID;
        Receive((int)GS2CPackType.RESPONSE_CHOOSE_MODE, role, (int)GPKModes.Whole);
        Assert.Contains("MainUIView/FacePlate/corner/txt_fightMode: \"全体模式\"", Show());
        Receive((int)GS2CPackType.RESPONSE_CHOOSE_MODE, role, (int)GPKModes.Normal);
    }
}
