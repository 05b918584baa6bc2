/*
 * Team commands numbered by position from None = 0 to CallMemberFollow = 22; inserting a member
 * renumbers everything after it.
 */
namespace TeldeRia.Common.Enum
{
	public enum TeamCmds
	{
		None,
		Create,
		Destroy,
		Invite,
		Apply,
		Refuse,
		AgreeInvite,
		AgreeApply,
		Remove,
		Quit,
		AppointLeader,
		GetThingOpt,
		Ready,
		QuickJoinTeam,
		Start,
		ApplyLeader,
		AgreeApplyLeader,
		RefuseApplyLeader,
		AgreeAllApply,
		SendMessage,
		CheckMessage,
		ApplyForFriend,
		CallMemberFollow
	}
}
