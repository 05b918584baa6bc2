/*
 * Protobuf message from server to client describing a role's master-apprentice state: whether the
 * feature is open, whether the role accepts apprentices, and its relation records.
 */
using System.Collections.Generic;
using ProtoBuf;
using TeldeRia.Common;

namespace TeldeRia.Common.Data
{
    /// <summary>
    /// Description:拜师传承数据服务器到客户端的结构
    /// </summary>
    [ProtoContract]
    public class InitMasterAndPrenticData
    {
        [ProtoMember(1)]
        public int roleId;//主角id
        [ProtoMember(2)]
        public int SeverState;//拜师服务器开放状态1：开放，0：关闭。
        [ProtoMember(3)]
        public int acceptApprentice;//是否收徒0：否，1：是
        /// <summary>
        /// member has no initializer, so it is null until a list is assigned.
        /// </summary>
        [ProtoMember(4)]
        public List<MasterAndPrenticInforData> member;//关系数据
        [ProtoMember(5)]
        public int intoWorldNum;
    }
}
