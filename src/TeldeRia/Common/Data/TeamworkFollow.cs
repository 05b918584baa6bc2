using ProtoBuf;

namespace TeldeRia.Common.Data
{
    /// <summary>
    /// Tags 1 and 2 are the wire contract; keep them when renaming.
    /// </summary>
    [ProtoContract]
    /// <summary>
    /// 跟随组队
    /// </summary>
    public class TeamworkFollow
    {
        /// <summary>
        /// 请求者的ID
        /// </summary>
        [ProtoMember(1)]
        public int RoleID;
        /// <summary>
        /// 跟随状态
        /// </summary>
        [ProtoMember(2)]
        public int FollowState;
    }
}
