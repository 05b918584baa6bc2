using ScriptRuntime;
using GameModule.Impact;

namespace GameModule.Skill
{
	/// <summary>
	/// Values run from 0 to 39 without gaps, and each comment names the skill that a special kind
	/// serves.
	/// </summary>
	public enum EffectType
	{
		GeneralAttack = 0,       //单段伤害
		MagicAttack = 1,       //技能伤害
		SkillUseGain = 2,       //使用技能获得状态
		SkillTargetBuff = 3,       //技能目标获取状态
		SkillOneselfDbuff = 4,       //技能施放者取得Debuff状态
		Special_Taunt = 5,       //嘲讽..把我对象拉向施法者
		PassiveForever = 6,       //永久被动
		Special_AttackTr = 7,       //攻击位移..可服伤害
		Special_GethitTr = 8,       //受击位移...可服伤害
		Special_Teleport = 9,       //隐身..漫步者
		Special_Avatar = 10,       //获取一个头像 主要是场景怪物技能释放时候使用...
		RedCostMp = 11,		    //按消耗蓝扣除
		Special_SelfHp = 12,		//扣自己血(玩命斩)
		Special_ControlObj = 13,      //控制目标（阎罗四象）
		Special_ResetCD = 14,      //清CD（疯狂屠戮）
		Special_ObjHp = 15,      //目标当前HP(怒血狂击)
		Special_GethitTrReply = 16,      //碰撞后返回（横扫）
		Special_GeneralAttackUp = 17,      //普攻增伤 （横扫千军增加对副目标造成的伤害）
		Speclal_GeneralAttackAddBuff = 18,      //普通攻击并添加一个BUFF （增加副目标伤害，此处利用NK_SkillLogic中的逻辑复用了）
		Special_IgnoreDefense = 19,      //无视对方防御.增伤
		Special_Counterattack = 20,      //反击效果（大力金刚掌）
		Special_ReboundInjure = 21,      //反伤（大力金刚掌）
		Special_BearNegativeEff = 22,      //承受一个BUFF ID并转化自己一个BUFF (如果没有就反击对方致死)
		Special_BearFatalInjure = 23,      //承受致死攻击
		Special_AddMasterAttribute = 24,      //增加宠物对应的BUFF 
		Special_RemoveNegativeEff = 25,      //减少对方BUFF
		Special_Suprting = 26,      //辅助技能（灵犀一指）
		/// <summary>
		/// Per its comment, the effect that triggers at 50 percent HP is not switched on yet.
		/// </summary>
		Special_TimingEffect = 27,      //定时效果（如果hp到百分之50时候促发，效果先占时没有开启）
		Special_SubMagicVal = 28,      //扣法力上限
		Special_ReplyLife = 29,      //吸血效果 10151249 吸取
		Special_ByTargetInjure = 30,      //根据目标血量添加伤害 10151247 猛力一击
		Special_MaxLifeInjure = 31,      //攻击BUFF中记录的最大伤害并检查是增加BUF... 佛怒火莲BUFF
		Special_BeBuff_ADDBJV = 32,      //当受到一个BUFF时候，增加暴击机率 当前定制为金刚护体技能
		/// <summary>
		/// The skill-damage form of 29: it drains life from the damage a skill deals.
		/// </summary>
		Special_ReplyLife_MagicAttack = 33,      //技能伤害吸血...猛力一击吸血
		/// <summary>
		/// Works with 30: kind 30 adds damage based on the target's HP, and this kind caps that
		/// added damage.
		/// </summary>
		Special_ByTargetInjure_UpperLimit = 34,      //加伤上线控制
		Special_Resurre_FriendTarget = 35,      //群体复活
		Special_Resurre_AddBuff = 36,      //复活时候增加一个BUFF
		Special_ReplyLife_FriendTarget = 37,      //基于目标的群体吸血
		Special_RemoveBuff_BuffType = 38,      //基于BUFF类型的删除BUFF
		Special_ReplyLife_RemoveBuff = 39,      //减口血的效果
	}
}
