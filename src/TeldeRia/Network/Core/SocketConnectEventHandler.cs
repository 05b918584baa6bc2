namespace TeldeRia.Network.Core
{
    using TeldeRia.Network.EventSystem;

    /// <summary>
    /// Socket state events of a TCPNetworkManager (connect, send, receive, close).
    /// </summary>
    public delegate void SocketConnectEventHandler(object sender, NetworkEventArgs e);
}
