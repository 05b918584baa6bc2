/*
 * Describes a pet bubble: a pet id, a long start time, an int survival time, a title id and the
 * bubble text.
 */
using ProtoBuf;

namespace TeldeRia.Common.Data
{
    [ProtoContract]
    public class PetBubbleData
    {
        [ProtoMember(1)]
        public int PetID;
        [ProtoMember(2)]
        public long StartTime;
        [ProtoMember(3)]
        public int SurvivalTime;
        [ProtoMember(4)]
        public int TtileID;
        [ProtoMember(5)]
        public string m_BubbleText;
    }
}
