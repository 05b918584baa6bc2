using ProtoBuf;

namespace TeldeRia.Common.Data
{
    /// <summary>
    /// Snapshot of one team member's state. Tags 1 to 20 must match the server, and changing a
    /// number or a field's type makes the other side misread it. Flags such as OnlineState,
    /// FallowState, IsKeyGoods and IsMount travel as ints, so compare them with numbers, not
    /// booleans. RoleName has no initializer and stays null when the server omits it; omitted int
    /// fields read 0.
    /// </summary>
    [ProtoContract]
    public class TeamDataRefresh
    {
        /// <summary>
        /// 角色id
        /// </summary>
        [ProtoMember(1)]
        public int RoleID;
        /// <summary>
        /// 名字
        /// </summary>
        [ProtoMember(2)]
        public string RoleName;
        /// <summary>
        /// 性别
        /// </summary>
        [ProtoMember(3)]
        public int RoleSex;
        /// <summary>
        /// 等级
        /// </summary>
        [ProtoMember(4)]
        public int Level;
        /// <summary>
        /// 职业
        /// </summary>
        [ProtoMember(5)]
        public int Occupation;
        /// <summary>
        /// 头像图片
        /// </summary>
        [ProtoMember(6)]
        public int RolePic;
        /// <summary>
        /// 地图编号
        /// </summary>
        [ProtoMember(7)]
        public int MapCode;
        /// <summary>
        /// 是否在线
        /// </summary>
        [ProtoMember(8)]
        public int OnlineState;
        /// <summary>
        /// 最大生命值
        /// </summary>
        [ProtoMember(9)]
        public int MaxLifeV;
        /// <summary>
        /// 当前生命值
        /// </summary>
        [ProtoMember(10)]
        public int CurrentLifeV;
        /// <summary>
        /// 最大魔法值
        /// </summary>
        [ProtoMember(11)]
        public int MaxMagicV;
        /// <summary>
        /// 当前魔法值 
        /// </summary>
        [ProtoMember(12)]
        public int CurrentMagicV;
        /// <summary>
        /// 坐标点
        /// </summary>
        [ProtoMember(13)]
        public int PosX;
        /// <summary>
        /// 坐标点
        /// </summary>
        [ProtoMember(14)]
        public int PosY;
        /// <summary>
        /// 跟随状态  true为可以,false为不可以
        /// </summary>
        [ProtoMember(15)]
        public int FallowState;
        /// <summary>
        /// 是否有关键物品 1为有,0为没有
        /// </summary>
        [ProtoMember(16)]
        public int IsKeyGoods;
        /// <summary>
        /// 副本地图ID
        /// </summary>
        [ProtoMember(17)]
        public int CopyMapID;
        /// <summary>
        /// 线路ID
        /// </summary>
        [ProtoMember(18)]
        public int LineID;
        /// <summary>
        /// 骑乘状态
        /// </summary>
        [ProtoMember(19)]
        public int IsMount;
        /// <summary>
        /// 骑乘状态
        /// </summary>
        [ProtoMember(20)]
        public int SeatFunctionID;
    }
}
