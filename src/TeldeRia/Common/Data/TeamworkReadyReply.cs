using System.Collections.Generic;
using ProtoBuf;

namespace TeldeRia.Common.Data
{
    /// <summary>
    /// 战术准备返回数据
    /// </summary>
    [ProtoContract]
    public class TeamworkReadyReply
    {
        /// <summary>
        /// 错误码
        /// </summary>
        [ProtoMember(1)]
        public int  ErrorCode;
        /// <summary>
        /// 战术准备角色列表
        /// </summary>
        [ProtoMember(2)]
        public List<int> ReadyRoleIDList;
        /// <summary>
        /// 准备状态
        /// </summary>
        [ProtoMember(3)]
        public int IsReady;
        /// <summary>
        /// 角色ID
        /// </summary>
        [ProtoMember(4)]
        public int RoleID; 
    }
}
