/// <summary>
/// Context that opens ChatView, carrying an m_IsShow flag that defaults to true.
/// </summary>
public class ChatContext : UIFramework.BaseContext {
    public bool m_IsShow = true;

    public ChatContext(bool isShow = true) : base(UIFramework.UIType.ChatView) {
        m_IsShow = isShow;
    }
}
