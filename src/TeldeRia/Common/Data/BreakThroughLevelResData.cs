/*
 * Protobuf reply holding nextID; GameGlobalData keeps one as currentBreakThroughLevelResData.
 */
using ProtoBuf;

namespace TeldeRia.Common.Data
{
    [ProtoContract]
    public class BreakThroughLevelResData
    {
        [ProtoMember(1)]
        public int nextID;
    }
}
