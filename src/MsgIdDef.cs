/// <summary>
/// Protobuf message ids; a reply shares the id of its request.
/// </summary>
public static class MsgIdDef
{
    /// <summary>
    /// Each request shares its value with its reply. For example, TeamworkCreate and
    /// TeamworkCreateReply are both 2800, so casting a number to this enum or calling ToString on
    /// it may give either name.
    /// </summary>
    public enum Proto_MsgID
    {
        TeamworkCreateReply = 2800,
        TeamworkDestroyReply = 2801,
        TeamworkApplyReply = 2802,
        TeamworkReApplyReply = 2803,
        TeamworkInviteReply = 2804,
        TeamworkReInviteReply = 2805,
        TeamworkRemoveReply = 2806,
        TeamworkQuitReply = 2807,
        TeamworkAppointReply = 2808,
        TeamworkRevokeMgrReply = 2809,
        TeamworkReadyReply = 2810,
        TeamworkMgrMemberReply = 2811,
        /// <summary>
        /// TeamworkData (2812) pairs with the request TeamworkReqData rather than with a member of
        /// the same name.
        /// </summary>
        TeamworkData = 2812,
        TeamworkMemberData = 2813,
        TeamworkTeamData = 2814,
        TeamworkSetLeaderReply = 2816,
        TeamworkSetTargetReply = 2817,
        TeamworkCreate = 2800,
        TeamworkDestroy = 2801,
        TeamworkApply = 2802,
        TeamworkReApply = 2803,
        TeamworkInvite = 2804,
        TeamworkReInvite = 2805,
        TeamworkRemove = 2806,
        TeamworkQuit = 2807,
        TeamworkAppoint = 2808,
        TeamworkRevokeMgr = 2809,
        TeamworkReady = 2810,
        TeamworkMgrMember = 2811,
        TeamworkReqData = 2812,
        /// <summary>
        /// 2815 exists only as this request: no reply member uses it, and the reply list skips from
        /// 2814 to 2816.
        /// </summary>
        TeamworkFollow = 2815,
        TeamworkSetLeader = 2816,
        TeamworkSetTarget = 2817,
    }
}
