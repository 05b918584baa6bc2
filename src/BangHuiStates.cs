/// <summary>
/// State of a BangHuiMemberUpdateData: what happened to the member.
/// </summary>
public enum BangHuiStates
{
    ADDTOBH = 1,
    QUITFROMBH = 2,
    UPDATEMZHIHUI = 3,
}
