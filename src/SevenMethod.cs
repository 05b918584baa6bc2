/// <summary>
/// 七日目标方法管理类
/// </summary>
public class SevenMethod
{
    /// <summary>
    /// 刷新领取状态
    /// </summary>
    public static string RefshRewardState = "RefshRewardState";
    /// <summary>
    /// 刷新激活状态
    /// </summary>
    public static string RefshOpenActive = "RefshOpenActive";
    /// <summary>
    /// 刷新七日惊喜宝箱
    /// </summary>
    public static string RefshSevenBox = "RefshSevenBox";
    /// <summary>
    /// 初始化
    /// </summary>
    public static string SevenTargetInit = "SevenTargetInit";
    /// <summary>
    /// 关闭钱包兑换4级rmb
    /// </summary>
    public static string CloseExchange4="CloseExchange4";
    /// <summary>
    /// 打开钱包
    /// </summary>
    public static string OpenWallet = "OpenWallet";
}
