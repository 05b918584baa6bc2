/*
 * Empty protobuf contract with no fields to serialize.
 */
using ProtoBuf;

namespace TeldeRia.Common.Data
{
    [ProtoContract]
    public class FuBenData
    {
    }
}
