/// <summary>
/// Map-change refusals in the change-map reply (a negative code; zero and above is success).
/// </summary>
public enum ErrorCode
{
    CopyMap_Error_LevelLimit = -1,
    CopyMap_Error_LevelLow = -2,
    CopyMap_Error_FaceLimit = -3,
    CopyMap_Error_freeze = -4,
    CopyMap_Error_stun = -5,
    CopyMap_Error_JobChallenge = -6,
    CopyMap_Error_LeadRoleMapLimited = -7,
}
