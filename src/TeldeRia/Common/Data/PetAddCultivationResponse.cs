/*
 * Pairs an int result with a nested PetClientData.
 */
using ProtoBuf;

namespace TeldeRia.Common.Data
{
    [ProtoContract]
    public class PetAddCultivationResponse
    {
        [ProtoMember(1)]
        public int result;
        [ProtoMember(2)]
        public PetClientData petData;
    }
}
