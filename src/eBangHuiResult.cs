/// <summary>
/// Result code in the reply: 0 is success, a failure is negative.
/// </summary>
public enum eBangHuiResult
{
    BANGHUI_RESULT_OPERATION_SELF = -1,
    BANGHUI_RESULT_OPERATION_SAME = -2,
    BANGHUI_RESULT_OPERATION_SUCCESS = 0,
    BANGHUI_RESULT_FACATION_NO_EXESIT = -3,
}
