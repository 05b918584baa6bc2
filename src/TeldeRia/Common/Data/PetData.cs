/*
 * Protobuf-net contracts for pets. PetSkillInfo describes one skill, and PetClientData holds a
 * pet's full attribute set. The response types wrap an int result with a PetClientData or
 * FetationPetData payload. FetationPetData repeats a subset of PetClientData's fields under
 * different tag numbers and names, so the two types are not interchangeable on the wire.
 * PetClientData can nest another PetClientData through ResetAptData.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace TeldeRia.Common.Data
{
    [ProtoContract]
    public class PetSkillInfo
    {
        /// <summary>
        /// 技能名称
        /// </summary>
        [ProtoMember(1)]
        public int SkillID;
        [ProtoMember(2)]
        /// <summary>
        /// 技能等级
        /// </summary>
        public int SkillLev;

        /// <summary>
        /// 技能图标
        /// </summary>
        [ProtoMember(3)]
        public int SkillIconID;

        /// <summary>
        /// 技能描述
        /// </summary>
        [ProtoMember(4)]
        public string SkillDesc;



    }
    /// <summary>
    /// Many members below carry no remarks. Their tag numbers, not their names, identify them on
    /// the wire.
    /// </summary>
    [ProtoContract]
    public class PetClientData
    {
        /// <summary>
        /// dbid
        /// </summary>
        [ProtoMember(1)]
        public int DbID;

        /// <summary>
        /// 宠物模型ID
        /// </summary>
        [ProtoMember(2)]
        public int ModelID;

        /// <summary>
        /// 宠物名称
        /// </summary>
        [ProtoMember(3)]
        public string PetName=string.Empty;

        /// <summary>
        /// 宠物类型 宝宝 神兽...
        /// </summary>
        [ProtoMember(4)]
        public int PetType;


        [ProtoMember(5)]
        /// <summary>
        /// 等级
        /// </summary>
        public int Level;

        /// <summary>
        /// Tags 6 to 9 carry four base stats. Tags 10 to 13 carry a matching _aptitude value for
        /// each of them, in the same order.
        /// </summary>
        [ProtoMember(6)] public int strength;
        [ProtoMember(7)] public int intelligence;
        [ProtoMember(8)] public int dexterity;
        [ProtoMember(9)] public int constitution;
        [ProtoMember(10)] public int strength_aptitude;
        [ProtoMember(11)] public int intelligence_aptitude;
        [ProtoMember(12)] public int dexterity_aptitude;
        [ProtoMember(13)] public int constitution_aptitude;
        /// <summary>
        /// growth (tag 14) and comprehend (tag 16) are doubles among ints. FetationPetData carries
        /// growth too, as its tag 16.
        /// </summary>
        [ProtoMember(14)] public double growth;
        [ProtoMember(15)] public int cultivation;
        [ProtoMember(16)] public double comprehend;
        [ProtoMember(17)] public int vitality;
        [ProtoMember(18)] public int lifetime;
        [ProtoMember(19)] public int quality;
        [ProtoMember(20)] public int gender;
        [ProtoMember(21)] public int stage;
        /// <summary>
        /// exp is the only long in this block, so it can hold values beyond int range.
        /// </summary>
        [ProtoMember(22)] public long exp;

        [ProtoMember(23)] /// <summary>
        /// 最小攻击
        /// </summary>
        public int MinAttack;

        [ProtoMember(24)] /// <summary>
        /// 最大攻击
        /// </summary>
        public int MaxAttack;

        [ProtoMember(25)] /// <summary>
        /// 防御
        /// </summary>
        public int Defense;

        [ProtoMember(26)] /// <summary>
        /// 法防
        /// </summary>
        public int MDefense;

        /// <summary>
        /// 生命
        /// </summary>
        [ProtoMember(27)]
        public int MaxHP;


        /// <summary>
        /// totalcombatforce and aptitude_lev also appear in FetationPetData, as its tags 4 and 5.
        /// </summary>
        [ProtoMember(28)]
        /// <summary>
        /// 战斗力
        /// </summary>
        public int totalcombatforce;

        [ProtoMember(29)]
        public double aptitude_lev;

        /// <summary>
        /// skills and LockSkills (tag 44) are plain int lists, and both are null on a new instance.
        /// </summary>
        [ProtoMember(30)]
        public List<int> skills;

        /// <summary>
        /// 来源描述
        /// </summary>
        [ProtoMember(31)]
        public string strSource = string.Empty;

        /// <summary>
        /// Tags 32 to 37 form PH and M/MH pairs, in the order Hit, Doge, Crit.
        /// </summary>
        [ProtoMember(32)]
        public int PHHit;
         [ProtoMember(33)]
        public int MHit;
        [ProtoMember(34)]
        public int PHDoge;
        [ProtoMember(35)]
        public int MHDoge;
        [ProtoMember(36)]
        public int PHCrit;
        [ProtoMember(37)]
        public int MHCrit;

        /// <summary>
        /// PetTemplateID and MythicalType (tag 41) are repeated in FetationPetData under its tags
        /// 17 and 13.
        /// </summary>
        [ProtoMember(38)]
        public int PetTemplateID; //宠物模版ID

        [ProtoMember(39)]
        public int charactertype;

        [ProtoMember(40)]
        public int IsInFetation;

        [ProtoMember(41)]
        public int MythicalType;   // 神兽类型

        [ProtoMember(42)]
        public int MaxVitality;  // 最大体力

        /// <summary>
        /// ResetAptData has the same type as the enclosing class, so one pet message can carry a
        /// second full pet snapshot. It is encoded as a nested message and stays null unless
        /// assigned.
        /// </summary>
        [ProtoMember(43)]
        public PetClientData ResetAptData;

        [ProtoMember(44)] //锁住的技能
        public List<int> LockSkills;
    }

    [ProtoContract]
    public class PetLevelUpResponse
    {
        [ProtoMember(1)]
        public int result;

        [ProtoMember(2)]
        public PetClientData PetData;
    }

    [ProtoContract]
    public class FetationPetData
    {
        /// <summary>
        /// FetationPetData uses snake_case names such as model_id and pet_lev for values that
        /// PetClientData names differently. Its two strings default to empty.
        /// </summary>
        [ProtoMember(1)]
        public int model_id;

        [ProtoMember(2)]
        public string pet_name = string.Empty;

        [ProtoMember(3)]
        public int pet_lev;

        [ProtoMember(4)]
        public int totalcombatforce;

        [ProtoMember(5)]
        public double aptitude_lev;

        [ProtoMember(6)]
        public int stage;

        [ProtoMember(7)]
        public int strength_aptitude;

        [ProtoMember(8)]
        public int intelligence_aptitude;

        [ProtoMember(9)]
        public int dexterity_aptitude;

        [ProtoMember(10)]
        public int constitution_aptitude;
        
        [ProtoMember(11)]
        public int gender;

        [ProtoMember(12)]
        public int main_pet_type;

        [ProtoMember(13)]
        public int MythicalType;   // 神兽类型
        
        [ProtoMember(14)]
        public int quality;

        [ProtoMember(15)]
        public string owner_name = string.Empty;

        [ProtoMember(16)]
        public double growth;

        [ProtoMember(17)]
        public int PetTemplateID; //宠物模版ID

    }

    [ProtoContract]
    public class FetationInviteRespData
    {
        /// <summary>
        /// invite_result is sent together with the FetationPetData in tar_data, which is null on a
        /// new instance.
        /// </summary>
        [ProtoMember(1)]
        public int invite_result;

        [ProtoMember(2)]
        public FetationPetData tar_data;
    }
    /// <summary>
    /// 洗髓回复
    /// </summary>
    [ProtoContract]
    public class PetResetAptGrowthResponse
    {
        /// <summary>
        /// PetResetAptGrowthResponse and PetSetAptGrowthResponse have the same shape, an int result
        /// plus a PetClientData, but they are separate contracts.
        /// </summary>
        [ProtoMember(1)]
        public int result;

        [ProtoMember(2)]
        public PetClientData aptResult;
    }

    [ProtoContract]
    public class PetSetAptGrowthResponse
    {
        [ProtoMember(1)]
        public int result;

        [ProtoMember(2)]
        public PetClientData petData;
    }
}
