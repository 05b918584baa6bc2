/*
 * Protobuf record of one role's entry for the merged-server PK king event: identity, zone and a
 * 0/1 sign-up flag.
 */
using ProtoBuf;

namespace TeldeRia.Common.Data
{
    /// <summary>
    /// 活动通道数据结构
    /// </summary>
    /// 合服pk王之王数据结构
    [ProtoContract]
    public class HeFuPKKingData
    {
        [ProtoMember(1)]
        public int RoleID;//角色id
        /// <summary>
        /// RoleName starts as an empty string rather than null.
        /// </summary>
        [ProtoMember(2)]
        public string RoleName = string.Empty;//角色名
        [ProtoMember(3)]
        public int ZoneID;//所在区
        [ProtoMember(4)]
        public int State;//状态0：未报名，1：已报名
    }
}
