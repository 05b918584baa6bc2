using System.Collections.Generic;
using TeldeRia.Common.Data;
using Xunit;
using static GameServerTests;

// Views that open from their blank bundles with the parts their code looks up, run through the start in the shared world.
[Collection(World.Name)]
public class NoBundleViewsATests : InTheWorld
{
    public NoBundleViewsATests(World world) : base(world)
    {
    }

    // The deal: a random contact's card (Type 7) offers the trade, whose give refuses one who is not a mutual friend with
    // the client's hint and asks the server to give to a mutual friend.
    [Fact]
    public void DealGivesOnlyToAMutualFriend()
    {
        string card = "click RolePopView/bg/btns/btn_ReqTrans", give = "click DealSelectionView/BG/InnerBg/Give/Btn_Give";
        StreamRoleDataToClient contact = new StreamRoleDataToClient { Type = 7, olineData = new RoleOlineData { RoleID = 7, Name = "Ann", Level = 3 } };
        Receive(GS2CPackType.RESPONSE_GETFRIENDS, new List<FriendData> { new FriendData { OtherRoleID = 7, OtherRoleName = "Ann", MutualFriend = 0 } });
        Receive(GS2CPackType.RESPONSE_OTHERROLEINFO, contact);
        Assert.Contains("DealSelectionView/BG/InnerBg/Give/Btn_Give: button", Show("frames 30", card, "frames 30"));
        Assert.Contains(GameServerTests.Type(give, "frames 5"), line => line.EndsWith("hint 双方不互为好友不可交易！"));
        Assert.Empty(Requests(20655));

        Receive(GS2CPackType.RESPONSE_GETFRIENDS, new List<FriendData> { new FriendData { OtherRoleID = 7, OtherRoleName = "Ann", MutualFriend = 1 } });
        Receive(GS2CPackType.RESPONSE_OTHERROLEINFO, contact);
        GameServerTests.Type("frames 30", card, "frames 30", give, "frames 5");
        Requested("20655: " + GameGlobal.Data.roleData.RoleID + " | 7");
        Receive(GS2CPackType.RESPONSE_GETFRIENDS, new List<FriendData>());
        Assert.DoesNotContain("view DealSelectionView", Show("frames 30"));
    }
}
