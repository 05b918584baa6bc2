/*
 * Protobuf message types for mount data: MountData holds one owned mount's ids, unlock state and
 * times, and MountToClient wraps one MountData with an operation code.
 */
using System;
using ProtoBuf;
namespace TeldeRia.Common.Data
{
    [ProtoContract]
    public class MountData
    {
        //我方坐骑数据ID
        [ProtoMember(1)]
        public int DbID;
        //坐骑ID，坐骑配置表中的ID
        [ProtoMember(2)]
        public int MountID;
        //坐骑状态类型(0:不可用1:不可用没期限)
        [ProtoMember(3)]
        public int unlockType;
        //解锁时间(0为没解锁，-1为永久解锁)
        [ProtoMember(4)]
        public Int64 unlockTime;
        //功能生效时间
        [ProtoMember(5)]
        public Int64 effTime;
    }

    [ProtoContract]
    public class MountToClient
    {
        //操作码
        [ProtoMember(1)]
        public int ret;
        /// <summary>
        /// Tag 2 nests a full MountData message inside the reply.
        /// </summary>
        [ProtoMember(2)]
        public MountData mountData;
    }
}
