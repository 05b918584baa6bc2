using ProtoBuf;

namespace TeldeRia.Common.Data
{
    /// <summary>
    /// 设置组队目标
    /// </summary>
    [ProtoContract]
    public class TeamworkSetTargetReply
    {
        /// <summary>
        /// 错误码
        /// </summary>
        [ProtoMember(1)]
        public int ErrorCode;
        /// <summary>
        /// 目标类型
        /// </summary>
        [ProtoMember(2)]
        public int TargetType;

        //最低等级
        [ProtoMember(3)]
        public int MinLimitLevel;
        //最高等级
        [ProtoMember(4)]
        public int MaxLimitLevel;
        
    }
}
