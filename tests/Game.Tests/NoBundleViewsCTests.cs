using System.Collections.Generic;
using System.Linq;
using TeldeRia.Common.Data;
using Xunit;
using static GameServerTests;

// Views that opened to nothing before their blank bundles: the diamond exchange from a coin bar and the team's invite
// list, as a user reaches them in the shared world, with the server's replies fed through NetworkEventSystem.
[Collection(World.Name)]
public class NoBundleViewsCTests : InTheWorld
{
    public NoBundleViewsCTests(World world) : base(world)
    {
    }

    // The bag's coin bar opens the diamond exchange: with no diamonds it refuses and asks nothing; with two the amount
    // stops at two and the exchange asks for them; the server's refusal is hinted.
    [Fact]
    public void ExchangeIsCappedAtTheDiamondsHeldAndRefusedWithNone()
    {
        string bag = "PackView/UIBody/CoinPoint/coinspine(Clone)/";
        string right = "ShopUIExchangeView/RightContent/";
        int asked = Requests(994).Count;
        Type("click MainUIView/RightIconBox/btn_rolePack", "frames 30", "click " + bag + "Button3", "frames 30");
        Assert.Contains(Type("click " + right + "ExchangeBtn", "frames 5"), line => line.EndsWith("hint 钻石不足，无法兑换"));
        Type("click ShopUIExchangeView/Btn_Close", "frames 10");
        Receive(GS2CPackType.NOTIFY_USERMONEYCHANGE, GameGlobal.Data.roleData.RoleID, 2, 1);
        string shown = Show("click " + bag + "Button3", "frames 30", "click " + right + "AddBtn/AddBtn (1)", "click " + right + "AddBtn/AddBtn (1)", "frames 5");
        Assert.Contains(right + "MyMoneyVal: \"2\"", shown);
        Assert.Contains(right + "Btn_BuyAmountVal/Text: \"2\"", shown);
        Assert.Contains(right + "GotMoneyVal: \"2\"", shown);
        Assert.Equal(asked, Requests(994).Count);
        Type("click " + right + "ExchangeBtn", "frames 5");
        Assert.EndsWith(": " + GameGlobal.Data.roleData.RoleID + " | 2 (no answer)", Requested(994));
        Assert.Contains(Receive(994, "-1"), line => line.EndsWith("hint 钻石不足"));
        Receive(GS2CPackType.NOTIFY_USERMONEYCHANGE, GameGlobal.Data.roleData.RoleID, 0, 1);
        Type("click ShopUIExchangeView/Btn_Close", "frames 10", "click " + bag + "Title/Button", "frames 10");
    }

    // In the role's team, the invite's friends button lists the server's friends that can join: online, a friend's type
    // and not in the team yet (a level counts each rebirth as 100); a row's invite asks the server to invite that role.
    [Fact]
    public void TeamInviteListsOnlyOnlineFriendsOutsideTheTeam()
    {
        Type("click MainUIView/SideBox/btn_team", "frames 30");
        Receive(187, new TeamData { TeamID = 9, LeaderRoleID = 1, TeamRoles = new List<TeamMemberData> { new TeamMemberData { RoleID = 1, RoleName = "Hero", Level = 1, Occupation = 1 },
            new TeamMemberData { RoleID = 7, RoleName = "Ann", Level = 3 } } });
        Receive(186, "1:1:1:1:Hero:0:0:0:0:0:Hero's team");
        int asked = Requests(152).Count;
        Type("click TeamUIView/Team/Top/PeopleButton", "frames 5", "click TeamUIView/Team/Invite/Btns/Btn01", "frames 30");
        GameServerTests.Until(() => Requests(152).Count > asked, 30);
        Assert.True(Requests(152).Count > asked);
        Receive((int)GS2CPackType.RESPONSE_GETFRIENDS, new List<FriendData>
        {
            new FriendData { OtherRoleID = 11, OtherRoleName = "Bob", OtherLevel = 35, FriendChangeLifeLev = 2, OnlineState = 1 },
            new FriendData { OtherRoleID = 12, OtherRoleName = "Cid", OtherLevel = 5 },
            new FriendData { OtherRoleID = 13, OtherRoleName = "Dan", OtherLevel = 5, OnlineState = 1, FriendType = 1 },
            new FriendData { OtherRoleID = 7, OtherRoleName = "Ann", OtherLevel = 3, OnlineState = 1 },
        });
        string cell = "TeamApplyListView/Scroll View/Viewport/Content/Cell(Clone)/";
        string shown = Show();
        Assert.Equal(new[] { "  " + cell + "Name: \"Bob\"" }, shown.Split('\n').Select(line => line.TrimEnd('\r')).Where(line => line.StartsWith("  " + cell + "Name: ")));
        Assert.Contains(cell + "Level: \"Lv.235\"", shown);
        Assert.Contains("TeamApplyListView/Null: hidden", shown);
        Type("click " + cell + "BtnApply", "frames 5");
        Assert.Contains(": 1 | 3 | 11", Requested(186));
        Receive(187, new TeamData { TeamID = 9, LeaderRoleID = 0 });
        Type("click TeamApplyListView/Btn_Close", "frames 10", "click TeamUIView/CoinPoint/coinspine(Clone)/Title/Button", "frames 10", "click MainUIView/SideBox/btn_task", "frames 10");
    }

    // In a team of two, the server's entry into a dungeon opens the entry's confirmation with the leader counted; a
    // member's yes is hinted and counted, and a member's no closes it for the team.
    [Fact]
    public void TeamDungeonEntryCountsTheYesesAndClosesOnANo()
    {
        Receive(187, new TeamData { TeamID = 9, LeaderRoleID = 1, TeamRoles = new List<TeamMemberData> { new TeamMemberData { RoleID = 1, RoleName = "Hero", Level = 1, Occupation = 1 },
            new TeamMemberData { RoleID = 7, RoleName = "Ann", Level = 3 } } });
        Receive(GS2CPackType.RESPONSE_ENTER_COPY, "1:101:1");
        Assert.Contains("TeamJoinFuBenView/group_cd/SecCont: \"已确认1/2\"", Show("frames 30"));
        Assert.Contains(Receive(923, "7:1:1:Ann"), line => line.EndsWith("hint [Ann]同意进入副本"));
        Assert.Contains("TeamJoinFuBenView/group_cd/SecCont: \"已确认2/2\"", Show());
        Receive(923, "7:0:1:Ann");
        Assert.False(UISystem.IsUIOpen(UIFramework.UIType.TeamJoinFuBenView));
        Receive(187, new TeamData { TeamID = 9, LeaderRoleID = 0 });
        Type("frames 10");
    }
}
