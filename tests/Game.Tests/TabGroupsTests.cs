using System.Collections.Generic;
using System.Linq;
using GameServerStandIn;
using TeldeRia.Common.Data;
using TeldeRia.Common.Enum;
using Xunit;
using static GameServerTests;

// Tabs that the prefabs group one on at a time (the team list's targets, the ranking boards) and the activity list's rows
// of one tab and its tabs, run through the start in the shared world with the server's replies fed through
// NetworkEventSystem.
[Collection(World.Name)]
public class TabGroupsTests : InTheWorld
{
    public TabGroupsTests(World world) : base(world)
    {
    }

    // DoubleToggle's main entries, one on at a time in both its forms: the team list's targets ("no target", tapped again
    // after another target, is on again and asks for the teams without one) and the ranking boards (Role after Wealth asks
    // for its first board).
    [Fact]
    public void MainEntriesAreOneAtATimeAndTheFirstAsksAgain()
    {
        int role = GameGlobal.Data.roleData.RoleID;
        FirstEntryAsksAgain("MainUIView/SideBox/btn_team", "TeamUIView/TeamList/Scroll View (1)/Viewport/Content/DoubleToggles/", "1", "2", 916, role + " | 0 |");
        GameServerTests.Type("click TeamUIView/CoinPoint/coinspine(Clone)/Title/Button", "frames 10", "click MainUIView/SideBox/btn_task", "frames 10");
        FirstEntryAsksAgain("MainUIView/RightIconBox/Box/PaiHangBang", "PaiHangBangView/Left/Scroll View/Viewport/DoubleToggle/", "1|1", "2|2", 20588, "1=" + role + " 2={1=1 2=1}");
        GameServerTests.Type("click PaiHangBangView/bg/btn_close", "frames 10");
    }

    // Opens the view, taps another entry, then the first: the first is on, the other off, and the first's request leaves once.
    void FirstEntryAsksAgain(string button, string entries, string first, string other, int cmd, string fields)
    {
        GameServerTests.Type("click " + button, "frames 30", "click " + entries + other, "frames 10");
        int before = Requests(cmd).Count;
        string shown = Show("click " + entries + first, "frames 10");
        Assert.Contains(entries + first + ": toggle on", shown);
        Assert.Contains(entries + other + ": toggle off", shown);
        GameServerTests.Until(() => Requests(cmd).Count > before, 30);
        Assert.StartsWith("[game] request " + cmd + ": " + fields, Assert.Single(Requests(cmd).Skip(before)));
    }

    // The activity list: two of the server's activities of one tab are both listed, and the tab of the activities not
    // open yet (more in the day's data than the server sent) has its label.
    [Fact]
    public void ActivitiesOfOneTabAreListedWithTheNotOpenTab()
    {
        GameServerTests.Type("click MainUIView/TopIconBox/Box/ActivitySchedule/ActivitySchedule", "frames 30");
        Receive((int)TCPServerCmds.CMD_SPR_ROLEONLINEACTIVELY_NOTIFY, new List<TodayCandoData> { new TodayCandoData { ID = 2, MaxCount = 1, state = 1 }, new TodayCandoData { ID = 8, MaxCount = 1, state = 1 } });
        string items = "ActivityScheduleView/m_Pnl/ActivityScheduleListPage(Clone)/m_Items/";
        string shown = Show("frames 10");
        Assert.Contains(items + "ActivityScheduleListItem(Clone)/txt_name: \"Daily dungeon\"", shown);
        Assert.Contains(items + "ActivityScheduleListItem(Clone)(Clone)/txt_name: \"Fortune boss\"", shown);
        Assert.Contains("ActivityScheduleView/m_ListTabBtn/TabBtnLeft(Clone)/m_txt: \"Not open yet\"", shown);
        GameServerTests.Type("click ActivityScheduleView/m_CloseBtn", "frames 10");
    }

    // An activity list whose first tab is a plain list (the server's first activity, the quiz, is of tab 2 only) lists its
    // two activities; the tab of the list with tabs then lists only its own one, once.
    [Fact]
    public void APlainFirstTabListsItsActivitiesAndTheTabbedListOnlyItsOwn()
    {
        GameServerTests.Type("click MainUIView/TopIconBox/Box/ActivitySchedule/ActivitySchedule", "frames 30");
        Receive((int)TCPServerCmds.CMD_SPR_ROLEONLINEACTIVELY_NOTIFY, new List<TodayCandoData> { new TodayCandoData { ID = 12, MaxCount = 1, state = 1 }, new TodayCandoData { ID = 13, MaxCount = 1, state = 1 } });
        string items = "ActivityScheduleView/m_Pnl/ActivityScheduleListPage(Clone)/m_Items/";
        string shown = Show("frames 10");
        Assert.Contains(items + "ActivityScheduleListItem(Clone)/txt_name: \"World quiz\"", shown);
        Assert.Contains(items + "ActivityScheduleListItem(Clone)(Clone)/txt_name: \"Ancient battle\"", shown);
        shown = Show("click ActivityScheduleView/m_ListTabBtn/TabBtnLeft(Clone)#2", "frames 10");
        Assert.Single(shown.Split('\n'), line => line.Contains(items) && line.EndsWith("txt_name: \"Ancient battle\""));
        GameServerTests.Type("click ActivityScheduleView/m_CloseBtn", "frames 10");
    }
}

// The daily dungeon in a world of its own (the shared world's tests read the role's level): the view turns both its tabs
// off as it closes and the common tab on as it opens, which refreshes its cards, and hides the card's detail, which
// clears its tiers.
public class DailyDungeonTabsTests
{
    // Reopened after a level-up past the dungeon's level (10), the card's level is no longer shown locked (red), and the
    // card's detail, left open as the view closed, shows the common tier's fight.
    [Fact]
    public void DailyDungeonReopenedAfterALevelUpShowsTheNewLevel()
    {
        GameServer server = ServerConsoleTests.Enter(new List<string>(), role => { });
        try
        {
            string card = "DailyFuBenView/ItemContinerCommon/Scroll View/content/fubenitem(Clone)(Clone)";
            string level = card + "/Body/Body/Level/Value: ";
            Assert.Contains(level + "\"<color=#F77676>10</color>\"", PetsDungeonsTests.GoFromTheSchedule(2));
            Assert.Contains("DailyFuBenView/SmallFubenItem/Fight: hidden", Show("click " + card, "frames 20"));
            GameServerTests.Type("click DailyFuBenView/BtnContiner/Close", "frames 20");
            Receive(GS2CPackType.NOTIFY_EXPCHANGE, GameGlobal.Data.RoleID + ":0:32:100:0:1:0:1:0");
            GameServerTests.Type("click FunOpenView/closeBtn", "frames 150");
            Assert.Contains(level + "\"<color=#FFFFFFFF>10</color>\"", PetsDungeonsTests.GoFromTheSchedule(2));
            Assert.Contains("DailyFuBenView/SmallFubenItem/Fight: button", Show("click " + card, "frames 20"));
        }
        finally
        {
            Stop(server);
        }
    }
}
