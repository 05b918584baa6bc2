/*
 * Protobuf pair of an effect id and its integer value.
 */
using ProtoBuf;

namespace TeldeRia.Common.Data
{
    [ProtoContract]
    public class BaseJewelAttr
    {
        [ProtoMember(1)]
        public int EffectId;
        [ProtoMember(2)]
        public int Value;
    }
}
