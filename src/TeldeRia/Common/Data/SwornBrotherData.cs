using System.Collections.Generic;
using ProtoBuf;

namespace TeldeRia.Common.Data
{
    /// <summary>
    /// 结拜信息
    /// </summary>
    [ProtoContract]
    public class SwornBrotherData
    {
        /// <summary>
        /// 前缀
        /// </summary>
        [ProtoMember(1)]
        public string PrefixName = string.Empty;

        /// <summary>
        /// 后缀
        /// </summary>
        [ProtoMember(2)]
        public string SuffixName = string.Empty;

        /// <summary>
        /// 状态
        /// </summary>
        [ProtoMember(3)]
        public int State;

        /// <summary>
        /// 结拜成员列表
        /// </summary>
        [ProtoMember(4)]
        public List<SwornBrotherMemberData> SwornBrotherMemberList = new List<SwornBrotherMemberData>(5);
    }

    /// <summary>
    /// 结拜信息
    /// </summary>
    [ProtoContract]
    public class SwornBrotherOnlineData
    {
        /// <summary>
        /// 前缀
        /// </summary>
        [ProtoMember(1)]
        public string PerfixName = string.Empty;

        /// <summary>
        /// 后缀
        /// </summary>
        [ProtoMember(2)]
        public string SuffixName = string.Empty;

        /// <summary>
        /// 结拜成员数
        /// </summary>
        [ProtoMember(3)]
        public int MemberCount;

        /// <summary>
        /// Tag 4 sits between MemberCount and NameColor. Unlike SwornBrotherData, this class
        /// carries only a member count, not the member list. RoleBirthdayRank has no initializer,
        /// so it is null when no ranks are sent and must be checked before use.
        /// </summary>
        [ProtoMember(4)]
        public string PersonalName = string.Empty;

        /// <summary>
        /// 名字颜色
        /// </summary>
        [ProtoMember(5)]
        public int NameColor;
       
        /// <summary>
        /// 出生时间排序
        /// </summary>
        [ProtoMember(6)]
        public List<int> RoleBirthdayRank;
    }

    /// <summary>
    /// 结拜名字和颜色信息
    /// </summary>
    [ProtoContract]
    public class SwornBrotherMemberNameData
    {
        /// <summary>
        /// 角色ID
        /// </summary>
        [ProtoMember(1)]
        public int RoleID;

        /// <summary>
        /// 结拜名字
        /// </summary>
        [ProtoMember(2)]
        public string SwornBrotherName = string.Empty;

        ///<summary>
        ///结拜名字颜色
        ///</summary>
        [ProtoMember(3)]
        public int SwornBrotherNameColor;
    }
}
