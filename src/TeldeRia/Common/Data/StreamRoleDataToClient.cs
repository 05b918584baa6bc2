using System;
using ProtoBuf;

namespace TeldeRia.Common.Data
{
    /// <summary>
    /// 向客户端初始化角色数据
    /// </summary>
    [ProtoContract]
    public class StreamRoleDataToClient
    {
        /// <summary>
        /// 返回
        /// </summary>
        [ProtoMember(1)]
        public Int32 Ret;

        /// <summary>
        /// Starts as an empty RoleOlineData, so olineData is never null here even when the reply
        /// omits it.
        /// </summary>
        [ProtoMember(2)]
        public RoleOlineData olineData = new RoleOlineData();

        [ProtoMember(3)] 
        public Int32 Type;
    }

    /// <summary>
    /// Tags do not follow declaration order: Name is 3 and Level 2, and IsRemove is 16 but sits
    /// before 11. Only the numbers fix the wire layout, so keep them when moving fields.
    /// </summary>
    [ProtoContract]
    public class RoleOlineData
    {
        /// <summary>
        /// 角色ID
        /// </summary>
        [ProtoMember(1)]
        public Int32 RoleID;

        /// <summary>
        /// 角色名字
        /// </summary>
        [ProtoMember(3)]
        public string Name = string.Empty;

        /// <summary>
        /// 等级
        /// </summary>
        [ProtoMember(2)]
        public Int32 Level;

        /// <summary>
        /// 职业
        /// </summary>
        [ProtoMember(4)]
        public Int32 Occupation;

        /// <summary>
        /// 邦会名称
        /// </summary>
        [ProtoMember(5)]
        public string BhName = string.Empty;

        /// <summary>
        /// 称号
        /// </summary>
        [ProtoMember(6)]
        public string Title = string.Empty;

        /// <summary>
        /// 道法卡片集合，名字和Pos
        /// </summary>
        [ProtoMember(7)]
        public Int32 MagicKa;

        /// <summary>
        /// 修炼经验
        /// </summary>
        [ProtoMember(8)]
        public Int32 Practice;

        /// <summary>
        /// 组队人数
        /// </summary>
        [ProtoMember(9)]
        public Int32 TeamRidCount;

        /// <summary>
        /// 配偶
        /// </summary>
        [ProtoMember(10)]
        public string Spouse = string.Empty;

        /// <summary>
        /// Tag 16 is the highest used in this contract; a new member needs a tag not yet taken.
        /// </summary>
        [ProtoMember(16)]
        public Int32 IsRemove;

        /// <summary>
        /// 是否是好友
        /// </summary>
        [ProtoMember(11)]
        public Int32 IsFrend;

        /// <summary>
        /// 是否是黑名单
        /// </summary>
        [ProtoMember(12)]
        public Int32 IsBlack;

        [ProtoMember(13)]
        public int FrtiendDbID;

        /// <summary>
        /// 帮会职位
        /// </summary>
        [ProtoMember(14)]
        public int SocietyPost;

        /// <summary>
        /// 性别
        /// </summary>
        [ProtoMember(15)]
        public int RoleSex;
    }
}
