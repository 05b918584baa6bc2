/*
 * Protobuf-net description of one red packet: owner, content, type, state, counts and a list of
 * takers, with a constructor that lifts the slimmer RedPacketBaseSimple into this fuller form.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace TeldeRia.Common.Data
{
    [ProtoContract()]
    public class RedPacketBase
    {
        [ProtoMember(1)]
        public long dbID;
        [ProtoMember(2)]
        //比如水玉800个,他不受领取个数影响,现在一般是0或1
        //0 顶部 人人都可领取
        //1 顶部 46级以上 帮会等级5级
        public int secondType;
        [ProtoMember(3)]//1:发送成功  2:全部领取  3:人领完了    4:时间到期
        public int state;
        [ProtoMember(4)]
        public int sendNum;//总人数
        [ProtoMember(5)]
        public int sumNum;//可领取人总数
        [ProtoMember(6)]
        public int sycee;
        [ProtoMember(7)]
        public int robNum;//已经领取个数
        [ProtoMember(8)]
        public int residue;//总剩余水玉数
        [ProtoMember(9)]
        public int roleID;
        [ProtoMember(10)]
        public string roleName = string.Empty;
        [ProtoMember(11)]
        public string content = string.Empty;
        [ProtoMember(12)]
        public List<RedPacketMinRoleNoTime> robList = new List<RedPacketMinRoleNoTime>();

        /// <summary>
        /// canRob carries no ProtoMember tag, so protobuf-net neither writes nor reads it; a
        /// received object keeps the initializer value true unless set locally.
        /// </summary>
        public bool canRob = true;

        public RedPacketBase() { }

        /// <summary>
        /// Copies the eight fields the simple form has; sendNum, robNum and residue stay 0 and
        /// robList stays empty, so callers must fill those separately when they matter.
        /// </summary>
        public RedPacketBase(RedPacketBaseSimple rpbs)
        {
            content = rpbs.content;
            dbID = rpbs.dbID;
            roleID = rpbs.roleID;
            roleName = rpbs.roleName;
            secondType = rpbs.secondType;
            state = rpbs.state;
            sumNum = rpbs.sumNum;
            sycee = rpbs.sycee;
        }
    }
}
