/*
 * Returns an int result together with two PetClientData objects, FromPet and ToPet, under separate
 * tags.
 */
using ProtoBuf;

namespace TeldeRia.Common.Data
{
    [ProtoContract]
    public class PetSkillTransferResponse
    {
        [ProtoMember(1)]
        public int result;
        [ProtoMember(2)]
        public PetClientData FromPet;
        [ProtoMember(3)]
        public PetClientData ToPet;
    }
}
