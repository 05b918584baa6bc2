/*
 * Holds one role's double-experience counters (bought, used, free claims), its start, suspend and
 * sustained times, and a state code, sent with protobuf tags 1 to 8.
 */
using ProtoBuf;

namespace TeldeRia.Common.Data
{
	[ProtoContract]
	public class DoubleExpData
	{
		[ProtoMember(1)]
		public int roleId;
		[ProtoMember(2)]
		public int buyNum;
		[ProtoMember(3)]
		public int useNum;
		[ProtoMember(4)]
		public int freeGetNum;
		[ProtoMember(5)]
		public long startTime;
		[ProtoMember(6)]
		public long suspendTime;
		[ProtoMember(7)]
		public long sustained;
		[ProtoMember(8)]
		public int nowState;
	}
}
