/*
 * Pairs an int id with an int petcent value.
 */
using ProtoBuf;

namespace TeldeRia.Common.Data
{
    [ProtoContract]
    public class PetProbData
    {
        [ProtoMember(1)]
        public int id;
        [ProtoMember(2)]
        public int petcent;
    }
}
