/*
 * Protobuf request message naming a single role by its id.
 */
using ProtoBuf;

namespace TeldeRia.Common.Data
{
    [ProtoContract]
    public class BreakThroughLevelReqData
    {
        [ProtoMember(1)]
        public int roleID;

        /// <summary>
        /// protobuf-net builds instances through this parameterless constructor when reading; the
        /// other one sets roleID directly.
        /// </summary>
        public BreakThroughLevelReqData()
        {
        }

        public BreakThroughLevelReqData(int roleID)
        {
            this.roleID = roleID;
        }
    }
}
