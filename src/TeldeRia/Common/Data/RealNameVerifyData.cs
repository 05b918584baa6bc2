/*
 * Protobuf messages for a real-name verification request and its result.
 */
using ProtoBuf;

namespace TeldeRia.Common.Data
{
    [ProtoContract]
    public class RealNameVerifyData
    {
        /// <summary>
        /// Each ProtoMember number is the field's wire tag, so renumbering breaks exchange with
        /// already encoded data.
        /// </summary>
        [ProtoMember(1)]
        public int roleId = 0;
        [ProtoMember(2)]
        public string real_name = string.Empty;
        [ProtoMember(3)]
        public string id_card = string.Empty;

        [ProtoMember(4)]
        public string token = string.Empty;
        [ProtoMember(5)]
        public string serverName = string.Empty;
        [ProtoMember(6)]
        public string gameName = string.Empty;
    }
    [ProtoContract]
    public class RealNameVerifyResultData
    {
        /// <summary>
        /// Numeric fields default to 0 and strings to empty, not null, when unset.
        /// </summary>
        [ProtoMember(1)]
        public int state = 0;
        [ProtoMember(2)]
        public string code = string.Empty;
        [ProtoMember(3)]
        public string message = string.Empty;
        [ProtoMember(4)]
        public string resultStr = string.Empty;
        [ProtoMember(5)]
        public int result = 0;
    }
}
