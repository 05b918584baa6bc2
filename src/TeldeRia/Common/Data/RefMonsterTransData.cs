/*
 * Protobuf-net reply holding only an integer result code, Ret.
 */
using ProtoBuf;

namespace TeldeRia.Common.Data
{
    [ProtoContract()]
    public class RefMonsterTransData
    {
		[ProtoMember(1)]
		public int Ret;

    }
}
