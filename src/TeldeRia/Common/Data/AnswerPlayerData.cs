/*
 * Protobuf contract for one player's answer result; its wire tags run Rank 1, Name 2, Score 3.
 */
namespace TeldeRia.Common.Data
{
	[ProtoBuf.ProtoContract]
	public class AnswerPlayerData
	{
		[ProtoBuf.ProtoMember(2)]
		public string Name = string.Empty;
		[ProtoBuf.ProtoMember(1)]
		public int Rank;
		[ProtoBuf.ProtoMember(3)]
		public int Score;
	}
}
