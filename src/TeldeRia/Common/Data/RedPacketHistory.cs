/*
 * Protobuf-net summary of one role's red packet activity: how many packets and how much was taken
 * and sent, plus a list of RedPacketMinRole entries that starts empty.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace TeldeRia.Common.Data
{
    #region 仅仅客服端使用
    [ProtoContract()]
    public class RedPacketHistory
    {
        [ProtoMember(1)]
        public int roleID;//自己的角色id
        [ProtoMember(2)]
        public int robNum;//抢了多少个对方的红包总数
        [ProtoMember(3)]
        public int robSum;//抢了多少对方水玉总数
        [ProtoMember(4)]
        public int sendNum;//发了多少个红包(被抢的剩余部分不为0也算发过一个红包)
        [ProtoMember(5)]
        public int sendSum;//发了多少水玉(剩余部分不为0也算)
        [ProtoMember(6)]
        public List<RedPacketMinRole> redList = new List<RedPacketMinRole>();
    }
    #endregion
}
