/*
 * Turns the local player's role data, or a supplied other role's data, into numbers, display
 * strings, localized attribute labels and combat-power scores, and also keeps static friend, guild
 * and chat state plus change events for the UI. Every lookup is keyed by the Type enum: GetDouble
 * reads a role and its EquipPropsData, GetInt and GetStr build on it, and GetLong returns
 * currencies and experience as long values. The combat-power helpers multiply per-unit weights
 * from the ConfigFightingmark table, obtained through GetUnityAttriputeFightPoint, by attribute
 * amounts taken from equipment, occupation tables, skills and guild buffs, then truncate the total
 * to int. All state is static and shared for the whole process; InitBaseInfo resets the social
 * fields, and the Refresh methods raise their events only when a handler is attached.
 */
using DG.Tweening;
using TeldeRia.Common.Config;
using TeldeRia.Common.Data;
using TeldeRia.Common.Enum;
using TeldeRia.Common.Manager;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Being a static class, every field and event below is process-wide and shared by all callers;
/// InitBaseInfo resets only the social and guild fields, not the currency, lucky or online-time
/// fields.
/// </summary>
public static class PlayerInfo
{
    /// <summary>
    /// Attribute keys shared by GetDouble, GetStr, GetStrName and the combat-power code. The values
    /// are explicit, so new keys must take unused numbers, and not every switch handles every key:
    /// a key without a case in GetDouble is logged and read as 0.
    /// </summary>
    public enum Type
    {
        /// <summary>
        /// Sentinel returned by GetProAgileProType, GetProBufferType, GetExtPropIndexesBaseEquip
        /// and the element mappers when an id has no match; GetUnityAttriputeFightPoint has no case
        /// for it, so such an attribute logs an error and weighs 0.
        /// </summary>
        Nono = -1,
        ID = 0,
        Name = 1,
        Level = 2,
        RebirthCount = 3,
        Occupation = 4,
        TitleName = 5,
        Exp = 6,
        MaxExp = 7,
        /// <summary>
        /// Money1 to Money4 map in GetLong and GetDouble to the role fields Money1, YinLiang, Gold
        /// and UserMoney respectively, so after Money1 the key number does not match a field name.
        /// </summary>
        Money1 = 8,     // 绑钻
        Money2 = 9,     // 金币
        Money3 = 10,    // 钻石
        Money4 = 11,    // 人民币
        Lolipop = 12,       // 棒棒糖
        BangGong = 13,      // 帮贡
        ArenaIntegral = 14,     // 竞技场积分
        MasterPoint = 15,   // 师徒值
        PkPoint = 16,       // PK值
        AncientIntegral = 17,       // 上古战场积分
        Hp = 18,
        MaxHp = 19,
        EquipGrade = 20,    // 装备评分属性
        Mp = 21,
        MaxMp = 22,
        HpRecover = 23,
        MpRecover = 24,
        STR = 25,
        INT = 26,
        DEX = 27,
        VIT = 28,
        Xiuwei = 29,
        Xiulian = 30,
        Lucky = 31,
        MoveSpeed = 32,
        TempSTR = 33,
        TempINT = 34,
        TempDEX = 35,
        TempVIT = 36,
        pAttack = 37,
        pMinAttack = 38,
        pMaxAttack = 39,
        /// <summary>
        /// The four attack-percent keys have no field in GetDouble; they come only from
        /// GetProAgileProType and are scored in GetFightPoint_EquipProperty as a percentage of the
        /// item's own matching base attack value.
        /// </summary>
        pMinAttackPercent = 40,
        pMaxAttackPercent = 41,
        pDefense = 42,
        pHit = 43,
        pCrit = 44,
        pCritDamage = 45,
        pCritResistance = 46,
        pCritResistanceDatage = 47,
        pDodge = 48,
        pReduceDamage = 49,
        mAttack = 50,
        mMinAttack = 51,
        mMaxAttack = 52,
        mMinAttackPercent = 53,
        mMaxAttackPercent = 54,
        mDefense = 55,
        mHit = 56,
        mCrit = 57,
        mCritDamage = 58,
        mCritResistance = 59,
        mCritResistanceDatage = 60,
        mDodge = 61,
        mReduceDamage = 62,
        allReduceDamage = 63,
        Stun = 64,
        Freeze = 65,
        Slowdown = 66,
        Sleep = 67,
        StunResistance = 68,
        FreezeResistance = 69,
        SlowdownResistance = 70,
        SleepResistance = 71,
        Fire = 72,
        Lightning = 73,
        Wind = 74,
        Ice = 75,
        Drug = 76,
        FireResistance = 77,
        LightningResistance = 78,
        WindResistance = 79,
        IceResistance = 80,
        DrugResistance = 81,
        AllResistance = 82,
        ReflectPercent = 83,
        ReflectDamage = 84,
        SkillLevelUp = 85,
        SkillLevelUp1 = 86,
        SkillLevelUp2 = 87,
        SkillLevelUp3 = 88,
        /// <summary>
        /// Scored in GetFightPoint_EquipProperty as vale percent of the item's whole base-property
        /// score from GetFightPoint_EquipBase.
        /// </summary>
        BassProUpPercent = 89,
        /// <summary>
        /// Its weight in GetUnityAttriputeFightPoint is MaxHP times the per-Hp weight, so an
        /// equipment entry's stored value is multiplied by the role's whole Hp contribution.
        /// </summary>
        HpUpPercent = 90,
        DamageUpPercent = 91,
        ActivityValue = 92,      // 活跃度
        PetQuality = 93,
        PetStage = 94,
        PetSexMale = 95,
        PetSexFemale = 96,
        PetCharacter = 97,
        PetAptitue = 98,
        PetGrowth = 99,
        PetAttack = 100,
        PetMAttack = 101,
        PetLife = 102,
        PetCultivation = 103,
        PetComprehend = 104,
        PetDefense = 105,
        PetMDefense = 106,
        PetCarryLev = 107,
        PetExp = 108,
        PetEnergy = 109,
        PetLifeTime = 110,
        PetStrengthAptitue = 111,
        PetIntelligenceAptitue = 112,
        PetDexterityAptitue = 113,
        /// <summary>
        /// The three strong-control keys are reached from guild buffs through GetProBufferType and
        /// have combat-power weights only; GetDouble and GetStr have no case for them.
        /// </summary>
        PetConstitutionAptitue = 114,
        PetStrength = 115,
        PetIntelligence = 116,
        /// <summary>
        /// The De and Reinf keys read the matching roleProp fields in GetDouble and are shown as
        /// integers by GetStr; their GetStrName labels are distinct from the Stun, Freeze and
        /// Slowdown resistance labels.
        /// </summary>
        PetDexterity = 117,
        PetConstitution = 118,
        PetPHHit = 119,
        PetMHit = 120,
        PetPHDoge = 121,
        PetMDoge = 122,
        PetPHCrit = 123,
        PetMCrit = 124,
        ExcellencePorpLevelDecline = 125,
        IgnoreDefFireDam = 126,
        IgnoreDefElectrityDam = 127,
        /// <summary>
        /// Read directly from roleProp.CombatForce in GetDouble and GetStr, not recomputed from the
        /// GetFightPoint helpers in this class.
        /// </summary>
        IgnoreDefWindDam = 128,
        IgnoreDefIceDam = 129,
        IgnoreDefPoisonDam = 130,
        Strongvertigo = 131,
        Strongfreeze = 132,
        Strongslowdown = 133,
        DeDizziness = 134,
        DeImmobilize = 135,
        DeSlowDown = 136,
        ReinfDizziness = 137,
        ReinfImmobilize = 138,
        ReinfSlowDown = 139,
        IgnoreDeFireV = 140,
        IgnoreDeElectricityV = 141,
        IgnoreDeWindV = 142,
        IgnoreDeIceV = 143,
        IgnoreDePoisonV = 144,
        CombatForce = 145
    }
    /// <summary>
    /// 强化属性
    /// </summary>
    public enum SkillAttributesValue
    {
        /// <summary>
        ///  全部伤害
        /// </summary>
        All = 0,

        /// <summary>
        ///  火伤害
        /// </summary>
        FireDamage = 1,

        /// <summary>
        ///  电伤害
        /// </summary>
        ElectricityDamage = 2,

        /// <summary>
        ///  风伤害
        /// </summary>
        WindDamage = 3,

        /// <summary>
        ///  冰伤害
        /// </summary>
        IceDamage = 4,

        /// <summary>
        ///  毒伤害
        /// </summary>
        PoisonDamage = 5
    };
    /// <summary>
    /// Raised only through RefreshHPMP, which passes its int argument straight through; as a static
    /// event it keeps every subscribed handler reachable until that handler is removed.
    /// </summary>
    public static event ValueChange hpmpChange;

    /// <summary>
    /// Raised by RefreshCoin with the caller's index; nothing in this class ties that index to a
    /// Type value.
    /// </summary>
    public static event ValueChange coinChange;

    /// <summary>
    /// Raised with no arguments by RefreshExp, so listeners re-read the values they need, for
    /// example through GetLong(Type.Exp) and GetLong(Type.MaxExp).
    /// </summary>
    public static event ValueChange2 expChange;

    /// <summary>
    /// Invoked by the _myFriendList setter with the newly stored list, which may be null; the
    /// MyFriendList setter writes the same backing field without raising it.
    /// </summary>
    public static event FriendListCallBack friendListCallBack;

    /// <summary>
    /// Buff effect ids, cast from NodeBuff.effectType in GetProBufferType; only a handful of
    /// members are mapped to Type there, and the rest log an error and add nothing to the
    /// guild-practice score.
    /// </summary>
    public enum BufferEffectType
    {
        SustainedHPV = 1,   //  每秒调整人物HP
        SustainedHPP = 2,   //  每秒调整人物HP百分比
        SpeedV = 3,         //  调整人物移动速度（值）
        SpeedP = 4,         //  调整人物移动速度（百分比）
        ResistanceV = 5,    //  调整人物抗魔法（值）
        ResistanceP = 6,    //  调整人物抗魔法（百分比）
        EnhancePhysicDefenseV = 7,      //  调整玩家物理防御（值）
        EnhancePhysicDefenseP = 8,      //  调整玩家物理防御（百分比）
        MagicV = 9,         //  调整人物魔法攻击
        MagicP = 10,                //  调整人物魔法攻击力
        CritIcal = 11,              //  调整人物爆击率
        CritHurtV = 12,             //  调整人物爆击伤害力
        ManaCostV = 13,             //  调整人物耗蓝（值）
        ManaCostP = 14,             //  调整人物耗蓝（百分比）
        HurtV = 15,                 //  调整人物伤害力（值）
        HurtP = 16,                 //  调整人物伤害力（百分比）
        Immortal = 17,              //  无敌
        DotMove = 18,               //  定身
        Vertigo = 19,               //  晕眩
        HPMaxV = 20,                //  最大HP
        HPMaxP = 21,                //  最大HP百分比
        AllHurtV = 22,              //  调整人物伤害（值）
        AllHurtP = 23,              //  调整人物伤害（百分比）
        HPShieldP = 24,             //  血量护盾（百分比）
        HPShieldV = 25,             //  血量护盾（值）
        MagicDefenseV = 26,         //  调整玩家的魔法防御(值)
        MagicDefenseP = 27,         //  调整玩家的魔法防御(百分比)
        HatredP = 28,               //  调整人物仇恨值
        MonsterHurtP = 29,          //  调整对怪物伤害
        PhysicsHurtV = 30,          //  调整对物理伤害
        MagicHurtV = 31,            //  调整对魔法伤害
        PhysicsAvoidV = 32,         //  调整人物物理攻击被闪避的概率
        MagicAvoidV = 33,           //  调整人物魔法攻击被闪避的概率
        DoubleExp = 34,         //  双倍经验
        MinPhysicsAttackV = 35,
        MaxPhysicsAttackV = 36,
        MinMagicPhysicsAttackV = 37,
        MaxMagicPhysicsAttackV = 38,
        ExpP = 39,        //  调整获得杀怪经验
        ReturnHurt = 40,      //  反弹伤害
        Frozen = 41,                //  冰冻
        Silent = 42,                //  沉默
        Shackles = 43,              //  禁锢
        SustainedCurrentHPP = 44,   //  持续调整当前HP（百分比）
        SustainedCurrentMPP = 45,   //  持续调整当前MP（百分比）
        PhysicsSubHurtV = 46,  //  普通物理减益（值）
        PhysicsSubHurtP = 47,  //  普通物理减益（百分比）
        MagicSubHurtV = 48,    //  普通魔法减益（值）
        MagicSubHurtP = 49,    //  普通魔法减益（百分比）
        ImmuneHurt = 50,            //  免疫伤害
        OccupationHurtV = 51,       //  大职业对大职业 - 伤害值
        SufferOccupationHurtV = 52, //  大职业对大职业 - 减伤值
        OccupationHurtP = 53,       //  大职业对大职业 - 伤害 - 百分比
        SufferOccupationHurtP = 54, //  大职业对大职业 - 减伤 - 百分比
        PhysicMagicDefenseV = 55,   //  调整玩家自身物理魔法防御(值)
        PhysicMagicDefenseP = 56,   //  调整玩家自身物理魔法防御(百分比)
        Unseen = 57,                //  隐身
        PhysicsAttackP = 58,        //  调整物理攻击（百分比）
        MagicPhysicsAttackP = 59,   //  调整魔法攻击（百分比）
        PhysicsAttackV = 60,        //  调整物理攻击（值）
        MagicPhysicsAttackV = 61,   //  调整魔法攻击（值）
        NotLetRetBlood = 62,        //  不能回血
        AddBuff = 63,               //  添加BUff
        AddConstitutionV = 64,      //  增加体质
        AddDexterityV = 65,         // 增加敏捷
        AddIntelligenceV = 66,      // 增加智力
        AddStrengthV = 67,          // 增加力量
        AddMagicV = 68,             // 增加魔法攻击（值）
        AddMagicP = 69,             // 增加魔法攻击（百分比）
        AddPhysicalHitV = 70,       // 增加物理命中（值）
        AddMagicHitV = 71,          // 增加魔法命中（值）
        Transfiguration = 72,       //  变身

        /// <summary>
        /// None of the LaPa_ effects has a case in GetProBufferType, so they score 0 in
        /// GetGuildPractice.
        /// </summary>
        LaPa_KillMonster_Exp = 73,
        LaPa_SkillMonster_Injure = 74,
        LaPa_Luck = 75,
        LaPa_Buy_Rebate = 76,
        LaPa_Buy_Discount_Rebate = 77,
        LaPa_ExamGoodsID_Exp = 78,
        LaPa_Base_Property_Rebate = 79,
        LaPa_Entry_Property_Rebate = 80,
        LaPa_ForgeProps_Rebate = 81,
        LaPa_ForgeProps_Level_Rebate = 82,
        LaPa_PalaeoidJiFen = 83,
        LaPa_WorldBoss_Exp = 84,
        LaPa_All_Exp = 85,
        LaPa_Recharge_Rebate = 86,
        LaPa_RedPacket_Rebate = 87,
        LaPa_SoloMonster_Exp = 88,
        LaPa_BangBangTang_Rebate = 89,

        Immune_DotMove = 90,        //  免控 - 定身
        Immune_Vertigo = 91,        //  免控 - 晕眩
        Immune_Frozen = 92,         //  免控 - 冰冻
        Immune_Silent = 93,         //  免控 - 沉默
        Immune_Shackles = 94,       //  免控 - 禁锢
        Immune_Unseen = 95,         //  免控 - 隐身
        /// <summary>
        /// Values are not in declaration order here: Immune_SlowDown is 102 and Resist_SlowDown is
        /// 103, after the Resist_ block that starts at 96, so code must use the names rather than
        /// positions.
        /// </summary>
        Immune_SlowDown = 102,         //  免控 - 减速

        Resist_DotMove = 96,        //  抗控 - 定身
        Resist_Vertigo = 97,        //  抗控 - 晕眩
        Resist_Frozen = 98,         //  抗控 - 冰冻
        Resist_Silent = 99,         //  抗控 - 沉默
        Resist_Shackles = 100,       //  抗控 - 禁锢
        Resist_Unseen = 101,         //  抗控 - 隐身
        Resist_SlowDown = 103,         //  抗控 - 减速

        ReplayTargetInjure = 104,            //  反弹伤害给攻击目标

        Invisible = 105,         //  隐形

        Pet_HatredV = 106,      //  宠物自身增加人物仇恨（值）
        Pet_HatredP = 107,      //  宠物自身增加人物仇恨（百分比）

        Stigmata = 108, // 烙印
        DingHun = 109,//附带魂命技动画

        TianFa = 110,//天罚

        AddPosSustainedHPV = 111,//根据棒棒糖增加HP

        /// <summary>
        /// Strongfreeze and Strongslowdown have no explicit value and take 113 and 114 by
        /// increment, which keeps IgnoreDefElementDam at 115 directly after them.
        /// </summary>
        Strongvertigo = 112,		//强眩晕
        Strongfreeze	,           //强定身
        Strongslowdown	,           //强减速

        IgnoreDefElementDam = 115,  //忽视属性抗性
        /// <summary>
        /// One past the highest named effect, IgnoreDefElementDam.
        /// </summary>
        MAX = 116


    }
	public static int dayIndexOfWelfard;
    /// <summary>
    /// Truncates GetDouble toward zero, so scaled values lose their decimals: innerBeauty 25000
    /// gives 2.5 from GetDouble for Xiuwei and 2 here.
    /// </summary>
    public static int GetInt(Type type)
    {
        return (int)GetDouble(type);
    }

    /// <summary>
    /// Returns the long-valued currencies, BangGong and experience straight from the local roleData
    /// without passing them through double as GetDouble does; it never looks at another role.
    /// </summary>
    public static long GetLong(Type type)
    {
        var data = TeldeRia.Common.Data.GameGlobal.Data.roleData;

        // A missing local role yields -1, which a caller can tell apart from a real balance of 0.
        if (null == data) return -1;

        switch (type)
        {
            case Type.Money1:
                return data.Money1;

            case Type.Money2:
                return data.YinLiang;

            case Type.Money3:
                return data.Gold;

            case Type.Money4:
                return data.UserMoney;

            case Type.Exp:
                return data.Experience;
            case Type.MaxExp:
                // MaxExp is not stored on the role; GetMaxExp derives it from the level-up table.
                return GetMaxExp();


            case Type.BangGong:
                return data.BangGong;

            // GetStr sends only Money1 to Money4, Exp and MaxExp here, so this fallback is reached
            // only by other direct callers.
            default:
                NKDebugTool.LogErrorFormat("未知类型: {0}", type);
                return 999;
        }
    }

    /// <summary>
    /// Resolves one attribute as a double. The role is OtherData when given, else the local
    /// roleData, and the property block is speEpd when given, else that role's roleProp. Level,
    /// occupation, currencies, points and current Hp/Mp come from the role, while MaxHp, MaxMp,
    /// primary stats, attacks, defenses, hit, crit and dodge come from the chosen property block,
    /// so passing speEpd lets a caller evaluate an alternative set of equipment stats for the same
    /// role.
    /// </summary>
    public static double GetDouble(Type type, EquipPropsData speEpd = null, RoleData OtherData = null)
    {
        RoleData data = null;
        if (OtherData != null)
        {
            data = OtherData;
        }
        else
        {
            data = TeldeRia.Common.Data.GameGlobal.Data.roleData;
        }

        // The check is on the global role even when OtherData is supplied, so another role's stats
        // read as 0 while no local role exists.
        if (!TeldeRia.Common.Data.GameGlobal.IsRoleExist())
        {
            return 0;
        }

        EquipPropsData epd = data.roleProp;
        if (speEpd != null)
            epd = speEpd;

        if (null == data)
            return 0;

        // Keys without a case fall to the default below, log, and return this 0.
        double result = 0;

        switch (type)
        {
            case Type.Level:
                result = data.Level;
                break;

            case Type.RebirthCount:
                result = data.ChangeLifeCount;
                break;

            case Type.Occupation:
                result = data.Occupation;
                break;

            case Type.EquipGrade:
                result = epd.EquipGrade;
                break;

            case Type.Money1://绑钻
                result = data.Money1;
                break;

            case Type.Money2://金币
                result = data.YinLiang;
                break;

            case Type.Money3://点卷
                result = data.Gold;
                break;

            case Type.Money4://人民币
                result = data.UserMoney;
                break;

            case Type.Lolipop:
                result = data.BangbangTang;
                break;

            case Type.BangGong:
                result = data.BangGong;
                break;

            case Type.ArenaIntegral:
                result = data.ArenaIntegral;
                break;

            case Type.AncientIntegral:
                result = data.AncientIntegral;
                break;

            case Type.MasterPoint:
                // MasterPoint has no named field; it is slot 30 of RoleCommonUseIntPamams, so that
                // array must hold at least 31 entries.
                result = data.RoleCommonUseIntPamams[30];
                break;

            case Type.PkPoint:
                result = data.PKValue;
                break;

            case Type.Hp:
                result = data.LifeV;
                break;
            case Type.MaxHp:
                result = epd.MaxHP;
                break;
            case Type.Mp:
                result = data.MagicV;
                break;
            case Type.MaxMp:
                result = epd.MaxMP;
                break;

            case Type.STR:
                result = epd.Strength;
                break;
            case Type.INT:
                result = epd.Intelligence;
                break;
            case Type.DEX:
                result = epd.Dexterity;
                break;
            case Type.VIT:
                result = epd.Constitution;
                break;
            case Type.Xiuwei:
                // innerBeauty and practiceValue are scaled by 0.0001, so a raw 12345 becomes
                // 1.2345; GetStr formats it with the F specifier, which with the usual two decimal
                // digits shows 1.23.
                result = data.innerBeauty * 0.0001;
                break;
            case Type.Xiulian:
                result = data.practiceValue * 0.0001;
                break;
            case Type.Lucky:
                result = epd.Luck;
                break;
            case Type.MoveSpeed:
                result = epd.MoverSpeed;
                break;

            case Type.TempSTR:
                result = epd.TEMPStrength;
                break;
            case Type.TempINT:
                result = epd.TEMPIntelligsence;
                break;
            case Type.TempDEX:
                result = epd.TEMPDexterity;
                break;
            case Type.TempVIT:
                result = epd.TEMPConstitution;
                break;

            case Type.pMinAttack:
                result = epd.MinAttack;
                break;
            case Type.pMaxAttack:
                result = epd.MaxAttack;
                break;
            case Type.pDefense:
                // Defense reads the Min fields only; Type has no separate maximum-defense key.
                result = epd.MinDefense;
                break;
            case Type.pHit:
                result = epd.Hit;
                break;
            case Type.pCrit:
                result = epd.PHCriV;
                break;
            case Type.pCritDamage:
                result = epd.AddPHCriPercent;
                break;
            case Type.pCritResistance:
                result = epd.DePHCriV;
                break;
            case Type.pCritResistanceDatage:
                result = epd.DePHCriPercent;
                break;
            case Type.pDodge:
                result = epd.Dodge;
                break;
            case Type.mMinAttack:
                result = epd.MinMAttack;
                break;
            case Type.mMaxAttack:
                result = epd.MaxMAttack;
                break;
            case Type.mDefense:
                result = epd.MinMDefense;
                break;
            case Type.mHit:
                result = epd.HitVMagic;
                break;
            case Type.mCrit:
                result = epd.MGCriV;
                break;
            case Type.mCritDamage:
                result = epd.AddMGCriPercent;
                break;
            case Type.mCritResistance:
                result = epd.DeMGCriV;
                break;
            case Type.mCritResistanceDatage:
                result = epd.DeMGCriPercent;
                break;
            case Type.mDodge:
                result = epd.MagicDodge;
                break;

            // AllResistance, the crowd-control keys, allReduceDamage and the reflect keys all
            // return a fixed 0 here, so GetStr shows "0" for those it lists and "0%" for
            // ReflectPercent.
            case Type.AllResistance:
                result = 0;
                break;

            case Type.Stun:
            case Type.Freeze:
            case Type.Slowdown:
            case Type.Sleep:
            case Type.StunResistance:
            case Type.FreezeResistance:
            case Type.SlowdownResistance:
            case Type.SleepResistance:
                result = 0;
                break;

            case Type.Fire:
                // From here on the cases read data.roleProp even when speEpd was passed, so an
                // alternative property block does not change element damage, resistances,
                // reduce-damage, control, ignore-resistance or CombatForce values.
                result = data.roleProp.FireDamageV;
                break;
            case Type.Lightning:
                result = data.roleProp.ElectricityDamageV;
                break;
            case Type.Wind:
                result = data.roleProp.WindDamageV;
                break;
            case Type.Ice:
                result = data.roleProp.IceDamageV;
                break;
            case Type.Drug:
                result = data.roleProp.PoisonDamageV;
                break;

            case Type.FireResistance:
                result = data.roleProp.DeFireV;
                break;
            case Type.LightningResistance:
                result = data.roleProp.DeElectricityV;
                break;
            case Type.WindResistance:
                result = data.roleProp.DeWindV;
                break;
            case Type.IceResistance:
                result = data.roleProp.DeIceV;
                break;
            case Type.DrugResistance:
                result = data.roleProp.DePoisonV;
                break;

            case Type.pReduceDamage:
                result = data.roleProp.DecreaseInjurePercent;
                break;

            case Type.mReduceDamage:
                result = data.roleProp.DecreaseMagicInjurePercent;
                break;
            case Type.allReduceDamage:
                result = 0;
                break;

            case Type.ReflectPercent:
            case Type.ReflectDamage:
                result = 0;
                break;

            case Type.DeDizziness:
                result = data.roleProp.DeDizziness;
                break;
            case Type.DeImmobilize:
                result = data.roleProp.DeImmobilize;
                break;
            case Type.DeSlowDown:
                result = data.roleProp.DeSlowDown;
                break;
            case Type.ReinfDizziness:
                result = data.roleProp.ReinfDizziness;
                break;
            case Type.ReinfImmobilize:
                result = data.roleProp.ReinfImmobilize;
                break;
            case Type.ReinfSlowDown:
                result = data.roleProp.ReinfSlowDown;
                break;
            case Type.IgnoreDeFireV:
                result = data.roleProp.IgnoreDeFireV;
                break;
            case Type.IgnoreDeElectricityV:
                result = data.roleProp.IgnoreDeElectricityV;
                break;
            case Type.IgnoreDeWindV:
                result = data.roleProp.IgnoreDeWindV;
                break;
            case Type.IgnoreDeIceV:
                result = data.roleProp.IgnoreDeIceV;
                break;
            case Type.IgnoreDePoisonV:
                result = data.roleProp.IgnoreDePoisonV;
                break;
            case Type.CombatForce:
                result = data.roleProp.CombatForce;
                break;
            default:
                NKDebugTool.LogErrorFormat("未知类型: {0}", type);
                break;
        }

        return result;
    }

    /// <summary>
    /// When false, the term-by-term combat-power logs in the GetFightPoint methods are never built;
    /// nothing in this class assigns it, so it stays at its initial value unless changed here.
    /// </summary>
    private static bool ShowDebugLog = false;

    /// <summary>
    /// One name per occupation id 0 to 3, the same id range that GetAtkPercentByOccupation and
    /// GetHpPercentByOccupation accept.
    /// </summary>
    public static readonly string[] OccupationNames =
    {
        "荒古圣体",
        "先天道体",
        "梵天战体",
        "太上仙体"
    };

    public static Dictionary<GetFightType, int> fightDic = new Dictionary<GetFightType, int>();

    public static EquipPropsData LastPropsData = new EquipPropsData();

    /// <summary>
    /// 财富值可以显示的时间点
    /// </summary>
    public static List<System.DateTime> onLineTime = new List<System.DateTime>();
    /// <summary>
    /// 双倍 雇佣兵结束时间
    /// </summary>
    public static System.DateTime onDoubleTime = new System.DateTime();

    /// <summary>
    /// Formats one attribute for display. It returns an empty string when no local role data exists
    /// and null for keys without a case, so callers assigning to UI text should handle both.
    /// Currencies go through GetLong and GlobalMethod.ChangeNumColor, experience through GetLong,
    /// most stats through GetInt, and a few keys add a percent sign, a fraction or fixed decimals.
    /// </summary>
    public static string GetStr(Type type)
    {
        if (null == TeldeRia.Common.Data.GameGlobal.Data ||
            null == TeldeRia.Common.Data.GameGlobal.Data.roleData)
            return string.Empty;

        RoleData data = TeldeRia.Common.Data.GameGlobal.Data.roleData;

        if (null == TeldeRia.Common.Data.GameGlobal.Data.roleData &&
            TeldeRia.Client.Scene.WorldSystem.Instance.PlayerSelf != null)
        {
            if (TeldeRia.Client.Scene.WorldSystem.Instance.PlayerSelf.RoleData != null)
            {
                data = TeldeRia.Client.Scene.WorldSystem.Instance.PlayerSelf.RoleData;
            }
            else
            {
                NKDebugTool.LogError("-------------------GetStr：获取个人属性失败，数据为空");
                return string.Empty;
            }
        }

        switch (type)
        {
            // 属性框使用
            case Type.ID:
                // ID, Name, Level and TitleName read the role directly; Level combines level and
                // rebirth count through GlobalMethod.GetRoleLevelStr rather than printing the raw
                // level.
                return data.RoleID.ToString();

            case Type.Name:
                return data.RoleName;

            case Type.Level:
                return GlobalMethod.GetRoleLevelStr(data.Level, data.ChangeLifeCount);

            case Type.TitleName:
                return data.OtherName;

            case Type.Occupation:
                // The occupation id selects a localization key; an id without a case leaves
                // resultStr empty.
                string resultStr = string.Empty;
                int Occupation = data.Occupation;
                switch (Occupation)
                {
                    case 0:
                        resultStr = TeldeRia.Common.Data.GameGlobal.GetLang("荒古圣体");
                        break;
                    case 1:
                        resultStr = TeldeRia.Common.Data.GameGlobal.GetLang("先天道体");
                        break;
                    case 2:
                        resultStr = TeldeRia.Common.Data.GameGlobal.GetLang("梵天战体");
                        break;

                }
                return resultStr;

            case Type.Money1:
            case Type.Money2:
            case Type.Money3:
            case Type.Money4:
                // All four currencies share one formatting path; the -1 that GetLong returns
                // without role data cannot reach it because of the early return at the top of this
                // method.
                string tmpStr = string.Empty;
                long tmpNum = PlayerInfo.GetLong(type);
                tmpStr = GlobalMethod.ChangeNumColor(tmpNum);
                return tmpStr;

            case Type.Exp:
            case Type.MaxExp:
                return PlayerInfo.GetLong(type).ToString();

            case Type.Lolipop:
            case Type.BangGong:
            case Type.ArenaIntegral:
            case Type.MasterPoint:
            case Type.PkPoint:
            case Type.AncientIntegral:
            case Type.Hp:
            case Type.MaxHp:
            case Type.Mp:
            case Type.MaxMp:

            case Type.STR:
            case Type.INT:
            case Type.DEX:
            case Type.VIT:
            case Type.MoveSpeed:
            case Type.pMinAttack:
            case Type.pMaxAttack:
            case Type.pDefense:
            case Type.pHit:
            case Type.pCrit:
            case Type.pCritResistance:
            case Type.pDodge:
            case Type.mMinAttack:
            case Type.mMaxAttack:
            case Type.mDefense:
            case Type.mHit:
            case Type.mCrit:
            case Type.mCritResistance:
            case Type.mDodge:
            case Type.Stun:
            case Type.Freeze:
            case Type.Slowdown:
            case Type.Sleep:
            case Type.StunResistance:
            case Type.FreezeResistance:
            case Type.SlowdownResistance:
            case Type.SleepResistance:
            case Type.Fire:
            case Type.Lightning:
            case Type.Wind:
            case Type.Ice:
            case Type.Drug:
            case Type.FireResistance:
            case Type.LightningResistance:
            case Type.WindResistance:
            case Type.IceResistance:
            case Type.DrugResistance:
            case Type.ReflectDamage:

            case Type.DeDizziness:
            case Type.DeImmobilize:
            case Type.DeSlowDown:
            case Type.ReinfDizziness:
            case Type.ReinfImmobilize:
            case Type.ReinfSlowDown:
            case Type.IgnoreDeFireV:
            case Type.IgnoreDeElectricityV:
            case Type.IgnoreDeWindV:
            case Type.IgnoreDeIceV:
            case Type.IgnoreDePoisonV:
                // These keys are truncated by GetInt before ToString, which is why fractional keys
                // such as Xiuwei and Xiulian have their own cases below.
                return GetInt(type).ToString();

            case Type.Lucky:
                // Shows integer luck plus HasLuckyValue in thousandths as a float, so luck 5 and
                // HasLuckyValue 250 display as 5.25.
                return (GetInt(type) + HasLuckyValue / 1000f).ToString();

            case Type.pCritDamage:
            case Type.pCritResistanceDatage:
            case Type.mCritDamage:
            case Type.mCritResistanceDatage:
            case Type.ReflectPercent:
                // Percentage stats append a literal percent sign to the truncated integer, so 12.7
                // from GetDouble shows as "12%".
                return GetInt(type) + "%";

            case Type.Xiuwei: return string.Format("{0:F}", GetDouble(PlayerInfo.Type.Xiuwei));
            case Type.Xiulian: return string.Format("{0:F}", GetDouble(PlayerInfo.Type.Xiulian));
            // Uses the static ActivityValue field declared at the end of this class, not a role
            // field.
            case Type.ActivityValue: return ActivityValue.ToString();
            case Type.CombatForce: return data.roleProp.CombatForce.ToString();//战斗力
        }

        // Reached by keys with no case above, such as pAttack, HpRecover or the pet keys; the null
        // result differs from the empty string used when no role exists.
        NKDebugTool.LogErrorFormat("未知类型: {0}", type);

        return null;
    }

    /// <summary>
    /// Maps a Type to a localized label. Money1 to Money4 use numeric language ids through
    /// GetIDLang and every other case a text key through GetLang; unmatched keys log an error and
    /// return the localized fallback label instead of null. ArenaIntegral and AncientIntegral share
    /// one label.
    /// </summary>
    public static string GetStrName(Type type)
    {
        switch (type)
        {
            case Type.Money1: return TeldeRia.Common.Data.GameGlobal.GetIDLang("00010");
            case Type.Money2: return TeldeRia.Common.Data.GameGlobal.GetIDLang("00011");
            case Type.Money3: return TeldeRia.Common.Data.GameGlobal.GetIDLang("00012");
            case Type.Money4: return TeldeRia.Common.Data.GameGlobal.GetIDLang("00013");


            case Type.Lolipop: return TeldeRia.Common.Data.GameGlobal.GetLang("棒棒糖");
            case Type.AncientIntegral: return TeldeRia.Common.Data.GameGlobal.GetLang("积分");
            case Type.ArenaIntegral: return TeldeRia.Common.Data.GameGlobal.GetLang("积分");
            case Type.MasterPoint: return TeldeRia.Common.Data.GameGlobal.GetLang("师徒值");
            case Type.PkPoint: return TeldeRia.Common.Data.GameGlobal.GetLang("PK值");
            case Type.Hp: return TeldeRia.Common.Data.GameGlobal.GetLang("生命");
            case Type.MaxHp: return TeldeRia.Common.Data.GameGlobal.GetLang("最大生命");
            case Type.Mp: return TeldeRia.Common.Data.GameGlobal.GetLang("魔法");
            case Type.MaxMp: return TeldeRia.Common.Data.GameGlobal.GetLang("最大魔法");
            case Type.Exp: return TeldeRia.Common.Data.GameGlobal.GetLang("经验");
            case Type.MaxExp: return TeldeRia.Common.Data.GameGlobal.GetLang("最大经验");
            case Type.STR: return TeldeRia.Common.Data.GameGlobal.GetLang("力量");
            case Type.INT: return TeldeRia.Common.Data.GameGlobal.GetLang("智力");
            case Type.DEX: return TeldeRia.Common.Data.GameGlobal.GetLang("敏捷");
            case Type.VIT: return TeldeRia.Common.Data.GameGlobal.GetLang("体力");
            case Type.Xiuwei: return TeldeRia.Common.Data.GameGlobal.GetLang("修为");
            case Type.Xiulian: return TeldeRia.Common.Data.GameGlobal.GetLang("修炼");
            case Type.Lucky: return TeldeRia.Common.Data.GameGlobal.GetLang("幸运");
            case Type.MoveSpeed: return TeldeRia.Common.Data.GameGlobal.GetLang("移动速度");


            case Type.pAttack: return TeldeRia.Common.Data.GameGlobal.GetLang("物理攻击");
            case Type.pMinAttack: return TeldeRia.Common.Data.GameGlobal.GetLang("最小物理攻击");
            case Type.pMaxAttack: return TeldeRia.Common.Data.GameGlobal.GetLang("最大物理攻击");
            case Type.pDefense: return TeldeRia.Common.Data.GameGlobal.GetLang("物理防御");
            case Type.pHit: return TeldeRia.Common.Data.GameGlobal.GetLang("物理命中");
            case Type.pCrit: return TeldeRia.Common.Data.GameGlobal.GetLang("物理暴击");
            case Type.pCritDamage: return TeldeRia.Common.Data.GameGlobal.GetLang("物理暴击伤害");
            case Type.pCritResistance: return TeldeRia.Common.Data.GameGlobal.GetLang("抗物理暴击");
            case Type.pCritResistanceDatage: return TeldeRia.Common.Data.GameGlobal.GetLang("抗物理暴击伤害");
            case Type.pDodge: return TeldeRia.Common.Data.GameGlobal.GetLang("物理躲避");

            case Type.mAttack: return TeldeRia.Common.Data.GameGlobal.GetLang("魔法攻击");
            case Type.mMinAttack: return TeldeRia.Common.Data.GameGlobal.GetLang("最小魔法攻击");
            case Type.mMaxAttack: return TeldeRia.Common.Data.GameGlobal.GetLang("最大魔法攻击");
            case Type.mDefense: return TeldeRia.Common.Data.GameGlobal.GetLang("魔法防御");
            case Type.mHit: return TeldeRia.Common.Data.GameGlobal.GetLang("魔法命中");
            case Type.mCrit: return TeldeRia.Common.Data.GameGlobal.GetLang("魔法暴击");
            case Type.mCritDamage: return TeldeRia.Common.Data.GameGlobal.GetLang("魔法暴击伤害");
            case Type.mCritResistance: return TeldeRia.Common.Data.GameGlobal.GetLang("抗魔法暴击");
            case Type.mCritResistanceDatage: return TeldeRia.Common.Data.GameGlobal.GetLang("抗魔法暴击伤害");
            case Type.mDodge: return TeldeRia.Common.Data.GameGlobal.GetLang("魔法躲避");

            case Type.Stun: return TeldeRia.Common.Data.GameGlobal.GetLang("眩晕");
            case Type.Freeze: return TeldeRia.Common.Data.GameGlobal.GetLang("定身");
            case Type.Slowdown: return TeldeRia.Common.Data.GameGlobal.GetLang("减速");
            case Type.Sleep: return TeldeRia.Common.Data.GameGlobal.GetLang("睡眠");

            case Type.StunResistance: return TeldeRia.Common.Data.GameGlobal.GetLang("眩晕抗性");
            case Type.FreezeResistance: return TeldeRia.Common.Data.GameGlobal.GetLang("定身抗性");
            case Type.SlowdownResistance: return TeldeRia.Common.Data.GameGlobal.GetLang("减速抗性");
            case Type.SleepResistance: return TeldeRia.Common.Data.GameGlobal.GetLang("睡眠抗性");

            case Type.FireResistance: return TeldeRia.Common.Data.GameGlobal.GetLang("火抗性");
            case Type.LightningResistance: return TeldeRia.Common.Data.GameGlobal.GetLang("电抗性");
            case Type.WindResistance: return TeldeRia.Common.Data.GameGlobal.GetLang("风抗性");
            case Type.IceResistance: return TeldeRia.Common.Data.GameGlobal.GetLang("冰抗性");
            case Type.DrugResistance: return TeldeRia.Common.Data.GameGlobal.GetLang("毒抗性");

            case Type.ReflectPercent: return TeldeRia.Common.Data.GameGlobal.GetLang("反射率");
            case Type.ReflectDamage: return TeldeRia.Common.Data.GameGlobal.GetLang("反射伤害");

            case Type.ActivityValue: return TeldeRia.Common.Data.GameGlobal.GetLang("活跃值");

            case Type.DeDizziness: return TeldeRia.Common.Data.GameGlobal.GetLang("抗强眩晕");
            case Type.DeImmobilize: return TeldeRia.Common.Data.GameGlobal.GetLang("抗强定身");
            case Type.DeSlowDown: return TeldeRia.Common.Data.GameGlobal.GetLang("抗强减速");
            case Type.ReinfDizziness: return TeldeRia.Common.Data.GameGlobal.GetLang("强眩晕");
            case Type.ReinfImmobilize: return TeldeRia.Common.Data.GameGlobal.GetLang("强定身");
            case Type.ReinfSlowDown: return TeldeRia.Common.Data.GameGlobal.GetLang("强减速");
            case Type.IgnoreDeFireV: return TeldeRia.Common.Data.GameGlobal.GetLang("忽视火抗");
            case Type.IgnoreDeElectricityV: return TeldeRia.Common.Data.GameGlobal.GetLang("忽视电抗");
            case Type.IgnoreDeWindV: return TeldeRia.Common.Data.GameGlobal.GetLang("忽视风抗");
            case Type.IgnoreDeIceV: return TeldeRia.Common.Data.GameGlobal.GetLang("忽视冰抗");
            case Type.IgnoreDePoisonV: return TeldeRia.Common.Data.GameGlobal.GetLang("忽视毒抗");
            case Type.CombatForce: return TeldeRia.Common.Data.GameGlobal.GetLang("战斗力");
            case Type.EquipGrade: return TeldeRia.Common.Data.GameGlobal.GetLang("装备评分");
        }

        NKDebugTool.LogErrorFormat("未知类型: {0}", type);

        return TeldeRia.Common.Data.GameGlobal.GetLang("未知属性");
    }

    /// <summary>
    /// Translates a base-equipment property index into the matching Type label. Unlike
    /// GetExtPropIndexesBaseEquip it also covers Attack and MAttack, and it returns an empty string
    /// without logging for anything else.
    /// </summary>
    public static string GetStrName(ExtPropIndexesBaseEquip type)
    {
        switch (type)
        {
            case ExtPropIndexesBaseEquip.MinDefense:
                return GetStrName(PlayerInfo.Type.pDefense);
            case ExtPropIndexesBaseEquip.MinMDefense:
                return GetStrName(PlayerInfo.Type.mDefense);
            case ExtPropIndexesBaseEquip.MinAttack:
                return GetStrName(PlayerInfo.Type.pMinAttack);
            case ExtPropIndexesBaseEquip.MaxAttack:
                return GetStrName(PlayerInfo.Type.pMaxAttack);
            case ExtPropIndexesBaseEquip.MinMAttack:
                return GetStrName(PlayerInfo.Type.mMinAttack);
            case ExtPropIndexesBaseEquip.MaxMAttack:
                return GetStrName(PlayerInfo.Type.mMaxAttack);
            case ExtPropIndexesBaseEquip.MaxLifeV:
                return GetStrName(PlayerInfo.Type.MaxHp);
            case ExtPropIndexesBaseEquip.HitV:
                return GetStrName(PlayerInfo.Type.pHit);
            case ExtPropIndexesBaseEquip.Dodge:
                return GetStrName(PlayerInfo.Type.pDodge);
            case ExtPropIndexesBaseEquip.HitVMagic:
                return GetStrName(PlayerInfo.Type.mHit);
            case ExtPropIndexesBaseEquip.MagicDodge:
                return GetStrName(PlayerInfo.Type.mDodge);
            case ExtPropIndexesBaseEquip.Attack:
                return GetStrName(PlayerInfo.Type.pAttack);
            case ExtPropIndexesBaseEquip.MAttack:
                return GetStrName(PlayerInfo.Type.mAttack);
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// Returns the server-supplied CombatForce of the given role, or of the local role when null.
    /// It returns 0 when no local role exists, even if another role is passed, and when roleProp is
    /// null.
    /// </summary>
    public static int GetAllFightPoint(RoleData otherRoleData)
    {
        int retValue = 0;

        if (TeldeRia.Common.Data.GameGlobal.IsRoleExist() == false)
        {
            return retValue;
        }

        if (otherRoleData == null)
        {
            otherRoleData = TeldeRia.Common.Data.GameGlobal.Data.roleData;
        }

        if (otherRoleData.roleProp != null)
        {
            retValue = otherRoleData.roleProp.CombatForce;
        }
        return retValue;
    }

    /// <summary>
    /// Per-category combat force as stored by the server in roleProp.TypeCombatForce, keyed by the
    /// int value of GetFightType.
    /// </summary>
    public static int GetFightPointByType(GetFightType type, RoleData OtherRoleData = null)
    {
        return GetServerRolePropByType(type, OtherRoleData);
    }
    /// <summary>
    /// Gives the same result as GetAllFightPoint(null): the local role's CombatForce, or 0 without
    /// a role or property block.
    /// </summary>
    public static int GetAllFightingPoint()
    {
        int retValue = 0;

        if (TeldeRia.Common.Data.GameGlobal.IsRoleExist() == false)
            return retValue;

        if (TeldeRia.Common.Data.GameGlobal.Data.roleData.roleProp != null)
        {
            retValue = TeldeRia.Common.Data.GameGlobal.Data.roleData.roleProp.CombatForce;
        }
        return retValue;
    }

    /// <summary>
    /// Returns the combat-power weight of one unit of an attribute. Most keys read the first number
    /// of their ConfigFightingmark row; attack and Hp weights are also scaled by the occupation
    /// factor; crit keys mix in the role's own attack totals and crit values; resistance and
    /// Hp-percent keys scale with the role's MaxHP. Callers multiply the result by an amount, so a
    /// weight of 0 removes that attribute from every sum.
    /// </summary>
    public static double GetUnityAttriputeFightPoint(Type type, RoleData OtherRoleData = null)
    {
        var fightPointInfo = TeldeRia.Common.Manager.DataTableManager.Get<ConfigFightingmark>().FightingmarkXmlNodeDict;
        int occupation = 0;

        // Despite its name this holds a RoleData; its roleProp field is the property block used by
        // the resistance and percentage cases below.
        RoleData roleProp;
        if (OtherRoleData == null)
        {
            roleProp = TeldeRia.Common.Data.GameGlobal.Data.roleData;
            occupation = TeldeRia.Common.Data.GameGlobal.Data.roleData.Occupation;
        }
        else
        {
            roleProp = OtherRoleData;
            occupation = OtherRoleData.Occupation;
        }

        if (roleProp == null)
            return 0;

        switch (type)
        {
            case Type.Hp:
            case Type.MaxHp:
                // The occupation factor multiplies the table weight: a MaxLifeV weight of 0.5 and
                // an Hp factor of 1.2 make each Hp point worth 0.6.
                return fightPointInfo[FightingmarkEmun.MaxLifeV].ValueList[0] * GetHpPercentByOccupation(occupation);
            case Type.Mp:
            case Type.MaxMp:
                return fightPointInfo[FightingmarkEmun.MaxMagicV].ValueList[0];
            case Type.HpRecover:
                return fightPointInfo[FightingmarkEmun.LifeRecover].ValueList[0];
            case Type.MpRecover:
                return fightPointInfo[FightingmarkEmun.MagicRecover].ValueList[0];
            case Type.STR:
                return fightPointInfo[FightingmarkEmun.Strength].ValueList[0];
            case Type.INT:
                return fightPointInfo[FightingmarkEmun.Intelligence].ValueList[0];
            case Type.DEX:
                return fightPointInfo[FightingmarkEmun.Dexterity].ValueList[0];
            case Type.VIT:
                return fightPointInfo[FightingmarkEmun.Constitution].ValueList[0];
            case Type.Lucky:
                return fightPointInfo[FightingmarkEmun.EXCELLENCEPORPLUCK].ValueList[0];
            case Type.pMinAttack:
                return fightPointInfo[FightingmarkEmun.MinAttack].ValueList[0] * GetAtkPercentByOccupation(occupation);
            case Type.pMaxAttack:
                return fightPointInfo[FightingmarkEmun.MaxAttack].ValueList[0] * GetAtkPercentByOccupation(occupation);

            case Type.pAttack:
            case Type.pDefense:
                return fightPointInfo[FightingmarkEmun.MinDefense].ValueList[0];
            case Type.pHit:
                return fightPointInfo[FightingmarkEmun.EXCELLENCEPORP6].ValueList[0];
            case Type.pCrit:
                // The crit-rate weight grows with the role's attack: row value times
                // GetAllAtkPointP, which is (MinAttack + MaxAttack) * 5, times the role's
                // crit-damage value. Row 0.001, attacks 100 and 200 (giving 1500) and crit damage
                // 50 yield a weight of 75.
                return fightPointInfo[FightingmarkEmun.PHCriV_param].ValueList[0] * GetAllAtkPointP(OtherRoleData) * GetDouble(Type.pCritDamage, null, OtherRoleData);
            case Type.pCritDamage:
                // Mirrors pCrit with crit rate in place of crit damage and an extra 0.01 factor:
                // row 0.001, attack total 1500 and crit 20 give 0.3.
                return fightPointInfo[FightingmarkEmun.AddPHCriPercent_param].ValueList[0] * GetAllAtkPointP(OtherRoleData) * GetDouble(Type.pCrit, null, OtherRoleData) * 0.01f;
            case Type.pCritResistance:
                // Crit resistance scales with GetAllHpPoint, the role's whole Hp contribution
                // (MaxHp weight times MaxHP), multiplied by two table rows.
                return fightPointInfo[FightingmarkEmun.DePHCriV_param_1].ValueList[0] * GetAllHpPoint(OtherRoleData) * fightPointInfo[FightingmarkEmun.DePHCriV_param].ValueList[0];
            case Type.pCritResistanceDatage:
                return fightPointInfo[FightingmarkEmun.DePHCriPercent_param].ValueList[0] * GetAllHpPoint(OtherRoleData) * 0.01f;
            case Type.pDodge:
                return fightPointInfo[FightingmarkEmun.EXCELLENCEPORP12].ValueList[0];
            case Type.pReduceDamage:
                return fightPointInfo[FightingmarkEmun.EXCELLENCEPORP10].ValueList[0];
            case Type.mMinAttack:
                return fightPointInfo[FightingmarkEmun.MinMAttack].ValueList[0] * GetAtkPercentByOccupation(occupation);
            case Type.mMaxAttack:
                return fightPointInfo[FightingmarkEmun.MaxMAttack].ValueList[0] * GetAtkPercentByOccupation(occupation);
            case Type.mDefense:
                return fightPointInfo[FightingmarkEmun.MinMDefense].ValueList[0];
            case Type.mHit:
                return fightPointInfo[FightingmarkEmun.EXCELLENCEPORP19].ValueList[0];
            case Type.mCrit:
                // The magic crit keys repeat the physical formulas, using GetAllAtkPointM, the
                // magic attack total, in place of the physical one.
                return fightPointInfo[FightingmarkEmun.MGCriV_param].ValueList[0] * GetAllAtkPointM(OtherRoleData) * GetDouble(Type.mCritDamage, null, OtherRoleData);
            case Type.mCritDamage:
                return fightPointInfo[FightingmarkEmun.AddMGCriPercent_param].ValueList[0] * GetAllAtkPointM(OtherRoleData) * GetDouble(Type.mCrit, null, OtherRoleData) * 0.01f;
            case Type.mCritResistance:
                return fightPointInfo[FightingmarkEmun.DeMGCriV_param_1].ValueList[0] * GetAllHpPoint(OtherRoleData) * fightPointInfo[FightingmarkEmun.DeMGCriV_param].ValueList[0];
            case Type.mCritResistanceDatage:
                return fightPointInfo[FightingmarkEmun.DeMGCriPercent_param].ValueList[0] * GetAllHpPoint(OtherRoleData) * 0.01f;
            case Type.mDodge:
                return fightPointInfo[FightingmarkEmun.EXCELLENCEPORP25].ValueList[0];
            case Type.mReduceDamage:
                return fightPointInfo[FightingmarkEmun.DecreaseMagicInjurePercent].ValueList[0];
            case Type.allReduceDamage:
                return fightPointInfo[FightingmarkEmun.EXCELLENCEPORP22].ValueList[0];
            case Type.Fire:
                return fightPointInfo[FightingmarkEmun.FireDamageV].ValueList[0];
            case Type.Lightning:
                return fightPointInfo[FightingmarkEmun.ElectricityDamageV].ValueList[0];
            case Type.Wind:
                return fightPointInfo[FightingmarkEmun.WindDamageV].ValueList[0];
            case Type.Ice:
                return fightPointInfo[FightingmarkEmun.IceDamageV].ValueList[0];
            case Type.Drug:
                return fightPointInfo[FightingmarkEmun.PoisonDamageV].ValueList[0];
            case Type.FireResistance:
                // Element resistances are weighted by MaxHP times the per-Hp weight times a
                // per-element row: MaxHP 10000, Hp weight 0.6 and row 0.00001 make each resistance
                // point worth 0.06. The nested Hp call is a plain row lookup and does not recurse
                // further.
                return roleProp.roleProp.MaxHP * GetUnityAttriputeFightPoint(Type.Hp, OtherRoleData) * fightPointInfo[FightingmarkEmun.DeFireV_param].ValueList[0];
            case Type.LightningResistance:
                return roleProp.roleProp.MaxHP * GetUnityAttriputeFightPoint(Type.Hp, OtherRoleData) * fightPointInfo[FightingmarkEmun.DeElectricityV_param].ValueList[0];
            case Type.WindResistance:
                return roleProp.roleProp.MaxHP * GetUnityAttriputeFightPoint(Type.Hp, OtherRoleData) * fightPointInfo[FightingmarkEmun.DeWindV_param].ValueList[0];
            case Type.IceResistance:
                return roleProp.roleProp.MaxHP * GetUnityAttriputeFightPoint(Type.Hp, OtherRoleData) * fightPointInfo[FightingmarkEmun.DeIceV_param].ValueList[0];
            case Type.DrugResistance:
                return roleProp.roleProp.MaxHP * GetUnityAttriputeFightPoint(Type.Hp, OtherRoleData) * fightPointInfo[FightingmarkEmun.DePoisonV_param].ValueList[0];
            case Type.AllResistance:
                return roleProp.roleProp.MaxHP * GetUnityAttriputeFightPoint(Type.Hp, OtherRoleData) * fightPointInfo[FightingmarkEmun.AllDeElement_param].ValueList[0];
            // The skill-level keys weigh nothing here; skill power is added by SkillUpFightPoint
            // from the skill table instead.
            case Type.SkillLevelUp:
                {
                    return 0;
                }
            case Type.SkillLevelUp1:
                {
                    return 0;
                }
            case Type.SkillLevelUp2:
                {
                    return 0;
                }
            case Type.SkillLevelUp3:
                {
                    return 0;
                }
            case Type.HpUpPercent:
                // A percent-of-Hp bonus is weighted by the role's current Hp contribution, MaxHP
                // times the per-Hp weight.
                return roleProp.roleProp.MaxHP * GetUnityAttriputeFightPoint(Type.Hp, OtherRoleData);
            case Type.DamageUpPercent:
                // Each attack bound is multiplied by its own weight and the four products are
                // summed, so the damage-percent weight equals the role's current attack
                // contribution; each nested call is a direct row lookup.
                return roleProp.roleProp.MinAttack * GetUnityAttriputeFightPoint(Type.pMinAttack, OtherRoleData) +
                    roleProp.roleProp.MaxAttack * GetUnityAttriputeFightPoint(Type.pMaxAttack, OtherRoleData) +
                     roleProp.roleProp.MinMAttack * GetUnityAttriputeFightPoint(Type.mMinAttack, OtherRoleData) +
                      roleProp.roleProp.MaxMAttack * GetUnityAttriputeFightPoint(Type.mMaxAttack, OtherRoleData);
            case Type.ExcellencePorpLevelDecline:
                return fightPointInfo[FightingmarkEmun.EXCELLENCEPORPLEVELDECLINE].ValueList[0];

            case Type.IgnoreDefFireDam:
                return fightPointInfo[FightingmarkEmun.IgnoreDefFireDam].ValueList[0];

            case Type.IgnoreDefElectrityDam:
                return fightPointInfo[FightingmarkEmun.IgnoreDefElectrityDam].ValueList[0];

            case Type.IgnoreDefWindDam:
                return fightPointInfo[FightingmarkEmun.IgnoreDefWindDam].ValueList[0];

            case Type.IgnoreDefIceDam:
                return fightPointInfo[FightingmarkEmun.IgnoreDefIceDam].ValueList[0];

            case Type.IgnoreDefPoisonDam:
                return fightPointInfo[FightingmarkEmun.IgnoreDefPoisonDam].ValueList[0];

            case Type.Strongvertigo:
                return fightPointInfo[FightingmarkEmun.Strongvertigo].ValueList[0];

            case Type.Strongfreeze:
                return fightPointInfo[FightingmarkEmun.Strongfreeze].ValueList[0];

            case Type.Strongslowdown:
                return fightPointInfo[FightingmarkEmun.Strongslowdown].ValueList[0];

			// These three resistance keys use the DefStrong rows here, while GetDouble returns a
			// fixed 0 for them.
			case Type.StunResistance:
				return fightPointInfo[FightingmarkEmun.DefStrongvertigo].ValueList[0];//抗强眩
			case Type.FreezeResistance:
				return fightPointInfo[FightingmarkEmun.DefStrongfreeze].ValueList[0];//抗强定
			case Type.SlowdownResistance:
				return fightPointInfo[FightingmarkEmun.DefStrongslowdown].ValueList[0];//抗强减

        }
        // Keys without a case, including Nono and the pet keys, log an error and weigh 0.
        NKDebugTool.LogErrorFormat("未知类型: {0}", type);
        return 0;
    }

    /// <summary>
    /// Returns column value of the attack-factor row for occupations 0 to 3; any other occupation
    /// logs an error and yields the neutral factor 1, leaving the weight unscaled.
    /// </summary>
    public static double GetAtkPercentByOccupation(int occupation, int value = 0)
    {
        var fightPointInfo = TeldeRia.Common.Manager.DataTableManager.Get<ConfigFightingmark>().FightingmarkXmlNodeDict;

        double retValue = 1;
        switch (occupation)
        {
            case 0:
                retValue = fightPointInfo[FightingmarkEmun.Occupation_0atk_percent].ValueList[value];
                break;
            case 1:
                retValue = fightPointInfo[FightingmarkEmun.Occupation_1atk_percent].ValueList[value];
                break;
            case 2:
                retValue = fightPointInfo[FightingmarkEmun.Occupation_2atk_percent].ValueList[value];
                break;
            case 3:
                retValue = fightPointInfo[FightingmarkEmun.Occupation_3atk_percent].ValueList[value];
                break;
            default:
                NKDebugTool.LogErrorFormat("未知职业 {0}", occupation);
                break;
        }
        return retValue;
    }

    /// <summary>
    /// Same lookup for the Hp factor, also falling back to 1 for an unknown occupation.
    /// </summary>
    public static double GetHpPercentByOccupation(int occupation, int value = 0)
    {
        var fightPointInfo = TeldeRia.Common.Manager.DataTableManager.Get<ConfigFightingmark>().FightingmarkXmlNodeDict;

        double retValue = 1;
        switch (occupation)
        {
            case 0:
                retValue = fightPointInfo[FightingmarkEmun.Occupation_0hp_percent].ValueList[value];
                break;
            case 1:
                retValue = fightPointInfo[FightingmarkEmun.Occupation_1hp_percent].ValueList[value];
                break;
            case 2:
                retValue = fightPointInfo[FightingmarkEmun.Occupation_2hp_percent].ValueList[value];
                break;
            case 3:
                retValue = fightPointInfo[FightingmarkEmun.Occupation_3hp_percent].ValueList[value];
                break;
            default:
                NKDebugTool.LogErrorFormat("未知职业 {0}", occupation);
                break;
        }
        return retValue;
    }

    /// <summary>
    /// Physical attack total used by the crit weights: (MinAttack + MaxAttack) * 5, computed in
    /// double and narrowed to float, so MinAttack 80 and MaxAttack 120 give 1000. A null argument
    /// selects the local role.
    /// </summary>
    private static float GetAllAtkPointP(RoleData OtherRoleProps = null)
    {
        EquipPropsData RoleP;

        if (OtherRoleProps == null)
        {
            RoleP = TeldeRia.Common.Data.GameGlobal.Data.roleData.roleProp;
        }
        else
            RoleP = OtherRoleProps.roleProp;

        return (float)((RoleP.MinAttack + RoleP.MaxAttack) * 5d);
    }
    /// <summary>
    /// Magic counterpart of GetAllAtkPointP: (MinMAttack + MaxMAttack) * 5.
    /// </summary>
    private static float GetAllAtkPointM(RoleData OtherRoleProps = null)
    {
        EquipPropsData RoleP;

        if (OtherRoleProps == null)
        {
            RoleP = TeldeRia.Common.Data.GameGlobal.Data.roleData.roleProp;
        }
        else
            RoleP = OtherRoleProps.roleProp;

        return (float)((RoleP.MinMAttack + RoleP.MaxMAttack) * 5d);
    }
    /// <summary>
    /// Hp contribution of a role, the MaxHp weight times MaxHP, used to scale the crit-resistance
    /// weights. A null argument selects the local role for both the weight and the MaxHP.
    /// </summary>
    private static float GetAllHpPoint(RoleData OtherRoleProps = null)
    {
        double hpFightP = 0;

        if (OtherRoleProps == null)
        {
            hpFightP = GetUnityAttriputeFightPoint(Type.MaxHp, OtherRoleProps) * TeldeRia.Common.Data.GameGlobal.Data.roleData.roleProp.MaxHP;
        }
        else
        {
            hpFightP = GetUnityAttriputeFightPoint(Type.MaxHp, OtherRoleProps) * OtherRoleProps.roleProp.MaxHP;
        }

        return (float)hpFightP;
    }

    /// <summary>
    /// 装备附加属性-战斗力
    /// </summary>
    /// <returns>more： </returns>
    public static int GetFightPoint_EquipAddProp(GoodsData goods, RoleData OtherRole = null)
    {
        // Items without base properties add nothing, and the empty-table check keeps the
        // dictionary reads below from running against unloaded parameters.
        if (goods.newBaseProperty == null) return 0;
        if (DataTableManager.Get<ConfigSystemParams>().Dict.Count == 0)
        {
            NKDebugTool.LogError("配置表数据为空");
            return 0;
        }
        // Each rate list is comma-separated with one entry per append level, indexed directly by
        // AppendPropLev: "1,1.1,1.2" at level 2 gives 1.2. double.Parse follows the current
        // culture, so the decimal separator in the table must match it.
        string[] HpLevelRate = DataTableManager.Get<ConfigSystemParams>().Dict["ForgeLevelAddMaxLifeVRates"].Value.Split(',');
        double HpLvRate = double.Parse(HpLevelRate[goods.AppendPropLev]);

        string[] AttackLevelRate = DataTableManager.Get<ConfigSystemParams>().Dict["ZhuiJiaLevelAddAttackRates"].Value.Split(',');
        double AttackLvRate = double.Parse(AttackLevelRate[goods.AppendPropLev]);

        string[] DefenseLevelRate = DataTableManager.Get<ConfigSystemParams>().Dict["ForgeLevelAddDefenseRates"].Value.Split(',');
        double DefenseLvRate = double.Parse(HpLevelRate[goods.AppendPropLev]);

        ///计算战斗力
        /// =sum{ 属性战斗力系数 * 属性值 * 追加等级系数 (攻击力有系数 生命)}
        double equipFightP = 0;
        // The sum is weight times value times level rate. An attack rate of 0 for the item's level
        // stops the loop on its first pass, so the whole append score, Hp included, is 0.
        foreach (ProAgile proAgile in goods.newBaseProperty.baseProperty.Values)
        {
            if (AttackLvRate == 0)
                break;
            // Property ids without a mapping become Nono and reach the default case, which logs
            // and adds nothing.
            Type curType = GetExtPropIndexesBaseEquip(proAgile.ID);
            double singleP = GetUnityAttriputeFightPoint(curType, OtherRole) * proAgile.vale;
            switch (curType)
            {
                // Defense, hit and dodge count toward GetFightPoint_EquipBase but add nothing to
                // this append score.
                case Type.pDefense:
                case Type.mDefense://防御属性
                case Type.pHit:
                case Type.mHit:
                case Type.pDodge:
                case Type.mDodge:
                    break;
                case Type.pMinAttack:
                case Type.pMaxAttack:
                case Type.mMinAttack:
                case Type.mMaxAttack://攻击属性
                    equipFightP += singleP * AttackLvRate;
                    break;
                // Hp properties use the Hp rate: weight 0.6, vale 500 and HpLvRate 1.2 add 360.
                case Type.MaxHp://生命属性
                    equipFightP += singleP * HpLvRate;
                    break;
                default:
                    NKDebugTool.LogErrorFormat("未知类型: {0}", curType);
                    break;
            }
        }

        //log
        if (ShowDebugLog && AttackLvRate != 0)
        {
            string logStr = string.Empty;

            logStr += string.Format("\r\nName: {0}  ID: {1}", GlobalMethod.GetGoodsNameByID(goods.GoodsID, false), goods.GoodsID);
            logStr += string.Format("\r\n    {0} -> {1} * {2} = {3}", GameGlobal.GetLang("属性"), GameGlobal.GetLang("加成比"), GameGlobal.GetLang("基础属性提供战力"), GameGlobal.GetLang("结果"));

            foreach (ProAgile proAgile in goods.newBaseProperty.baseProperty.Values)
            {
                Type curType = GetExtPropIndexesBaseEquip(proAgile.ID);
                double singleP = GetUnityAttriputeFightPoint(curType, OtherRole) * proAgile.vale;
                switch (curType)
                {
                    case Type.pMinAttack:
                    case Type.pMaxAttack:
                    case Type.mMinAttack:
                    case Type.mMaxAttack://攻击属性
                        logStr += string.Format("\r\n    {0} -> {1} * {2} = {3}", curType, AttackLvRate, singleP, singleP * AttackLvRate);
                        break;
                    case Type.MaxHp://生命属性
                        logStr += string.Format("\r\n    {0} -> {1} * {2} = {3}", curType, HpLvRate, singleP, singleP * HpLvRate);
                        break;
                    default:
                        break;
                }
            }
            logStr += string.Format("\r\n    All = {0}", equipFightP);
            GlobalMethod.Log(logStr);
        }
        // The cast truncates toward zero, so 359.9 becomes 359.
        return (int)equipFightP;
    }

    /// <summary>
    /// 装备卓越属性-战斗力
    /// </summary>
    /// <returns>more： </returns>
    public static int GetFightPoint_EquipProperty(GoodsData goods, RoleData OtherData = null)
    {
        // Scores the item's excellence entries from EpicPro.online; items without that dictionary
        // score 0.
        if (goods.EpicPro.online == null) return 0;
        ///计算战斗力
        /// =sum{ 属性战斗力系数*属性值}
        double equipFightP = 0;
        foreach (EquipProAgile eqPro in goods.EpicPro.online.Values)
        {
            foreach (ProAgile proAgile in eqPro.vale)
            {
                // Excellence entries are identified by effectID, whereas base properties are
                // identified by ProAgile.ID.
                Type curType = GetProAgileProType(proAgile.effectID);
                switch (curType)
                {
                    // Attack-percent entries take a percentage of the item's own matching base
                    // value: weight 2, base MinAttack 150 and vale 10 add 2 * 150 * 10 * 0.01 =
                    // 30.
                    case Type.pMinAttackPercent:
                        {
                            //比例转为万分比
                            equipFightP += GetUnityAttriputeFightPoint(Type.pMinAttack, OtherData) * GetProValue_EquipBase(goods, Type.pMinAttack) * proAgile.vale * 0.01f;
                        }
                        break;
                    case Type.pMaxAttackPercent:
                        {
                            //比例转为万分比
                            equipFightP += GetUnityAttriputeFightPoint(Type.pMaxAttack, OtherData) * GetProValue_EquipBase(goods, Type.pMaxAttack) * proAgile.vale * 0.01f;
                        }
                        break;
                    case Type.mMinAttackPercent:
                        {
                            //比例转为万分比
                            equipFightP += GetUnityAttriputeFightPoint(Type.mMinAttack, OtherData) * GetProValue_EquipBase(goods, Type.mMinAttack) * proAgile.vale * 0.01f;
                        }
                        break;
                    case Type.mMaxAttackPercent:
                        {
                            //比例转为万分比
                            equipFightP += GetUnityAttriputeFightPoint(Type.mMaxAttack, OtherData) * GetProValue_EquipBase(goods, Type.mMaxAttack) * proAgile.vale * 0.01f;
                        }
                        break;
                    // Base-boost entries take vale percent of the item's whole base score: base
                    // score 400 and vale 5 add 20.
                    case Type.BassProUpPercent:
                        {
                            //比例转为万分比
                            equipFightP += GetFightPoint_EquipBase(goods, OtherData) * proAgile.vale * 0.01f;
                        }
                        break;
                    default:
                        // Every other entry is a flat weight times value; an unmapped effectID
                        // becomes Nono and adds 0 after error logs from both mapping and
                        // weighting.
                        equipFightP += GetUnityAttriputeFightPoint(curType, OtherData) * proAgile.vale;
                        break;
                }
            }
        }

        //log
        if (ShowDebugLog)
        {
            string logStr = string.Empty;

            logStr += string.Format("\r\nName: {0}  ID: {1}", GlobalMethod.GetGoodsNameByID(goods.GoodsID, false), goods.GoodsID);
            foreach (EquipProAgile eqPro in goods.EpicPro.online.Values)
            {
                foreach (ProAgile proAgile in eqPro.vale)
                {
                    Type curType = GetProAgileProType(proAgile.effectID);
                    switch (curType)
                    {
                        case Type.pMinAttackPercent:
                            {
                                //比例转为万分比
                                logStr += string.Format("\r\n    {0} -> {1} * {2} * {3}  * 0.01= {4}",
                                    curType, GetUnityAttriputeFightPoint(Type.pMinAttack, OtherData), GetProValue_EquipBase(goods, Type.pMinAttack), proAgile.vale,
                                    GetUnityAttriputeFightPoint(Type.pMinAttack, OtherData) * GetProValue_EquipBase(goods, Type.pMinAttack) * proAgile.vale * 0.01f);
                            }
                            break;
                        case Type.pMaxAttackPercent:
                            {
                                //比例转为万分比
                                logStr += string.Format("\r\n    {0} -> {1} * {2} * {3}  * 0.01= {4}",
                                    curType, GetUnityAttriputeFightPoint(Type.pMaxAttack, OtherData), GetProValue_EquipBase(goods, Type.pMaxAttack), proAgile.vale,
                                    GetUnityAttriputeFightPoint(Type.pMaxAttack, OtherData) * GetProValue_EquipBase(goods, Type.pMaxAttack) * proAgile.vale * 0.01f);
                            }
                            break;
                        case Type.mMinAttackPercent:
                            {
                                //比例转为万分比
                                logStr += string.Format("\r\n    {0} -> {1} * {2} * {3}  * 0.01= {4}",
                                    curType, GetUnityAttriputeFightPoint(Type.mMinAttack, OtherData), GetProValue_EquipBase(goods, Type.mMinAttack), proAgile.vale,
                                    GetUnityAttriputeFightPoint(Type.mMinAttack, OtherData) * GetProValue_EquipBase(goods, Type.mMinAttack) * proAgile.vale * 0.01f);
                            }
                            break;
                        case Type.mMaxAttackPercent:
                            {
                                //比例转为万分比
                                logStr += string.Format("\r\n    {0} -> {1} * {2} * {3}  * 0.01= {4}",
                                    curType, GetUnityAttriputeFightPoint(Type.mMaxAttack, OtherData), GetProValue_EquipBase(goods, Type.mMaxAttack), proAgile.vale,
                                    GetUnityAttriputeFightPoint(Type.mMaxAttack, OtherData) * GetProValue_EquipBase(goods, Type.mMaxAttack) * proAgile.vale * 0.01f);
                            }
                            break;
                        case Type.BassProUpPercent:
                            {
                                //比例转为万分比
                                logStr += string.Format("\r\n    {0} -> {1} * {2} * 0.01= {3}",
                                    curType, GetFightPoint_EquipBase(goods), proAgile.vale,
                                    GetFightPoint_EquipBase(goods) * proAgile.vale * 0.01f);
                            }
                            break;
                        default:
                            logStr += string.Format("\r\n    {0} -> {1} * {2} = {3}", curType, GetUnityAttriputeFightPoint(curType, OtherData), proAgile.vale, GetUnityAttriputeFightPoint(curType, OtherData) * proAgile.vale);
                            break;
                    }
                }
            }

            logStr += string.Format("\r\n    All = {0}", equipFightP);
            GlobalMethod.Log(logStr);
        }
        return (int)equipFightP;
    }

    /// <summary>
    /// 装备打造-战斗力
    /// </summary>
    /// <returns>more： </returns>
    public static int GetFightPoint_EquipForge(GoodsData goods, RoleData OtherRole = null)
    {
        // Forge power is the base score times the summed forge levels as a percent: base 500 with
        // forge levels 3, 4 and 5 (total 12) gives 60. Items with no ForgeProps score 0.
        if (null == goods.ForgeProps)
            return 0;

        float equipFightP = 0;

        float ForgeTotalLv = 0;
        foreach (int lv in goods.ForgeProps)
        {
            ForgeTotalLv += lv;
        }
        equipFightP = GetFightPoint_EquipBase(goods, OtherRole) * ForgeTotalLv * 0.01f;

        //log
        if (ShowDebugLog)
        {
            string logStr = string.Empty;

            logStr += string.Format("\r\nName: {0}  ID: {1}", GlobalMethod.GetGoodsNameByID(goods.GoodsID, false), goods.GoodsID);
            logStr += string.Format("\r\n    All = {0}", equipFightP);
            GlobalMethod.Log(logStr);
        }
        return (int)equipFightP;
    }

    /// <summary>
    /// Sum of weight times value over the base properties, with no append or forge rate; the forge
    /// and base-boost scores take their percentages of this value. An item without base properties
    /// scores 0, and the total is truncated to int.
    /// </summary>
    public static int GetFightPoint_EquipBase(GoodsData goods, RoleData OtherRole = null)
    {
        double equipFightP = 0;
        if (goods.newBaseProperty != null)
        {
            foreach (ProAgile proAgile in goods.newBaseProperty.baseProperty.Values)
            {
                Type curType = GetExtPropIndexesBaseEquip(proAgile.ID);
                equipFightP += GetUnityAttriputeFightPoint(curType, OtherRole) * proAgile.vale;
            }
        }
        return (int)equipFightP;
    }

    /// <summary>
    /// Returns the value of the first base property that maps to the requested Type, or 0 when none
    /// does; newBaseProperty must be set before this is called.
    /// </summary>
    private static int GetProValue_EquipBase(GoodsData goods, Type type)
    {
        foreach (ProAgile proAgile in goods.newBaseProperty.baseProperty.Values)
        {
            Type curType = GetExtPropIndexesBaseEquip(proAgile.ID);
            if (curType == type)
            {
                return proAgile.vale;
            }
        }
        return 0;
    }

    /// <summary>
    /// Estimates a role's innate combat power from tables rather than its current stats. Attribute
    /// points from level and rebirths are split across STR, INT, DEX and VIT in the occupation's
    /// base ratio, then the occupation and level row supplies base Hp, Mp, recoveries, defenses,
    /// attacks, hit, dodge and crit damage. Each amount is multiplied by its weight from
    /// GetUnityAttriputeFightPoint, and terms written as 0 times a weight add nothing.
    /// </summary>
    public static int GetFightPoint_RoleBase(RoleData OtherRole = null)
    {
        double roleFightPoint = 0;

        float reincarnationPoint = 0;
        int RoleOccupation = 0;
        int RoleLevel = 0;
        int ReincarnationCount = 0;

        if (OtherRole != null)
        {
            RoleOccupation = OtherRole.Occupation;
            // Level 35 with two rebirths gives 235, the number also passed to GetPlayerOccupation
            // below.
            RoleLevel = OtherRole.Level + OtherRole.ChangeLifeCount * 100;
            ReincarnationCount = OtherRole.ChangeLifeCount;
        }
        else
        {
            // For the local role these values come from GetInt, which reads 0 while no role
            // exists.
            RoleOccupation = GetInt(Type.Occupation);
            // For the local role and for OtherRole alike, the level here includes RebirthCount*100.
            RoleLevel = GetInt(Type.Level) + GetInt(Type.RebirthCount) * 100;
            ReincarnationCount = GetInt(Type.RebirthCount);
        }


        OccupationBasePropsNode playerOcc = DataTableManager.Get<ConfigOccupationBaseProps>().GetNodeByOccupation(RoleOccupation);
        int basicSummary = playerOcc.Strength;
        int intelligenceSummary = playerOcc.Intelligence;
        int DexteritySummary = playerOcc.Dexterity;
        int ConstitutionSummary = playerOcc.Constitution;

        // The sum of the occupation's four base attributes must be non-zero, since
        // reincarnationPoint is shared out in that same ratio.
        float totalSummary = basicSummary + intelligenceSummary + DexteritySummary + ConstitutionSummary;

        int i = 0;
        // Each completed rebirth tier i adds its JiaDian times 100, then the current tier (Dict[i]
        // after the loop, with i equal to the rebirth count) is multiplied by the effective level.
        // One rebirth, JiaDian 5 for tier 0 and 6 for tier 1, and effective level 135 give 500 +
        // 810 = 1310 points.
        for (i = 0; i < ReincarnationCount; i++)
        {
            reincarnationPoint += (DataTableManager.Get<ConfigReincarnationPoint>().Dict[i].JiaDian * 100f);
        }

        reincarnationPoint += DataTableManager.Get<ConfigReincarnationPoint>().Dict[i].JiaDian * RoleLevel;

        // The split keeps the base ratio: base STR 10, INT 5, DEX 5 and VIT 20 (total 40) with
        // 1310 points give STR 327.5.
        float basSummary = reincarnationPoint * basicSummary / totalSummary;
        float InteSummary = reincarnationPoint * intelligenceSummary / totalSummary;
        float DexSummary = reincarnationPoint * DexteritySummary / totalSummary;
        float ConSummary = reincarnationPoint * ConstitutionSummary / totalSummary;

        roleFightPoint += basSummary * GetUnityAttriputeFightPoint(Type.STR, OtherRole);
        roleFightPoint += InteSummary * GetUnityAttriputeFightPoint(Type.INT, OtherRole);
        roleFightPoint += DexSummary * GetUnityAttriputeFightPoint(Type.DEX, OtherRole);
        roleFightPoint += ConSummary * GetUnityAttriputeFightPoint(Type.VIT, OtherRole);


        PlayerOccupationNode playerOccupationNode = DataTableManager.Get<ConfigPlayerOccupation>().GetPlayerOccupation(RoleOccupation, RoleLevel);

        // The Hp term uses the Hp weight, which already includes the occupation's Hp factor.
        double hpV = playerOccupationNode.LifeV * GetUnityAttriputeFightPoint(Type.Hp, OtherRole);
        double hpLife = playerOccupationNode.RecoverLifeV * GetUnityAttriputeFightPoint(Type.HpRecover, OtherRole);
        double mpV = playerOccupationNode.MagicV * GetUnityAttriputeFightPoint(Type.Mp, OtherRole);
        double mpMagic = playerOccupationNode.RecoverMagicV * GetUnityAttriputeFightPoint(Type.MpRecover, OtherRole);

        double minDefenseV = playerOccupationNode.MinDefenseV * GetUnityAttriputeFightPoint(Type.pDefense, OtherRole);
        double minMDefenseV = playerOccupationNode.MinMDefenseV * GetUnityAttriputeFightPoint(Type.mDefense, OtherRole);
        double minAttackV = playerOccupationNode.MinAttackV * GetUnityAttriputeFightPoint(Type.pMinAttack, OtherRole);
        double maxAttackV = playerOccupationNode.MaxAttackV * GetUnityAttriputeFightPoint(Type.pMaxAttack, OtherRole);
        double minMAttackV = playerOccupationNode.MinMAttackV * GetUnityAttriputeFightPoint(Type.mMinAttack, OtherRole);
        double maxMAttackV = playerOccupationNode.MaxMAttackV * GetUnityAttriputeFightPoint(Type.mMaxAttack, OtherRole);
        double HitV = playerOccupationNode.HitV * GetUnityAttriputeFightPoint(Type.pHit, OtherRole);
        double MGHitV = playerOccupationNode.MGHitV * GetUnityAttriputeFightPoint(Type.mHit, OtherRole);
        double DodgeV = playerOccupationNode.Dodge * GetUnityAttriputeFightPoint(Type.pDodge, OtherRole);
        double MGDodgeV = playerOccupationNode.MGDodgeV * GetUnityAttriputeFightPoint(Type.mDodge, OtherRole);
        double PHCritV = 0 * GetUnityAttriputeFightPoint(Type.mCrit, OtherRole);
        double MGCRiV = 0 * GetUnityAttriputeFightPoint(Type.mCrit, OtherRole);
        double PHCriPercent = playerOccupationNode.BaseAddPHCriPercent * GetUnityAttriputeFightPoint(Type.pCritDamage, OtherRole);
        double MGCriPercent = playerOccupationNode.BaseAddMGCriPercent * GetUnityAttriputeFightPoint(Type.mCritDamage, OtherRole);
        double DePHCriV = 0 * GetUnityAttriputeFightPoint(Type.pCritResistance, OtherRole);
        double DeMGCriV = 0 * GetUnityAttriputeFightPoint(Type.mCritResistance, OtherRole);
        double DePHCriPercent = 0 * GetUnityAttriputeFightPoint(Type.pCritResistanceDatage, OtherRole);
        double DeMGCriPercent = 0 * GetUnityAttriputeFightPoint(Type.mCritResistanceDatage, OtherRole);

        double fireV = 0 * GetUnityAttriputeFightPoint(Type.Fire, OtherRole);
        double electricityV = 0 * GetUnityAttriputeFightPoint(Type.Lightning, OtherRole);
        double windV = 0 * GetUnityAttriputeFightPoint(Type.Wind, OtherRole);
        double iceV = 0 * GetUnityAttriputeFightPoint(Type.Ice, OtherRole);
        double poisonV = 0 * GetUnityAttriputeFightPoint(Type.Drug, OtherRole);
        double deFireV = 0 * GetUnityAttriputeFightPoint(Type.FireResistance, OtherRole);
        double deElectricityV = 0 * GetUnityAttriputeFightPoint(Type.LightningResistance, OtherRole);
        double deWindV = 0 * GetUnityAttriputeFightPoint(Type.WindResistance, OtherRole);
        double deIceV = 0 * GetUnityAttriputeFightPoint(Type.IceResistance, OtherRole);
        double dePoisonV = 0 * GetUnityAttriputeFightPoint(Type.DrugResistance, OtherRole);
        double deAllV = 0 * GetUnityAttriputeFightPoint(Type.AllResistance, OtherRole);

        double DecreaseInjurePercent = 0 * GetUnityAttriputeFightPoint(Type.pReduceDamage, OtherRole);
        double DecreaseMagicInjurePercent = 0 * GetUnityAttriputeFightPoint(Type.mReduceDamage, OtherRole);
        double DecreaseInjurePercentV = 0 * GetUnityAttriputeFightPoint(Type.allReduceDamage, OtherRole);
        roleFightPoint += hpV + hpLife + mpV + mpMagic + minDefenseV +
            minMDefenseV + minAttackV + maxAttackV + minMAttackV + maxMAttackV +
            HitV + MGHitV + DodgeV + MGDodgeV + PHCritV + MGCRiV +
            PHCriPercent + MGCriPercent + DePHCriV + DeMGCriV + DePHCriPercent + DeMGCriPercent +
            fireV + electricityV + windV + iceV + poisonV + deFireV + deElectricityV + deWindV + deIceV + dePoisonV + deAllV +
            DecreaseInjurePercent + DecreaseMagicInjurePercent + DecreaseInjurePercentV;

        // The log lists every term of the sum in the form amount * weight = product, followed by
        // the total.
        if (ShowDebugLog)
        {
            string logStr = "\r\n人物基础属性提供战斗力";
            logStr += string.Format("\r\nSTR -> {0} * {1} = {2}", basSummary, GetUnityAttriputeFightPoint(Type.STR), basSummary * GetUnityAttriputeFightPoint(Type.STR));
            logStr += string.Format("\r\nINT -> {0} * {1} = {2}", InteSummary, GetUnityAttriputeFightPoint(Type.INT), InteSummary * GetUnityAttriputeFightPoint(Type.INT));
            logStr += string.Format("\r\nDEX -> {0} * {1} = {2}", DexSummary, GetUnityAttriputeFightPoint(Type.DEX), DexSummary * GetUnityAttriputeFightPoint(Type.DEX));
            logStr += string.Format("\r\nVIT -> {0} * {1} = {2}", ConSummary, GetUnityAttriputeFightPoint(Type.VIT), ConSummary * GetUnityAttriputeFightPoint(Type.VIT));
            logStr += string.Format("\r\nhp -> {0} * {1} = {2}", playerOccupationNode.LifeV, GetUnityAttriputeFightPoint(Type.Hp), hpV);
            logStr += string.Format("\r\nhpRecover -> {0} * {1} = {2}", playerOccupationNode.RecoverLifeV, GetUnityAttriputeFightPoint(Type.HpRecover), hpLife);
            logStr += string.Format("\r\nmp -> {0} * {1} = {2}", playerOccupationNode.MagicV, GetUnityAttriputeFightPoint(Type.Mp), mpV);
            logStr += string.Format("\r\nmpRecover -> {0} * {1} = {2}", playerOccupationNode.RecoverMagicV, GetUnityAttriputeFightPoint(Type.MpRecover), mpMagic);
            logStr += string.Format("\r\npDefense -> {0} * {1} = {2}", playerOccupationNode.MinDefenseV, GetUnityAttriputeFightPoint(Type.pDefense), minDefenseV);
            logStr += string.Format("\r\nmDefense -> {0} * {1} = {2}", playerOccupationNode.MinMDefenseV, GetUnityAttriputeFightPoint(Type.mDefense), minMDefenseV);
            logStr += string.Format("\r\npMinAtk -> {0} * {1} = {2}", playerOccupationNode.MinAttackV, GetUnityAttriputeFightPoint(Type.pMinAttack), minAttackV);
            logStr += string.Format("\r\npMaxAtk -> {0} * {1} = {2}", playerOccupationNode.MaxAttackV, GetUnityAttriputeFightPoint(Type.pMaxAttack), maxAttackV);
            logStr += string.Format("\r\nmMinAtk -> {0} * {1} = {2}", playerOccupationNode.MinMAttackV, GetUnityAttriputeFightPoint(Type.mMinAttack), minMAttackV);
            logStr += string.Format("\r\nmMaxAtk -> {0} * {1} = {2}", playerOccupationNode.MaxMAttackV, GetUnityAttriputeFightPoint(Type.mMaxAttack), maxMAttackV);
            logStr += string.Format("\r\npHit -> {0} * {1} = {2}", playerOccupationNode.HitV, GetUnityAttriputeFightPoint(Type.pHit), HitV);
            logStr += string.Format("\r\nmHit -> {0} * {1} = {2}", playerOccupationNode.MGHitV, GetUnityAttriputeFightPoint(Type.mHit), MGHitV);
            logStr += string.Format("\r\npDodge -> {0} * {1} = {2}", playerOccupationNode.Dodge, GetUnityAttriputeFightPoint(Type.pDodge), DodgeV);
            logStr += string.Format("\r\nmDodge -> {0} * {1} = {2}", playerOccupationNode.MGDodgeV, GetUnityAttriputeFightPoint(Type.mDodge), MGDodgeV);
            logStr += string.Format("\r\npCrit -> {0} * {1} = {2}", 0, GetUnityAttriputeFightPoint(Type.pCrit), PHCritV);
            logStr += string.Format("\r\nmCrit -> {0} * {1} = {2}", 0, GetUnityAttriputeFightPoint(Type.mCrit), MGCRiV);
            logStr += string.Format("\r\npCritDamage -> {0} * {1} = {2}", playerOccupationNode.BaseAddPHCriPercent, GetUnityAttriputeFightPoint(Type.pCritDamage), PHCriPercent);
            logStr += string.Format("\r\nmCritDamage -> {0} * {1} = {2}", playerOccupationNode.BaseAddMGCriPercent, GetUnityAttriputeFightPoint(Type.mCritDamage), MGCriPercent);
            logStr += string.Format("\r\npCritResistance -> {0} * {1} = {2}", 0, GetUnityAttriputeFightPoint(Type.pCritResistance), DePHCriV);
            logStr += string.Format("\r\nmCritResistance -> {0} * {1} = {2}", 0, GetUnityAttriputeFightPoint(Type.mCritResistance), DeMGCriV);
            logStr += string.Format("\r\npCritResistanceDatage -> {0} * {1} = {2}", 0, GetUnityAttriputeFightPoint(Type.pCritResistanceDatage), DePHCriPercent);
            logStr += string.Format("\r\nmCritResistanceDatage -> {0} * {1} = {2}", 0, GetUnityAttriputeFightPoint(Type.mCritResistanceDatage), DeMGCriPercent);
            logStr += string.Format("\r\nFire -> {0} * {1} = {2}", 0, GetUnityAttriputeFightPoint(Type.Fire), fireV);
            logStr += string.Format("\r\nLightning -> {0} * {1} = {2}", 0, GetUnityAttriputeFightPoint(Type.Lightning), electricityV);
            logStr += string.Format("\r\nWind -> {0} * {1} = {2}", 0, GetUnityAttriputeFightPoint(Type.Wind), windV);
            logStr += string.Format("\r\nIce -> {0} * {1} = {2}", 0, GetUnityAttriputeFightPoint(Type.Ice), iceV);
            logStr += string.Format("\r\nDrug -> {0} * {1} = {2}", 0, GetUnityAttriputeFightPoint(Type.Drug), poisonV);
            logStr += string.Format("\r\nFireResistance -> {0} * {1} = {2}", 0, GetUnityAttriputeFightPoint(Type.FireResistance), deFireV);
            logStr += string.Format("\r\nLightningResistance -> {0} * {1} = {2}", 0, GetUnityAttriputeFightPoint(Type.LightningResistance), deElectricityV);
            logStr += string.Format("\r\nWindResistance -> {0} * {1} = {2}", 0, GetUnityAttriputeFightPoint(Type.WindResistance), deWindV);
            logStr += string.Format("\r\nIceResistance -> {0} * {1} = {2}", 0, GetUnityAttriputeFightPoint(Type.IceResistance), deIceV);
            logStr += string.Format("\r\nDrugResistance -> {0} * {1} = {2}", 0, GetUnityAttriputeFightPoint(Type.DrugResistance), dePoisonV);
            logStr += string.Format("\r\nAllResistance -> {0} * {1} = {2}", 0, GetUnityAttriputeFightPoint(Type.AllResistance), deAllV);
            logStr += string.Format("\r\npReduceDamage -> {0} * {1} = {2}", 0, GetUnityAttriputeFightPoint(Type.pReduceDamage), DecreaseInjurePercent);
            logStr += string.Format("\r\nmReduceDamage -> {0} * {1} = {2}", 0, GetUnityAttriputeFightPoint(Type.mReduceDamage), DecreaseMagicInjurePercent);
            logStr += string.Format("\r\nallReduceDamage -> {0} * {1} = {2}", 0, GetUnityAttriputeFightPoint(Type.allReduceDamage), DecreaseInjurePercentV);
            logStr += string.Format("\r\nAll -> {0}", roleFightPoint);
            GlobalMethod.Log(logStr);
        }
        return (int)roleFightPoint;
    }

    //计算宝石战力
    private static int GetFightPoint_GemStone(RoleData roleData = null)
    {
        // Adds the gem score and, when GemConId is positive, the gem-combination score from
        // EquipScoreMgr for every item with Using above 0 and at least one hole state. Without
        // role data or a goods list it returns 0.
        int retPoint = 0;

        if (null == roleData)
        {
            roleData = TeldeRia.Common.Data.GameGlobal.Data.roleData;
        }

        if (null == roleData || roleData.GoodsDataList == null)
        {
            return retPoint;
        }

        if (roleData.GoodsDataList.Count > 0)
        {
            for (int i = 0; i < roleData.GoodsDataList.Count; i++)
            {
                var good = roleData.GoodsDataList[i];
                if (good.Using <= 0 || good.HoleStates == null || good.HoleStates.Count == 0)
                    continue;

                //镶嵌宝石的战力
                retPoint += EquipScoreMgr.Share.GetGemScoreFormGood(good);

                //镶嵌宝石的星级组合战力
                if (good.GemCombinationEff != null && good.GemCombinationEff.GemConId > 0)
                {
                    retPoint += EquipScoreMgr.Share.GetGemCombinationFormGood(good);
                }
            }
        }

        return retPoint;
    }

    /// <summary>
    /// For the local role the score comes straight from MagicWeaponManager; for another role a
    /// RoleDataSelect is filled with the goods list, FabaoIndex and FabaoSetAttr and passed in
    /// instead.
    /// </summary>
    private static int GetFightPoint_Fabao(RoleData roleData = null)
    {
        //如果没有传roleData表示是查看自己的法宝藍绩
        if (null == roleData)
        {
            return MagicWeaponManager.Instance.GetFabaoLanScore();
        }

        RoleDataSelect roleDataSelect = new RoleDataSelect();
        //以下是必须的
        roleDataSelect.GoodsDataList = roleData.GoodsDataList;
        roleDataSelect.FabaoIndex = roleData.FabaoIndex;
        roleDataSelect.FabaoSetAttr = roleData.FabaoSetAttr;

        return MagicWeaponManager.Instance.GetOtherRoleFabaoLanScore(roleDataSelect);
    }

    /// <summary>
    /// 计算宠物战斗力
    /// </summary>
    /// <param name="roleData"></param>
    /// <returns></returns>
    private static int GetFightPoint_Pet(RoleData roleData = null)
    {
        // Pet power is the highest totalcombatforce among the role's pets, not their sum. No pets
        // gives 0, and since retPoint starts at 0, pets whose values are all zero or negative also
        // give 0.
        if (roleData == null)
        {
            roleData = TeldeRia.Common.Data.GameGlobal.Data.roleData;
        }

        if (null == roleData || null == roleData.PetClientList || roleData.PetClientList.Count == 0)
        {
            return 0;
        }

        int retPoint = 0;
        for (int i = 0; i < roleData.PetClientList.Count; i++)
        {
            if (roleData.PetClientList[i].totalcombatforce > retPoint)
            {
                retPoint = roleData.PetClientList[i].totalcombatforce;
            }
        }

        return retPoint;
    }

    /// <summary>
    /// Translates an excellence effect id into Type so equipment entries can reuse the attribute
    /// weights. Percent-of-attack ids map to the attack-percent keys that
    /// GetFightPoint_EquipProperty treats specially; unknown ids log and return Nono.
    /// </summary>
    private static Type GetProAgileProType(int effectID)
    {
        switch ((ExcellencePorp)effectID)
        {
            case ExcellencePorp.Strength:
                return Type.STR;
            case ExcellencePorp.Intelligence:
                return Type.INT;
            case ExcellencePorp.Constitution:
                return Type.VIT;
            case ExcellencePorp.Dexterity:
                return Type.DEX;

            case ExcellencePorp.MinAttack:
                return Type.pMinAttack;
            case ExcellencePorp.MaxAttack:
                return Type.pMaxAttack;
            case ExcellencePorp.EXCELLENCEPORP3:
                return Type.pMinAttackPercent;
            case ExcellencePorp.EXCELLENCEPORP4:
                return Type.pMaxAttackPercent;

            case ExcellencePorp.MinMAttack:
                return Type.mMinAttack;
            case ExcellencePorp.MaxMAttack:
                return Type.mMaxAttack;
            case ExcellencePorp.EXCELLENCEPORPMINMATTACKP:
                return Type.mMinAttackPercent;
            case ExcellencePorp.EXCELLENCEPORPMANMATTACKP:
                return Type.mMaxAttackPercent;

            case ExcellencePorp.MinDefense:
                return Type.pDefense;
            case ExcellencePorp.MinMDefense:
                return Type.mDefense;
            case ExcellencePorp.MaxLifeV:
                return Type.MaxHp;
            case ExcellencePorp.MaxMagicV:
                return Type.MaxMp;
            case ExcellencePorp.LifeRecover:
                return Type.HpRecover;
            case ExcellencePorp.MagicRecover:
                return Type.MpRecover;

            case ExcellencePorp.EXCELLENCEPORP6:
                return Type.pHit;
            case ExcellencePorp.EXCELLENCEPORP10:
                return Type.pReduceDamage;
            case ExcellencePorp.EXCELLENCEPORP12:
                return Type.pDodge;
            case ExcellencePorp.EXCELLENCEPORP19:
                return Type.mHit;
            case ExcellencePorp.EXCELLENCEPORP25:
                return Type.mDodge;

            case ExcellencePorp.PHCriV:
                return Type.pCrit;
            case ExcellencePorp.AddPHCriPercent:
                return Type.pCritDamage;
            case ExcellencePorp.MGCriV:
                return Type.mCrit;
            case ExcellencePorp.AddMGCriPercent:
                return Type.mCritDamage;
            case ExcellencePorp.DePHCriV:
                return Type.pCritResistance;
            case ExcellencePorp.DePHCriPercent:
                return Type.pCritResistanceDatage;
            case ExcellencePorp.DeMGCriV:
                return Type.mCritResistance;
            case ExcellencePorp.DeMGCriPercent:
                return Type.mCritResistanceDatage;
            case ExcellencePorp.DecreaseMagicInjurePercent:
                return Type.mReduceDamage;
            case ExcellencePorp.FireDamageV:
                return Type.Fire;
            case ExcellencePorp.ElectricityDamageV:
                return Type.Lightning;
            case ExcellencePorp.WindDamageV:
                return Type.Wind;
            case ExcellencePorp.IceDamageV:
                return Type.Ice;
            case ExcellencePorp.PoisonDamageV:
                return Type.Drug;
            case ExcellencePorp.DeFireV:
                return Type.FireResistance;
            case ExcellencePorp.DeElectricityV:
                return Type.LightningResistance;
            case ExcellencePorp.DeWindV:
                return Type.WindResistance;
            case ExcellencePorp.DeIceV:
                return Type.IceResistance;
            case ExcellencePorp.DePoisonV:
                return Type.DrugResistance;
            case ExcellencePorp.AllDeElement:
                return Type.AllResistance;
            case ExcellencePorp.EXCELLENCEPORP22:
                return Type.allReduceDamage;

            case ExcellencePorp.IMMOBILIZATIONSKILL:
                return Type.SkillLevelUp;
            case ExcellencePorp.SKILLANDEQUIP:
                return Type.SkillLevelUp1;
            case ExcellencePorp.SKILLANDEQUIPALL:
                return Type.SkillLevelUp2;
            case ExcellencePorp.SKILLLEVELUP:
                return Type.SkillLevelUp3;
            case ExcellencePorp.EXCELLENCEPORPBASEPERCENT:
                return Type.BassProUpPercent;
            case ExcellencePorp.INCREASELIFEPERCENT:
                return Type.HpUpPercent;

            default:
                NKDebugTool.LogErrorFormat("未知类型: {0}", (ExcellencePorp)effectID);
                return Type.Nono;
        }
    }

    /// <summary>
    /// Maps guild buff effect ids to Type for GetGuildPractice. IgnoreDefElementDam and ResistanceV
    /// use the buff's valueType to pick an element, and an element outside 1 to 5 yields Nono.
    /// </summary>
    private static Type GetProBufferType(int buffID, int valueType)
    {
        switch ((BufferEffectType)buffID)
        {
            case BufferEffectType.MinPhysicsAttackV:
                return Type.pMinAttack;
            case BufferEffectType.MaxPhysicsAttackV:
                return Type.pMaxAttack;
            case BufferEffectType.MinMagicPhysicsAttackV:
                return Type.mMinAttack;
            case BufferEffectType.MaxMagicPhysicsAttackV:
                return Type.mMaxAttack;
            case BufferEffectType.IgnoreDefElementDam:
                return BasisValueTypeGetIgnoreDefElementDamType(valueType);
            case BufferEffectType.Strongvertigo:
                return Type.Strongvertigo;
            case BufferEffectType.Strongfreeze:
                return Type.Strongfreeze;
            case BufferEffectType.Strongslowdown:
                return Type.Strongslowdown;

            case BufferEffectType.EnhancePhysicDefenseV:
                return Type.pDefense;
            case BufferEffectType.Resist_Vertigo:
                return Type.StunResistance;
            case BufferEffectType.Resist_DotMove:
                return Type.FreezeResistance;
            case BufferEffectType.ResistanceV:
                return BasisValueTypeGetDefElementDamType(valueType);

            case BufferEffectType.HPMaxV:
                return Type.MaxHp;
            case BufferEffectType.MagicDefenseV:
                return Type.mDefense;
            case BufferEffectType.Resist_SlowDown:
                return Type.SlowdownResistance;


            default:
                NKDebugTool.LogErrorFormat("未知类型: {0}", (ExcellencePorp)buffID);
                return Type.Nono;
        }
    }

    /// <summary>
    /// valueType 1 to 5 picks fire, electricity, wind, ice or poison, the same order as
    /// SkillAttributesValue; anything else returns Nono without logging.
    /// </summary>
    private static Type BasisValueTypeGetIgnoreDefElementDamType(int valueType)
    {
        switch (valueType)
        {
            case 1:
                return Type.IgnoreDefFireDam;
            case 2:
                return Type.IgnoreDefElectrityDam;
            case 3:
                return Type.IgnoreDefWindDam;
            case 4:
                return Type.IgnoreDefIceDam;
            case 5:
                return Type.IgnoreDefPoisonDam;
            default:
                return Type.Nono;
        }
    }

    /// <summary>
    /// Same element order, mapped to the resistance keys that ResistanceV buffs use.
    /// </summary>
    private static Type BasisValueTypeGetDefElementDamType(int valueType)
    {
        switch (valueType)
        {
            case 1:
                return Type.FireResistance;
            case 2:
                return Type.LightningResistance;
            case 3:
                return Type.WindResistance;
            case 4:
                return Type.IceResistance;
            case 5:
                return Type.DrugResistance;
            default:
                return Type.Nono;
        }
    }

    /// <summary>
    /// Maps base-equipment property ids to Type for the equipment scores; ids without a case log
    /// and return Nono, which then weighs 0.
    /// </summary>
    private static Type GetExtPropIndexesBaseEquip(int type)
    {
        switch ((ExtPropIndexesBaseEquip)type)
        {
            case ExtPropIndexesBaseEquip.MinDefense:
                return Type.pDefense;
            case ExtPropIndexesBaseEquip.MinMDefense:
                return Type.mDefense;
            case ExtPropIndexesBaseEquip.MinAttack:
                return Type.pMinAttack;
            case ExtPropIndexesBaseEquip.MaxAttack:
                return Type.pMaxAttack;
            case ExtPropIndexesBaseEquip.MinMAttack:
                return Type.mMinAttack;
            case ExtPropIndexesBaseEquip.MaxMAttack:
                return Type.mMaxAttack;
            case ExtPropIndexesBaseEquip.MaxLifeV:
                return Type.MaxHp;
            case ExtPropIndexesBaseEquip.HitV:
                return Type.pHit;
            case ExtPropIndexesBaseEquip.Dodge:
                return Type.pDodge;

            case ExtPropIndexesBaseEquip.HitVMagic:
                return Type.mHit;
            case ExtPropIndexesBaseEquip.MagicDodge:
                return Type.mDodge;

            default:
                NKDebugTool.LogErrorFormat("未知类型: {0}", type);
                return Type.Nono;
        }
    }

    /// <summary>
    /// 获取当前技能总战力
    /// </summary>
    /// <param name="OtherRoleSkillDataList"></param>
    /// <returns></returns>
    public static int SkillUpFightPoint(RoleData OtherRoleSkillDataList = null)
    {
        // Sums LevelUpForce over every skill-logic row whose skill the role has learned at or
        // above that row's level, so a skill at level 3 collects every row of that skill with
        // SkillLevel 3 or lower. A null argument selects the local role.
        float tempFightPoint = 0;
        List<SkillData> skillList = null;
        if (OtherRoleSkillDataList == null)
        {
            skillList = TeldeRia.Common.Data.GameGlobal.Data.roleData.SkillDataList;
        }
        else
        {
            skillList = OtherRoleSkillDataList.SkillDataList;
        }

        // For a repeated SkillID only the first entry in the role's list is kept.
        Dictionary<int, SkillData> skillMap = new Dictionary<int, SkillData>();
        foreach (SkillData skill in skillList)
        {
            SkillData temp = null;
            if (!skillMap.TryGetValue(skill.SkillID, out temp))
            {
                skillMap[skill.SkillID] = skill;
            }

        }
        // Iterating the config rows rather than the role's skills lets each level row add its own
        // increment.
        foreach (SkillLogicData logicData in DataTableManager.Get<ConfigSkill>().skillLogicDataMgr.Values)
        {
            int resId = logicData.ResID;
            SkillData skillData = null;
            if (skillMap.TryGetValue(resId, out skillData))
            {
                int level = logicData.SkillLevel;
                if (skillData.SkillLevel < level) continue;
                float LevelUpForce = logicData.LevelUpForce;
                tempFightPoint += LevelUpForce;
            }
        }
        return (int)tempFightPoint;
    }

    /// <summary>
    /// 获取公会修炼战力
    /// </summary>
    /// <param name="OtherRole"></param>
    /// <returns></returns>
    public static int GetGuildPractice(RoleData OtherRole = null)
    {
        // For each guild skill above level 0, the buffs granted at that level are resolved in
        // ConfigBuff and each buff value is weighted by the Type that GetProBufferType picks;
        // buffs missing from ConfigBuff are skipped. A MaxHp buff of 200 with an Hp weight of 0.6
        // adds 120.
        double tempFightPoint = 0;
        List<RoleBangHuiSkillItemData> guildPracticeList = null;
        if (OtherRole == null)
        {
            guildPracticeList = TeldeRia.Common.Data.GameGlobal.Data.roleData.BHSkillData;
        }
        else
        {
            guildPracticeList = OtherRole.BHSkillData;
        }

        if (null == guildPracticeList)
            return 0;

        foreach (RoleBangHuiSkillItemData gp in guildPracticeList)
        {
            if (gp.SkillLevel <= 0)
                continue;

            FamilyBuffer tmpItem = GuildPracticePage.GetBufferIdBySkillIDandLv(gp.SkillId, gp.SkillLevel);
            for (int i = 0; i < tmpItem.BufferId.Length; ++i)
            {
                NodeBuff bufferNode = DataTableManager.Get<ConfigBuff>().GetNodeByID(tmpItem.BufferId[i]);
                if (bufferNode != null)
                {
                    tempFightPoint += GetUnityAttriputeFightPoint(GetProBufferType(bufferNode.effectType, bufferNode.valueType), OtherRole) * bufferNode.value;
                }

            }
        }
        return (int)tempFightPoint;
    }

    /// <summary>
    /// 装备评分-身上装备评分
    /// </summary>
    /// <returns></returns>
    public static int CommonGetEquipScoreByScore(RoleData otherRoleData = null)
    {
        // Returns the server's EquipGrade for the given role or the local one; 0 when no local
        // role exists or roleProp is null.
        int retValue = 0;

        if (TeldeRia.Common.Data.GameGlobal.IsRoleExist() == false)
        {
            return retValue;
        }

        if (otherRoleData == null)
        {
            otherRoleData = TeldeRia.Common.Data.GameGlobal.Data.roleData;
        }

        if (otherRoleData.roleProp != null)
        {
            retValue = otherRoleData.roleProp.EquipGrade;
        }
        return retValue;
    }

    public static void RefreshHPMP(int type)
    {
        // Invoking an event that has no handlers would throw a NullReferenceException, hence the
        // check; the same guard appears in RefreshCoin and RefreshExp.
        if (hpmpChange != null)
        {
            hpmpChange(type);
        }
    }

    public static void RefreshCoin(int index)
    {
        if (coinChange != null)
        {
            coinChange(index);
        }
    }



    public static void RefreshExp()
    {
        if (expChange != null)
        {
            expChange();
        }
    }

    /// <summary>
    /// Looks up the experience required at the effective level, Level plus 100 per rebirth, so
    /// level 20 after one rebirth reads key 120. A level missing from the table gives 0 rather than
    /// an error.
    /// </summary>
    public static long GetMaxExp()
    {
        int Level = PlayerInfo.GetInt(PlayerInfo.Type.Level) + PlayerInfo.GetInt(PlayerInfo.Type.RebirthCount) * 100;

        long MaxExp = 0;
        if (DataTableManager.Get<ConfigLevelUp>().LevelUpExperienceDict.ContainsKey(Level))
        {
            MaxExp = DataTableManager.Get<ConfigLevelUp>().LevelUpExperienceDict[Level];
        }

        return MaxExp;
    }





    /// <summary>
    /// Searches only group 0 of the grouped friend list, matching on OtherRoleID; no groups or an
    /// empty group gives false.
    /// </summary>
    public static bool GetIsMyGoodFriend(int roleID)
    {

        List<FriendData> friendDataList = GetMyGoodFriends();
        if (friendDataList == null || friendDataList.Count <= 0)
        {
            return false;
        }
        foreach (FriendData data in friendDataList)
        {
            if (data.OtherRoleID == roleID)
            {
                return true;
            }

        }

        return false;
    }

    /// <summary>
    /// Group 0 of myFriendGroupList, or null when no groups are loaded.
    /// </summary>
    public static List<FriendData> GetMyGoodFriends()
    {
        return GetMyFriendGroup(0);
    }
    /// <summary>
    /// A group is returned only when the list holds more than groupID groups. Otherwise null is
    /// returned.
    /// </summary>
    public static List<FriendData> GetMyFriendGroup(int groupID)
    {
        // The returned list is the group's own list object, so changes made through it show up in
        // myFriendGroupList.
        if (myFriendGroupList != null)
        {
            if (myFriendGroupList.Count > groupID)
                return myFriendGroupList[groupID].friendDataList;
        }
        return null;
    }


    /// <summary>
    /// 设置Image的图标
    /// </summary>
    /// <param name="image"></param>
    /// <param name="type"></param>
    public static void GetCoinIconSprite(Image image, Type type)
    {
        // Picks a sprite folder and name for each currency-like Type and passes them to
        // spriteLoaderExt.LoadSprite; an unmatched type logs an error but still calls the loader
        // with both strings empty.
        string dir = string.Empty;
        string res = string.Empty;

        switch (type)
        {
            case Type.Money1:
                dir = "common";
                res = "Icon_baiidng";
                break;
            case Type.Money2:
                dir = "common";
                res = "Icon_jinbi";
                break;
            case Type.Money3:
                dir = "common";
                res = "Icon_shuijing";
                break;
            case Type.Money4:
                dir = "common";
                res = "Icon_zuanshi";
                break;
            case Type.BangGong:
                dir = "guild";
                res = "Icon_banggong";
                break;
            case Type.MasterPoint:
                dir = "goods";
                res = "65010";
                break;
            case Type.ArenaIntegral:
                dir = "common";
                res = "Icon_jinfen";
                break;
            case Type.AncientIntegral:
                dir = "common";
                res = "shangguzhanchangjifen";
                break;
            default:
                NKDebugTool.LogErrorFormat("未知类型: {0}", type);
                break;
        }
        spriteLoaderExt.LoadSprite(image, dir, res);
    }

    /// <summary>
    /// Reading returns a new empty list when nothing is stored, so items added to that result are
    /// not kept; setting writes the backing field without raising friendListCallBack.
    /// </summary>
    public static List<FriendData> MyFriendList
    {
        get
        {
            if (My_Friend_List == null)
            {
                return new List<FriendData>();
            }
            else
            {
                return My_Friend_List;
            }
        }
        set
        {
            My_Friend_List = value;
        }
    }

    /// <summary>
    /// Returns the backing field as is, possibly null; its setter stores the list and then raises
    /// friendListCallBack, which MyFriendList does not.
    /// </summary>
    public static List<FriendData> _myFriendList
    {
        get
        {
            return My_Friend_List;
        }
        set
        {
            My_Friend_List = value;
            if (friendListCallBack != null)
            {
                friendListCallBack(My_Friend_List);
            }
        }
    }

    public static System.Int64 startTick;


    /// <summary>
    /// Seconds online today: the tick difference since role data was initialised, divided by 1000,
    /// plus the server's DayOnlineSecond. A difference of 90000 with 600 stored seconds gives 690.
    /// </summary>
    public static long GetDailyOnLineTime()
    {
        long offlineTime = TeldeRia.Common.Data.GameGlobal.GetCorrectLocalTimeTick() - GameNetworkManager.InitRoleDataTime;
        long todayOnlineTime = offlineTime / 1000 + TeldeRia.Common.Data.GameGlobal.Data.roleData.DayOnlineSecond;
        return todayOnlineTime;

    }
   
    /// <summary>
    /// Reads one entry of the server's TypeCombatForce map; a missing key leaves retValue at 0, as
    /// does a missing local role or property block.
    /// </summary>
    private static int GetServerRolePropByType(GetFightType type, RoleData roleData = null)
    {
        int retValue = 0;

        if (TeldeRia.Common.Data.GameGlobal.IsRoleExist() == false)
        {
            return retValue;
        }

        if (roleData == null)
        {
            roleData = TeldeRia.Common.Data.GameGlobal.Data.roleData;
        }

        if (roleData.roleProp != null && roleData.roleProp.TypeCombatForce != null)
        {
            roleData.roleProp.TypeCombatForce.TryGetValue((int)type, out retValue);
        }
        return retValue;
    }

    /// <summary>
    /// Setting a non-null list rebuilds friendValueDic from every friend in every group, with a
    /// later entry for the same role id overwriting an earlier one; setting null leaves the
    /// existing friendValueDic entries in place.
    /// </summary>
    public static List<FriendGroupingData> MyFriendGroupList
    {
        get { return myFriendGroupList; }
        set
        {
            myFriendGroupList = value;
            if (myFriendGroupList != null)
            {
                // Cleared first so friends no longer in any group drop out of the map.
                friendValueDic.Clear();
                foreach (var item in myFriendGroupList)
                {
                    if (item.friendDataList == null) continue;
                    foreach (var friend in item.friendDataList)
                    {
                        friendValueDic[friend.OtherRoleID] = friend.FriendValue;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Resets the social and guild state. Setting MyFriendGroupList to null keeps friendValueDic,
    /// and setting MyFriendList to null does not raise friendListCallBack. The chat lists are
    /// replaced with new empty lists rather than cleared, so references held elsewhere keep their
    /// old content.
    /// </summary>
    public static void InitBaseInfo()
    {
        MyFriendGroupList = null;
        MyFriendList = null;
        MyGuildDetailData = null;
        MyGuildMemberList = null;
        friendApplyChange = true;
        recommendFriendList = null;
        newlatelyChat = new List<int>();
        newfriendChat = new List<int>();
    }

    public static TeldeRia.Common.Data.BangHuiDetailData MyGuildDetailData = null;
    public static List<TeldeRia.Common.Data.BangHuiMemberData> MyGuildMemberList = null;
    private static List<FriendData> My_Friend_List = null;
    public static List<FriendGroupingData> myFriendGroupList = null;
    /// <summary>
    /// Role id to FriendValue, rebuilt only by the MyFriendGroupList setter.
    /// </summary>
    public static Dictionary<int, int> friendValueDic = new Dictionary<int, int>();
    public static bool friendApplyChange = true;

    public static TeldeRia.Common.Data.NPCRole CaiFuNpc; //财富之神的npc
    public static int CaiFuNPCId; //财富之神的npc
    public static int CaiFuNameId; //财富之神的npc
    public static RecommendFriendList recommendFriendList;
    public static List<int> newlatelyChat;
    public static List<int> newfriendChat;

    /// <summary>
    /// True when the role has the life skill whose id is the LuckyOpenFontId system parameter, at a
    /// level of at least LuckyOpenLevel. Both parameters are parsed with int.Parse on every read,
    /// so a non-numeric value throws.
    /// </summary>
    public static bool IsLuckyOpen
    {
        get
        {
            List<LifeSkillData> LifeSkillList = TeldeRia.Common.Data.GameGlobal.Data.roleData.LifeSkillDataList;
            if (LifeSkillList == null || LifeSkillList.Count <= 0)
            {
                return false;
            }

            int legLevel = int.Parse(DataTableManager.Get<ConfigSystemParams>().GetValueByName("LuckyOpenLevel"));
            int legID = int.Parse(DataTableManager.Get<ConfigSystemParams>().GetValueByName("LuckyOpenFontId"));
            for (int i = 0; i < LifeSkillList.Count; i++)
            {
                if (LifeSkillList[i].SkillId == legID && LifeSkillList[i].SkillLevel >= legLevel)
                {
                    return true;
                }
            }

            return false;
        }
    }
    /// <summary>
    /// Displayed as is by GetStr for Type.ActivityValue.
    /// </summary>
    public static int ActivityValue;
    /// <summary>
    /// Added to the Lucky display in thousandths by GetStr, so 250 shows as an extra 0.25.
    /// </summary>
    public static int HasLuckyValue;
    public static int TodayCanLuckyValue;
}
