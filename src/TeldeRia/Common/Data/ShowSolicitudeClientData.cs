/*
 * Protobuf message that describes another role for display: a record id, that role's id,
 * occupation, sex, name and level.
 */
using ProtoBuf;

namespace TeldeRia.Common.Data
{
    [ProtoContract]
    public class ShowSolicitudeClientData
    {
        [ProtoMember(1)]
        public int DbID;
        [ProtoMember(2)]
        public int OtherRoleID;
        [ProtoMember(3)]
        public int occupationId;
        [ProtoMember(4)]
        public int sex;
        [ProtoMember(5)]
        public string otherName;
        [ProtoMember(6)]
        public int otherLevel;
    }
}
