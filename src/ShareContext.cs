/*
 * Carries what the share view needs when it opens: either the network event arguments from an
 * automatic trigger or a plain share text key.
 */
using UIFramework;
using TeldeRia.Network.EventSystem;
/// <summary>
/// Class ==> ShareContext
/// Desc ==> 分享数据处理
/// </summary>
public class ShareContext : BaseContext
{
    public NetworkEventArgs openArgs;
    public string ShareContent;

    public ShareContext(NetworkEventArgs e) : base(UIType.Share)
    {
        openArgs = e;
    }

    public ShareContext(string shareContent) : base(UIType.Share)
    {
        ShareContent = shareContent;
    }
}
