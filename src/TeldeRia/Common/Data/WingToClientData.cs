/*
 * Protobuf reply carrying an operation code, a role id and a nested WingData message.
 */
using ProtoBuf;

namespace TeldeRia.Common.Data
{
    [ProtoContract]
    public class WingToClientData
    {
        /// <summary>0成功其他操作码</summary> 
        [ProtoMember(1)]
        public int ret;
        /// <summary>角色ID</summary> 
        [ProtoMember(2)]
        public int roleid;
        /// <summary>翅膀相关信息</summary> 
        [ProtoMember(3)]
        public WingData WingData;
    }
}
