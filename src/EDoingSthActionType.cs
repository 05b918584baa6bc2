// What another role is busy doing (its RoleAction.Action from the server); 0 is nothing.
public enum EDoingSthActionType
{
    Trans = 1,
    CaiJi,
    CaiJi_1,
    Wabao,
    WabaoLoop,
    InductiveSoul,
    Shuangshuangshouyuzhe,
    PrepareInInductiveSoul
}
