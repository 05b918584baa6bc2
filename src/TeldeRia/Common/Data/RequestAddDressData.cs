using System.Collections.Generic;
using ProtoBuf;

namespace TeldeRia.Common.Data
{
    /// <summary>
    /// FileName:RequestAddDressData
    /// Description:装扮数量请求结构
    /// Date:2013/5/8 20:24:39
    /// </summary>
    [ProtoContract]
    public class RequestAddDressData
    {
        [ProtoMember(1)]
        public int RoleID;//角色id
        /// <summary>
        /// Keyed by item id; per its comment, type 1 adds and 2 reduces.
        /// </summary>
        [ProtoMember(2)]
        public Dictionary<long, int> AddType = new Dictionary<long, int>();//客户端请求type=1添加（减少）type=2是减少 key id g 一个物品type
    }
}
