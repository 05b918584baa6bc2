// Server replies the ancient battle score view listens for: each answers the request sent with the same command id (GameNetworkManager.GetAncientBattleScore / GetDoubleAward).
public enum ServerMessageType
{
    PALAEOID_COMPETE_INFO_RESULT = 1259,
    PALAEOID_DOUBLE_POINT_RESULT = 1260
}
