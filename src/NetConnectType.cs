// The network the device is on (UISettingTool.GetNetConnectType).
public enum NetConnectType
{
    NONET,
    WIFI,
    MOBILE
}
