using System;
using TeldeRia.Common.Data;
using Xunit;
using static GameServerTests;

// The guild's quiz and dissolution news, the team's apply reply, the soul cauldron's summons and the boss floor's start
// countdown, in the shared world.
[Collection(World.Name)]
public class GuildRepliesAndTeamApplyTests : InTheWorld
{
    public GuildRepliesAndTeamApplyTests(World world) : base(world)
    {
    }

    // A guild question that waits in the popup queue behind the master's suggestion counts down from its arrival, as
    // the server does, not from when its popup opens.
    [Fact]
    public void AQueuedGuildQuestionCountsDownFromItsArrival()
    {
        Receive(GS2CPackType.RESPONSECMD_SPR_M_PREQUEST, 1, 1);
        Assert.Contains("view PopupUIView (current)", Show("frames 30"));
        Receive(GS2CPackType.RESPONSE_GetGuildAnswerProblem, 1, 1, 30, GameGlobal.Data.roleData.RoleID, "Hero", 60, 0);
        DateTime arrived = GameGlobal.GetCorrectDateTime();
        Assert.Contains("view GuildAnswerView (current)", Show("frames 30", "click PopupUIView/btn_1", "frames 30"));
        Requested(2824);
        Assert.True(GuildAnswerView.dateTimeRight_ <= arrived.AddSeconds(30));
        Type("click GuildAnswerView/Panel/BG/TopPanel/Btn_Close", "frames 20");
    }

    // Another guild's dissolution leaves the own role in its guild, with its guild view open.
    [Fact]
    public void AnotherGuildsDissolutionLeavesTheOwnGuild()
    {
        int role = GameGlobal.Data.roleData.RoleID;
        Receive(GS2CPackType.RESPONSE_CHGBANGHUIINFO, role, 12, "Dragons", 1);
        Type("click MainUIView/RightIconBox/Box/Guild", "frames 30");
        Receive(GS2CPackType.RESPONSE_DESTROYBANGHUI, 0, role + 1, 13);
        Assert.Equal(12, GameGlobal.Data.roleData.Faction);
        Assert.Contains("view GuildView (current)", Show("frames 10"));
        Receive(GS2CPackType.RESPONSE_QUITFROM, 0, role, 12);
        Assert.StartsWith("view MainUIView", Show("frames 10"));
        Receive(GS2CPackType.RESPONSE_CHGBANGHUIINFO, role, 0, "", 0);
    }

    // A successful apply reply to a role with no team data of its own keeps the applicant without an error.
    [Fact]
    public void AnApplyReplyWithoutTeamDataKeepsTheApplicant()
    {
        TeamworkApplyReply reply = new TeamworkApplyReply { ErrorCode = 1, ApplyMember = new TeamMemberData { RoleID = 5 } };
        Assert.DoesNotContain(ConfigTests.LoggedErrors(() => Receive((int)MsgIdDef.Proto_MsgID.TeamworkApplyReply, reply)), error => error.Contains("Exception"));
        Assert.True(TeamWorkManager.applyMemberList.Remove(5));
    }

    // A task's summons of the soul cauldron goes out as its own request, not as putting a soul in.
    [Fact]
    public void SummoningTheSoulCauldronSendsItsOwnRequest()
    {
        GameNetworkManager.Request_RefiningSoul(7);
        Requested((int)PacketProcessorIDDefine.NPC_Request_RefiningSoul + ": " + GameGlobal.Data.roleData.RoleID + " | 7 | 1900");
    }

    // The boss floor's start countdown drops a second each second while the floor's time counts down.
    [Fact]
    public void TheBossFloorsStartCountdownDropsEachSecond()
    {
        AncientBattleInfo info = MainUI_SideBox.shared.transform.Find("Component/Task/AncientBattleInfo").GetComponent<AncientBattleInfo>();
        UnityEngine.UI.Text startCountdown = new UnityEngine.GameObject("txt_StartCountDown").AddComponent<UnityEngine.UI.Text>();
        var field = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
        typeof(AncientBattleInfo).GetField("m_txtStartCD", field).SetValue(info, startCountdown);
        typeof(AncientBattleInfo).GetField("m_iStartCD", field).SetValue(info, 100);
        AncientBattleInfo.SetTimeLeft(60, 5);
        info.gameObject.SetActive(true);
        Type("frames 35");
        Assert.Contains(">99<", startCountdown.text);
        info.gameObject.SetActive(false);
        AncientBattleInfo.timeType = 0;
        UnityEngine.Object.Destroy(startCountdown.gameObject);
    }
}
