using ProtoBuf;

namespace TeldeRia.Common.Data
{
    /// <summary>
    /// 请求免职
    /// </summary>
    [ProtoContract]
    public class TeamworkRevokeMgr
    {
        /// <summary>
        /// 操作者的ID
        /// </summary>
        [ProtoMember(1)]
        public int RoleID;
        /// <summary>
        /// 被免职者的ID
        /// </summary>
        [ProtoMember(2)]
        public int MgrRoleID;
        /// <summary>
        /// 被撤免职务类型
        /// </summary>
        [ProtoMember(3)]
        public int MgrType;
    }

    /// <summary>
    /// 免职返回
    /// </summary>
    [ProtoContract]
    public class TeamworkRevokeMgrReply
    {
        /// <summary>
        /// 错误码
        /// </summary>
        [ProtoMember(1)]
        public int ErrorCode;
        /// <summary>
        /// 操作者的ID
        /// </summary>
        [ProtoMember(2)]
        public int RoleID;
        /// <summary>
        /// 被免职者的ID
        /// </summary>
        [ProtoMember(3)]
        public int MgrRoleID;
        /// <summary>
        /// 被撤免职务类型
        /// </summary>
        [ProtoMember(4)]
        public int MgrType;
    }
}
