/// <summary>
/// Server message ids read into int variables (ProtoIndex.X) (ids the code gives elsewhere are kept; the others are numbered from 20000, a request and its reply sharing one id).
/// </summary>
public static class ProtoIndex
{
    public const int TEAM_INFORESPONSE = 186;
    public const int TEAM_DATA = 187;
    public const int TEAM_ROLE_STATE = 188;
    public const int NC_CopyTeam = 631;
    public const int NC_CopyTeamData = 632;
    public const int NC_CopyTeamMemberChange = 633;
    public const int NC_TeamListSynchInfo = 635;
    public const int T_TeamMemberDamage = 636;
    public const int ROLEINFORESPONSE = 522;
    public const int NOTIFY_TEAM_ROLEDATA_RESPONSE = 1173;
}
