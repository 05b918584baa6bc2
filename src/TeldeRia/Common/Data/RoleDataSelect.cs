using System;
using System.Collections.Generic;
using ProtoBuf;

namespace TeldeRia.Common.Data
{
    /// <summary>
    /// 向客户端初始化角色数据（角色选择界面）
    /// </summary>
    [ProtoContract]
    public class RoleDataSelect
    {
        /// <summary>
        /// 角色ID
        /// </summary>
        [ProtoMember(1)]
        public Int32 RoleID;

        /// <summary>
        /// 角色名字
        /// </summary>
        [ProtoMember(2)]
        public string RoleName = string.Empty;

        /// <summary>
        /// 角色性别
        /// </summary>
        [ProtoMember(3)]
        public Int32 RoleSex;

        /// <summary>
        /// 等级
        /// </summary>
        [ProtoMember(5)]
        public Int32 Level = 1;

        /// <summary>
        /// 职业
        /// </summary>
        [ProtoMember(4)]
        public Int32 Occupation;

        /// <summary>
        /// 其他称呼
        /// </summary>
        [ProtoMember(7)]
        public string OtherName = string.Empty;

        /// <summary>
        /// 帮会
        /// </summary>
        [ProtoMember(6)]
        public Int32 Faction;

        /// <summary>
        /// 配偶
        /// </summary>
        [ProtoMember(10)]
        public string SpouseName = string.Empty;

        /// <summary>
        /// 神翼数据
        /// </summary>
        [ProtoMember(8)]
        public WingData MyWingData;

        /// <summary>
        /// 战斗数值
        /// </summary>
        [ProtoMember(9)]
        public Int32 CombatForce;

        /// <summary>
        /// 道法卡片集合，名字和Pos
        /// </summary>
        [ProtoMember(11)]
        public Int32 MagicKa;

        /// <summary>
        /// 修炼经验
        /// </summary>
        [ProtoMember(12)]
        public Int32 Parctice;

        /// <summary>
        /// 帮会名称
        /// </summary>
        [ProtoMember(13)]
        public string BhName = string.Empty;

        /// <summary>
        /// 组队人数
        /// </summary>
        [ProtoMember(14)]
        public Int32 TeamRidCount;

        /// <summary>
        /// 坐骑数据
        /// </summary>
        [ProtoMember(15)]
        public MountData MountData;

        /// <summary>
        /// 技能数据的集合
        /// </summary>
        [ProtoMember(16)]
        public List<SkillData> SkillDataList;

        /// <summary>
        /// 科技数据的集合
        /// 当前模板编号为key
        /// </summary>
        [ProtoMember(17)]
        public Dictionary<int, SkillEquipData> SkillEquipList;

        /// <summary>
        /// 装备背包中的装备物品集合
        /// </summary>
        [ProtoMember(18)]
        public List<GoodsData> GoodsDataList;

        /// <summary>
        /// 装备属性集合
        /// </summary>
        [ProtoMember(19)]
        public EquipPropsData roleProp = new EquipPropsData();

        /// <summary>
        /// 帮会技能集合
        /// </summary>
        [ProtoMember(20)]
        public List<RoleBangHuiSkillItemData> BHSkillData;

        /// <summary>
        /// 是否在线
        /// </summary>
        [ProtoMember(21)]
        public Int32 IsOnLine;

        /// <summary>
        /// 时装集合
        /// </summary>
        [ProtoMember(22)]
        public List<GoodsData> DressList;

        /// <summary>
        /// 时装显示集合
        /// </summary>
        [ProtoMember(23)]
        public List<int> DressShowList;

        /// <summary>
        /// 宠物
        /// </summary>         
        [ProtoMember(24)]
        public List<PetClientData> PetClientList;


        /// <summary>
        /// 当前出战的法宝
        /// </summary>
        [ProtoMember(25)]
        public int FabaoIndex;

        /// <summary>
        /// 法宝属性集
        /// </summary>
        [ProtoMember(26)]
        public string FabaoSetAttr = string.Empty;

        /// <summary>
        /// 出战宠物DBID--注意8027之前的 跳转地图才会改变记录
        /// </summary>
        [ProtoMember(27)] 
        public int PetDbID = -1;
        
        /// <summary>
        /// 角色脸型ID
        /// </summary>
        [ProtoMember(28)] 
        public string FaceKey = string.Empty;
        
        /// <summary>
        /// Tag 29 is the highest in this contract; a new field needs an unused tag, whatever its
        /// position. protobuf-net writes no zero value, and the constructor's initializers run
        /// before reading. So Level (1) and PetDbID (-1) come back as 1 and -1 when the sender sets
        /// them to 0. Lists and the dictionary without an initializer stay null when nothing is
        /// sent, so read SkillDataList, GoodsDataList, DressList, PetClientList and SkillEquipList
        /// with a null check. MyWingData and MountData are also null when absent, while roleProp
        /// always starts as an empty EquipPropsData.
        /// </summary>
        [ProtoMember(29)] 
        public int PrefabFaceID;
    }
}
