/*
 * Provides the singleton game network manager, which hands out its TCP network manager on request.
 */
using TeldeRia.Client.Kernel;
using TeldeRia.Network.Core;

public partial class GameNetworkManager : Singleton<GameNetworkManager>, IGameNetworkManager
{
    public GameNetworkManager()
    {
    }

    public TCPNetworkManager TcpClient()
    {
        return tcpClient;
    }
}
