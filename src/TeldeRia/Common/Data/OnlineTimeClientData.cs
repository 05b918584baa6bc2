/*
 * Holds an int id, a long start time and an int SurpTime.
 */
using ProtoBuf;

namespace TeldeRia.Common.Data
{
    [ProtoContract]
    public class OnlineTimeClientData
    {
        [ProtoMember(1)]
        public int ID;
        [ProtoMember(2)]
        public long StartTime;
        [ProtoMember(3)]
        public int SurpTime;
    }
}
