/// <summary>
/// Result code in the reply: 0 is success, a failure is negative.
/// </summary>
public enum eBHAppToMemberOpResult
{
    BH_APP_TO_MEMBER_SUCCESS = 0,
    BH_APP_TO_MEMBER_QUEUE_FULL = -1,
    BH_APP_TO_MEMBER_FAILED = -2,
    BH_APP_TO_MEMBER_ALREADEY_AT_LIST = -3,
}
