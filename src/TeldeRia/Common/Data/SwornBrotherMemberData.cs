using ProtoBuf;

namespace TeldeRia.Common.Data
{
    /// <summary>
    /// 结拜成员数据
    /// </summary>
    [ProtoContract]
    public class SwornBrotherMemberData
    {
        /// <summary>
        /// 角色ID
        /// </summary>
        [ProtoMember(1)]
        public int RoleID;

        /// <summary>
        /// 名字
        /// </summary>
        [ProtoMember(2)]
        public string RoleName = string.Empty;

        /// <summary>
        /// 职业
        /// </summary>
        [ProtoMember(3)]
        public int Occupation;

        /// <summary>
        /// 头像
        /// </summary>
        [ProtoMember(4)]
        public int RolePic;

        /// <summary>
        /// 出生时间排名
        /// </summary>
        [ProtoMember(5)]
        public int BirthDayRank;

        /// <summary>
        /// 0为未确认,1为已确认
        /// </summary>
        [ProtoMember(6)]
        public int Confirm;

        /// <summary>
        /// 性别
        /// </summary>
        [ProtoMember(7)]
        public int RoleSex;
    }
}
