/*
 * Protobuf-net contracts for a news list sent to the client: SpaceNewsClientData pairs a result
 * code with the records, and each NewsRecordClientData holds one role's entry.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace TeldeRia.Common.Data
{
    [ProtoContract]
    public class SpaceNewsClientData
    {
        /// <summary>
        /// 返回
        /// </summary>
        [ProtoMember(1)]
        public int Ret;

        /// <summary>
        /// A new object starts with an empty list rather than null.
        /// </summary>
        [ProtoMember(2)]
        public List<NewsRecordClientData> newsRecordList = new List<NewsRecordClientData>();
    }

    [ProtoContract]
    public class NewsRecordClientData
    {
        /// <summary>
        /// 角色ID
        /// </summary>
        [ProtoMember(1)]
        public int RoleID;

        /// <summary>
        /// 角色名字
        /// </summary>
        [ProtoMember(2)]
        public string RoleName = String.Empty;

        /// <summary>
        /// 角色等级
        /// </summary>
        [ProtoMember(3)]
        public int Level;

        /// <summary>
        /// 职业
        /// </summary>
        [ProtoMember(4)]
        public int Occupation;

        /// <summary>
        /// 性别
        /// </summary>
        [ProtoMember(8)]
        public int Sex;

        /// <summary>
        /// 新闻类型
        /// </summary>
        [ProtoMember(5)]
        public int NewsType;

        /// <summary>
        /// 新闻标题
        /// </summary>
        [ProtoMember(6)]
        public string NewsTitle = String.Empty;

        /// <summary>
        /// Wire identity comes from the ProtoMember numbers, not declaration order: Sex is declared
        /// earlier but uses tag 8, after Time's 7, so renumbering any field breaks peers built
        /// against these tags.
        /// </summary>
        [ProtoMember(7)]
        public long Time;
    }
}
