/*
 * Declares an empty TCPNetworkProtocolHandle class in the client network namespace.
 */
using TeldeRia.Client.Network;
namespace TeldeRia.Client.Network
{
    public class TCPNetworkProtocolHandle
    {
    }
}
