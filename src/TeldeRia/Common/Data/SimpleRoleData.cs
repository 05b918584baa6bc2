/*
 * Carries a role's id, name, level, profession and sex as a protobuf-net message.
 */
using ProtoBuf;

namespace TeldeRia.Common.Data
{
    [ProtoContract]
    public class SimpleRoleData
    {
        /// <summary>
        /// Tag numbers, not field names, identify values when serialized, so renumbering breaks
        /// existing data.
        /// </summary>
        [ProtoMember(1)]
        public int roleId;
        [ProtoMember(2)]
        public string name = string.Empty;
        [ProtoMember(3)]
        public int level;
        [ProtoMember(4)]
        public int profession;
        [ProtoMember(5)]
        public int sex;
    }
}
