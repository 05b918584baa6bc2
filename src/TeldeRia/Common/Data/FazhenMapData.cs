/*
 * Protobuf contracts listing, for one source map code, its teleport gates, each gate ID paired
 * with a destination map code.
 */
using ProtoBuf;

namespace TeldeRia.Common.Data
{
	[ProtoContract]
	public class FazhenMapProtoData
	{
		[ProtoMember(1)]
		public int SrcMapCode;
		[ProtoMember(2)]
		public System.Collections.Generic.List<FazhenTelegateProtoData> listTelegate;
	}

	[ProtoContract]
	public class FazhenTelegateProtoData
	{
		[ProtoMember(1)]
		public int gateId;
		[ProtoMember(2)]
		public int DestMapCode;
	}
}
