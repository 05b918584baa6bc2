using System.Collections.Generic;
using System.Net.NetworkInformation;
using ProtoBuf;

namespace TeldeRia.Common.Data
{
    /// <summary>
    /// 精灵体技攻击通知数据
    /// </summary>
    [ProtoContract]
    public class SpriteSkillDamageData
    {
        /// <summary>
        /// 攻击者ID
        /// </summary>
        [ProtoMember(1)]
        public int attacker;
        /// <summary>
        /// 技能ID
        /// </summary>
        [ProtoMember(2)]
        public int skillId;
        /// <summary>
        /// 列表
        /// </summary>
        [ProtoMember(3)]
        public List<DamageTarget> enemyList;


        /// <summary>
        /// Ids of the impacts this skill raises. Like enemyList it has no initializer, so it stays
        /// null when the message carries no entries. Check both for null before iterating.
        /// </summary>
        [ProtoMember(4)]
        public List<int> impactIdList;
        
        /// <summary>
        /// 技能对应符石属性
        /// </summary>
        [ProtoMember(5, IsRequired = true)]
        public int JewelAttribute = -1;//默认值 -1
    }

    /// <summary>
    /// 目标
    /// </summary>
    [ProtoContract]
    public class DamageTarget
    {
        /// <summary>
        /// ID
        /// </summary>
        [ProtoMember(1)]
        public int id;
        /// <summary>
        /// 伤害值
        /// </summary>
        [ProtoMember(2)]
        public int damage;
        /// <summary>
        /// 伤害类型,0为普通伤害,1为普通护体罡气，2灵根护体罡气
        /// </summary>
        [ProtoMember(3)]
        public int demageType;
        /// <summary>
        /// 防御后的剩余血量
        /// </summary>
        [ProtoMember(4)]
        public int currLive;
        /// <summary>
        /// 自动寻敌后的x坐标
        /// </summary>
        [ProtoMember(5)]
        public int posX;
        /// <summary>
        /// 自动寻敌后的y坐标
        /// </summary>
        [ProtoMember(6)]
        public int posY;
        /// <summary>
        /// 是否执行阶段特效 0:不执行  1:执行
        /// </summary>
        [ProtoMember(7)]
        public int IsEffect;
    }

    /// <summary>
    /// Element of SpriteSkillImpactData.enemyList: a target id and its position, with no damage
    /// figures, unlike DamageTarget.
    /// </summary>
    [ProtoContract]
    public class ImpactTarget
    {
        [ProtoMember(1)]
        public int id;
        [ProtoMember(2)]
        public int posX;
        [ProtoMember(3)]
        public int posY;
    }
}
