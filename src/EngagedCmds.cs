/// <summary>
/// Sub-command of the engagement message (field 1 of its reply, the EngagedCmd of S_Engaged): 1 apply, 2 agree, 3 refuse, 7 agree and 8 refuse a cancel request.
/// </summary>
public enum EngagedCmds
{
    Apply = 1,
    AgreeApply = 2,
    RefuseApply = 3,
    CancelApply = 4,
    Cancel = 5,
    EngagedRequestCancel = 6,
    AgreeRequestCancel = 7,
    RefuseRequestCancel = 8,
}
