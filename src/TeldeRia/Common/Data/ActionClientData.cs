/*
 * Protobuf message pairing a role ID (tag 1) with an ActionData (tag 2), which starts non-null.
 */
using System;
using ProtoBuf;

namespace TeldeRia.Common.Data
{
    /// <summary>
    /// 传入服务器端的角色动作的数据对象
    /// </summary>
    [ProtoContract]
    public class ActionClientData
    {
        [ProtoMember(1)]
        public int RoleID;

        [ProtoMember(2)]
        public ActionData Action = new ActionData();
    }
}
