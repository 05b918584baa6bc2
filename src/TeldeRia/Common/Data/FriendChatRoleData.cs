/*
 * Protobuf record of one role in friend chat: id, name, level, occupation and sex, on tags 1–5.
 */
using ProtoBuf;

namespace TeldeRia.Common.Data
{
    [ProtoContract]
    public class FriendChatRoleData
    {
        [ProtoMember(1)]
        public int ID;
        [ProtoMember(2)]
        public string Name;
        [ProtoMember(3)]
        public int Level;
        [ProtoMember(4)]
        public int Occupation;
        [ProtoMember(5)]
        public int RoleSex;
    }
}
