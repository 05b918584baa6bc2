using System.Collections.Generic;
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;
using UIFramework;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[Collection("StandInPlayer")]
public class ViewsTests
{
    // The friend window opens on the tab its caller names; a role that is not yet a contact is
    // selected only when the caller says so, with the caller's message waiting in the input.
    [Fact]
    public void FriendWindowOpensOnTheTabAndContactItsCallerNames()
    {
        UiFrameworkTests.BuildUIRoot("friendview");
        UISystem.Push(new FriendContext(new FriendView.Par { tabType = FriendView.FriendTabEnum.MailTab }));
        StandInPlayer.Frames(10);
        Transform view = UISystem.GetUIGameObject(UIType.FriendView).transform;
        Assert.True(view.Find("MailTab").gameObject.activeSelf);
        Assert.False(view.Find("FriendTab").gameObject.activeSelf);

        view.Find("bg/btn_close").GetComponent<Button>().onClick.Invoke();
        StandInPlayer.Frame();
        var par = new FriendView.Par { friendPageEnum = FriendView.MainFriendPageEnum.Lately, friendRoleID = 7007, msg = "hello" };
        UISystem.Push(new FriendContext(par));
        StandInPlayer.Frames(3);
        Assert.True(view.Find("FriendTab").gameObject.activeSelf);
        Assert.True(view.Find("FriendTab/Pages/tgl_lately").GetComponent<Toggle>().isOn);
        Assert.False(FriendView.shared.inputPart.activeSelf);

        view.Find("bg/btn_close").GetComponent<Button>().onClick.Invoke();
        StandInPlayer.Frame();
        par.ignoreReality = true;
        UISystem.Push(new FriendContext(par));
        StandInPlayer.Frames(3);
        Assert.True(FriendView.shared.inputPart.activeSelf);
        Assert.Equal("hello", view.Find("FriendTab/inputPart/InputField").GetComponent<InputField>().text);

        // The window closes after a short delay: let those closes run before the UI goes away.
        System.Threading.Thread.Sleep((int)(UIType.FriendView.DelayCloseSecs * 1000) + 50);
        StandInPlayer.Frame();
    }

    // Sworn siblings are titled by their place in the birth order against the player's own:
    // elder ones 哥/姐, younger ones 弟/妹; anyone else gets no title.
    [Fact]
    public void SwornTitleFollowsBirthOrderAndSex()
    {
        StandInPlayer.Setup(null, null);
        GameGlobalData saved = GameGlobal.Data;
        GameGlobal.Data = new GameGlobalData { RoleID = 20 };
        GameGlobal.Data.CurrentSwornData = new SwornBrotherOnlineData { RoleBirthdayRank = new List<int> { 10, 20, 30 } };
        try
        {
            Assert.Equal(GameGlobal.GetLang("大哥"), FriendView.GetSwornTitle(10, 0));
            Assert.Equal(GameGlobal.GetLang("三妹"), FriendView.GetSwornTitle(30, 1));
            Assert.Equal(string.Empty, FriendView.GetSwornTitle(40, 0));
        }
        finally
        {
            GameGlobal.Data = saved;
        }
    }

    // An activity row counts the points its done times earn, up to the daily cap (a table row:
    // 10 points a time, once a day).
    [Fact]
    public void ActivityRowCapsItsPointsAtTheDailyLimit()
    {
        StandInPlayer.Reset();
        var item = GlobalMethod.NEW<ActivityScheduleListItem>(null);
        item.ActivityXml = DataTableManager.Get<ConfigActivity>().dict[2];
        item.RefreshByID(new TodayCandoData { ID = 2, LeftCount = 3, MaxCount = 5 });
        Assert.Equal(10, item.actValue);
        Assert.Equal("10/10", item.transform.Find("txt_huoyue").GetComponent<Text>().text);
        Assert.Equal("3/5", item.transform.Find("txt_times").GetComponent<Text>().text);
    }

    // Between two of the day's open windows (a row open at 00:00 and again at 23:58, every day) an activity is still to
    // start, not over.
    [Fact]
    public void AnActivityBetweenTwoWindowsOfTheDayIsStillToStart()
    {
        StandInPlayer.Reset();
        string hours = "00:00;00:01|23:58;23:59";
        DataTableManager.Get<ConfigActivity>().dict[99] = new ActivityItemData { Id = 99, Mon = hours, Tue = hours, Wed = hours, Thu = hours, Fri = hours, Sat = hours, Sun = hours };
        try
        {
            var page = GlobalMethod.NEW<ActivityScheduleListPage>(null);
            Assert.Equal((int)ActivityState.Unstart, page.GetActivityItemState(new TodayCandoData { ID = 99 }));
        }
        finally
        {
            DataTableManager.Get<ConfigActivity>().dict.Remove(99);
        }
    }
}
