/*
 * Pairs an int Ret with a nested OnlineTimeClientData.
 */
using ProtoBuf;

namespace TeldeRia.Common.Data
{
    [ProtoContract]
    public class OnlineTimeRetData
    {
        [ProtoMember(1)]
        public int Ret;
        [ProtoMember(2)]
        public OnlineTimeClientData NewOnlineTime;
    }
}
