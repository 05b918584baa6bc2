/*
 * Protobuf-net message describing a reward payment: role, pay type, amount, expiration time and an
 * ID.
 */
using ProtoBuf;

namespace TeldeRia.Common.Data
{
    [ProtoContract()]
    public class RewardReleasePayData
    {
        [ProtoMember(1)]
        public int RoleID;

        [ProtoMember(2)]
        public int PayType;

        [ProtoMember(3)]
        public int PayNum;

        [ProtoMember(4)]
        public int ExpirationTime;

        [ProtoMember(5)]
        public int ID;//大于0代表在修改悬赏;
    }
}
