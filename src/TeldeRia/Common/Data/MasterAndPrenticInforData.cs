/*
 * Describes one role as a protobuf contract; the ProtoMember numbers, not the field names or
 * order, identify each field when serialized.
 */
using ProtoBuf;
namespace TeldeRia.Common.Data
{
	[ProtoContract]
	public class MasterAndPrenticInforData
	{
		[ProtoMember(1)]
		public int roleId;
		[ProtoMember(2)]
		public string name = string.Empty;
		[ProtoMember(3)]
		public int profession;
		[ProtoMember(4)]
		public int level;
		[ProtoMember(5)]
		public int sex;
		[ProtoMember(6)]
		public int amityValue;
		[ProtoMember(7)]
		public long leaveTime;
		[ProtoMember(8)]
		public int isMater;
		[ProtoMember(9)]
		public int fightValue;
	}
}
