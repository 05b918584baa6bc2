/*
 * Protobuf record of one master-apprentice news item, such as an apprentice level-up or a
 * graduation reward.
 */
using ProtoBuf;
using TeldeRia.Common;

namespace TeldeRia.Common.Data
{
    /// <summary>
    /// Description:师徒动态确认数据
    /// </summary>
    [ProtoContract]
    public class MasterPrenticNewsDataEx
    { 

        [ProtoMember(1)]
        public int ID;//拜师请求ID
        [ProtoMember(2)]
        public int roleId;//记录人id 
        /// <summary>
        /// SendName uses tag 4 and NewsType tag 3; the tags, not declaration order, fix the wire
        /// layout, so keep them when reordering fields.
        /// </summary>
        [ProtoMember(4)]
        public string SendName = string.Empty;//动态记录的角色名
        [ProtoMember(3)]
        public int NewsType;//动态类型
        [ProtoMember(5)]
        public int ApprenticeLevel;//徒弟升级的级别后
        [ProtoMember(6)]
        public int AwardMpValue;//出师给的师门值
        [ProtoMember(7)]
        public string masterReliveTime = string.Empty;//再次当师傅的时间
    }
}
