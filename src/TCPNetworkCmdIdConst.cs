/// <summary>
/// Client-to-server command ids of the guild requests (ids the code gives elsewhere are kept; the others are numbered from 20000, a request and its reply sharing one id).
/// </summary>
public enum TCPNetworkCmdIdConst
{
    TCP_CMD_BHAPPLY_LIST = 964,
    TCP_CMD_ADDTO_BHMEMBER = 20594,
    TCP_CMD_REFUSE_APPLYTO_BHMEMBER = 20595,
    TCP_CMD_AGREETO_BHMEMBER = 20596,
    TCP_CMD_UPDATE_BHVERIFY = 310,
    TCP_CMD_DONATE_BMONEY = 20597,
    TCP_CMD_GETBHREWORD = 965,
    TCP_CMD_REFUSE_FALLOW = 20598,
    TCP_CMD_BUY_BHGOODS = 961,
    TCP_CMD_BANGHUI_UPSKILL = 20599,
    TCP_CMD_BANGHUI_YIJIANUPSKILL = 20600,
    TCP_CMD_DESTROY_BANGHUI = 315,
}
