namespace TeldeRia.Common.Enum
{
	/// <summary>
	/// The values are explicit up to 9 and implicit after that, so PosionBuffer is 10. The index
	/// comments further down must stay in step with the real positions. For example, DeathTriPoison
	/// is 36. Any insertion above shifts every later value and breaks the XML mapping.
	/// </summary>
	public enum JewelEffectEnum	//这些枚举的数值不能随意更改，因为和 属性XML 里的字符有对应
	{
		
		/// 物理攻击力
		/// </summary>
		MaxPhyAttack = 0,
		/// <summary>
		/// 物理防御力
		/// </summary>
		PhyDefense = 1,
		/// <summary>
		/// 魔法攻击力
		/// </summary>
		MaxMagAttack = 2,
		/// <summary>
		/// 魔法防御力
		/// </summary>
		MagDefense = 3,
		/// <summary>
		/// 物理命中
		/// </summary>
		PhyHit = 4,
		/// <summary>
		/// 魔法命中
		/// </summary>
		MagHit = 5,
		/// <summary>
		/// 物理闪避
		/// </summary>
		PhyDoge = 6,

		/// <summary>
		/// 魔法闪避
		/// </summary>
		MagDoge = 7,

		/// <summary>
		/// 魔法值上限
		/// </summary>
		MaxMagicValue = 8,
		/// <summary>
		/// 生命值上限
		/// </summary>
		MaxLifeValue = 9,
		/// <summary>
		/// 中毒状态减免
		/// </summary>
		PosionBuffer,
		/// <summary>
		/// 火焚状态减免
		/// </summary>
		FireBuffer,
		/// <summary>
		/// 体质
		/// </summary>
		Constitution,
		/// <summary>
		/// 力量
		/// </summary>
		Strength,
		/// <summary>
		/// 敏捷
		/// </summary>
		Dexterity,
		/// <summary>
		/// 智力
		/// </summary>
		Intelligence,
		/// <summary>
		/// 毒攻击
		/// </summary>
		PoisonDamage,
		/// <summary>
		/// 抵御毒伤
		/// </summary>
		DefPoisonDam,
		/// <summary>
		/// 火焚伤害
		/// </summary>
		FireDamage,
		/// <summary>
		/// 抵御火焚伤害
		/// </summary>
		DefFireDam,
		/// <summary>
		/// 冰冻伤害
		/// </summary>
		IceDamage,
		/// <summary>
		/// 抵御冰冻伤害
		/// </summary>
		DefIceDam,
		/// <summary>
		/// 雷电伤害
		/// </summary>
		ElectricityDamage,

		/// <summary>
		/// 抵御雷电
		/// </summary>
		DefElectrityDam,
		/// <summary>
		/// 风伤害
		/// </summary>
		WindDamage,
		/// <summary>
		/// 抵御风击
		/// </summary>
		DefWindDam,
		/// <summary>
		/// 攻击速度
		/// </summary>
		AttackSpeed,
		/// <summary>
		/// 击杀怪物每次恢复魔法值
		/// </summary>
		KillMonPerRecoverMagVal,
		/// <summary>
		/// 魔法值恢复速度
		/// </summary>
		RecoverMagicValue,
		/// <summary>
		/// 击杀怪物每次恢复生命值
		/// </summary>
		KillMonPerRecoverLifeVal,
		/// <summary>
		/// 生命值恢复速度
		/// </summary>
		RecoverLifeValue,
		/// <summary>
		/// 减少目标魔法值
		/// </summary>
		AttReduceMagicV,

		/// <summary>
		/// DamChangePercent is implicit 32, after AttReduceMagicV at 31.
		/// </summary>
		DamChangePercent,
        /// <summary>
        /// 降低技能CD
        /// </summary>
		ReduceOcuSkCD,	
        /// <summary>
        /// 降低防御值
        /// </summary>
		ReduceDefPercent,

		/// <summary>
		/// 装备强化等级下降
		/// </summary>
		EquPropLevDecline,

		/// <summary>
		/// 攻击会使目标中毒
		/// </summary>
		DeathTriPoison,   //index为：36

		/// <summary>
		/// 死亡爆炸会出发灼烧
		/// </summary>
		DeathTriFire,	//37

		/// <summary>
		/// 死亡爆炸出发冰冻
		/// </summary>
		DeathTriIceDamPercent,	//38

		/// <summary>
		/// 死亡爆炸出发灼烧伤害
		/// </summary>
		DeathTriFirstInjurePer,	//39

		/// <summary>
		/// 死亡爆炸出发中毒伤害
		/// </summary>
		DeathTriFixedInjurePer,	//40

		/// <summary>
		/// 施加致盲概率
		/// </summary>
		BlindnessPro,  //41

        /// <summary>
        /// 死亡爆炸引发致盲
        /// </summary>
        DeathTriInjAnBlindPer,   //42

        /// <summary>
        /// 攻击会触发穿透物理伤害
        /// </summary>
        AttackTriPhyDamPer,  //43

        /// <summary>
        /// 幽灵伤害
        /// </summary>
        LiftingWraithDamage,   //44

        /// <summary>
        /// 火焚状态导致的生命下限
        /// </summary>
        StealMagicPro,  //45

        /// <summary>
        /// 爆炸崩三陷阱
        /// </summary>
        DeathTriTraps,   //46

        /// <summary>
        /// 爆炸导致的昏迷
        /// </summary>
        StealLifeValPro,  //47


        /// <summary>
        /// 陷阱是否产生buffer
        /// </summary>
        DeathTriTrapsBuffer,  //48

        /// <summary>
        /// 打击会引起生命损失
        /// </summary>
        HitLoseLifeVal,  //49

        /// <summary>
        /// 打击引起目标生命流失概率
        /// </summary>
        HitLoseLifeVPro,  //50

        /// <summary>
        /// 幸运值
        /// </summary>
        LuckVal,   //51

        /// <summary>
        /// 无视物理防御
        /// </summary>
        IgnoreMagDefPro,   //52

        /// <summary>
        /// 物理攻击减伤
        /// </summary>
        ReduceMagDamPro,   //53

        /// <summary>
        /// 无视法术防御
        /// </summary>
        IgnorePhyDefPro,   //54

        /// <summary>
        /// 减低速度比例
        /// </summary>
        ReducePhyDamPro,   //55


        /// <summary>
        /// 无视天材地宝伤害
        /// </summary>
        AllElementDef,   //   56

        /// <summary>
        /// 物理暴击概率
        /// </summary>
        PhyCriPer,   //  57

        /// <summary>
        /// 暴击数值
        /// </summary>
        PhyCriVal,   //  58


        /// <summary>
        /// 法术暴击概率
        /// </summary>
        MagCriPer,   //  59

        /// <summary>
        /// 法术暴击数值
        /// </summary>
        MagCriValue,   //  60

        /// <summary>
        /// 被打击后首次损失
        /// </summary>
        BeingAttackFirstInjury,   //  61

        /// <summary>
        /// 被打击后降低速度概率
        /// </summary>
        BeingAttackSlowSpeedPro,   //  62

        /// <summary>
        /// 被打击后引发炸崩三概率
        /// </summary>
        BdingAttackTriIceDamPro,   //63


        /// <summary>
        /// 降低对方速度
        /// </summary>
        ReduceSpeedPer,   //64

        /// <summary>
        /// 降低对方魔力值
        /// </summary>
        LoseStrongSpeed,   //65

        /// <summary>
        /// 降低对方魔力值百分比
        /// </summary>
        LoseStrongSpeedPro,   //66

        /// <summary>
        /// 增加小怪物攻击力
        /// </summary>
        MinPhyAttack,   //67

        /// <summary>
        /// 增加小怪物魔法值
        /// </summary>
        MinMagAttack,   //68

        /// <summary>
        /// 减少总的法术伤害
        /// </summary>
        MagDamChangePercent,   //69

        /// <summary>
        /// 抵御巨兽系伤害
        /// </summary>
        LiftingBeastDamage,   //70

        /// <summary>
        /// 抵御魔族系伤害
        /// </summary>
        LiftingDevilDamage,   //71

        /// <summary>
        /// 抵御人形系伤害
        /// </summary>
        LiftingHumanLikeDamage,   //72

        /// <summary>
        /// 抵御天材地宝系
        /// </summary>
        LiftingElementDamage,   //73

        /// <summary>
        /// 抵御变异系伤害
        /// </summary>
        LiftingVariantDamage,   //74

        /// <summary>
        /// 强化眩晕
        /// </summary>
        Strongvertigo,   //75

        /// <summary>
        /// 强化冰冻
        /// </summary>
        Strongfreeze,   //76

        /// <summary>
        /// 强化减速
        /// </summary>
        Strongslowdown,   //77

        /// <summary>
        /// 无视火焚伤害
        /// </summary>
        IgnoreDefFireDam,   //78


        /// <summary>
        /// 无视雷电伤害
        /// </summary>
        IgnoreDefElectrityDam,//79

        /// <summary>
        /// 无视风刃伤害
        /// </summary>
        IgnoreDefWindDam,   //80

        /// <summary>
        /// 无视冰冻伤害
        /// </summary>
        IgnoreDefIceDam,   //81

        /// <summary>
        /// 无视中毒伤害
        /// </summary>
        IgnoreDefPoisonDam,   //82

        /// <summary>
        /// 神佑庄园增加气血比率
        /// </summary>
        ProGetDam,   //83

        /// <summary>
        /// 增加占星等级
        /// </summary>
        AddOccuSillLevel,//84

        /// <summary>
        /// 降低防御力
        /// </summary>
        ReduceDefValue,//85

        /// <summary>
        /// DefPhyCri is 86, as its trailing comment says.
        /// </summary>
        DefPhyCri,//86

        /// <summary>
        /// 防御物理暴击率
        /// </summary>
        DefPhyCriPer,///87


        /// <summary>
        /// 防御法术暴击
        /// </summary>
        DefMagivCri,//88

        /// <summary>
        /// 防御法术暴击率
        /// </summary>
        DefMagicCriPer,//89

        /// <summary>
        /// 被攻击增加魔法
        /// </summary>
        BeingAttRedemyMag,//90

        /// <summary>
        /// 被攻击增加生命
        /// </summary>
        BeingAttRedemyLife,//91

        /// <summary>
        /// IgnoreAllDefDam is 92. The members from here to 98 have no summaries.
        /// </summary>
        IgnoreAllDefDam,//92

        AttackDam,//93

        AttackEleDam,//94

        DefStrongvertigo,//95

        DefStrongfreeze,//96

        DefStrongslowdown,	//97

        DeathTriTrapsBuffer2,	//98

		/// <summary>
		/// MaxIndex is 99, the count of effects, and can size arrays. New effects go before it.
		/// </summary>
		MaxIndex
	}
}
