/*
 * Protobuf record of one ranking entry: a user ID held as a string, rank position, rank time,
 * score, and the name and zone of the highest-level role.
 */
using ProtoBuf;
using TeldeRia.Common;

namespace TeldeRia.Common.Data
{
    [ProtoContract]
    public class InputKingPaiHangData
    {
        [ProtoMember(1)]
        public string UserID;//角色id
        [ProtoMember(2)]
        public int PaiHang;//排行第几
        [ProtoMember(3)]
        public string PaiHangTime = string.Empty;//排行时间
        [ProtoMember(4)]
        public int PaiHangValue;//排行积分
        [ProtoMember(5)]
        public string MaxLevelRoleName = string.Empty;//最高进度组合
        /// <summary>
        /// Defaults to zone 1, not 0, when never assigned.
        /// </summary>
        [ProtoMember(6)]
        public int MaxLevelRoleZoneID = 1;//最高进度组合
    }

}
