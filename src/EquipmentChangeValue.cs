/// <summary>
/// Plain stat record used when comparing equipment; every field defaults to 0, so an unset stat
/// reads as no bonus.
/// </summary>
class EquipmentChangeValue {
	public int goodScore;     // 装备评分

	public int minAttack;     // 物攻最小值
	public int maxAttack;     // 物攻最大值

	public int maxMAttack;   // 魔攻最大值
	public int minMAttack;   // 魔攻最小值

	public int maxLifeV;      // 最大生命值

	public int minDefense;    // 物防
	public int minMDefense;   // 魔防

	public int hitV;          // 命中
	public int dodge;         // 闪避

	public int hitVMagic;     // 魔法命中
	public int magicDodge;    // 魔法闪避

	public int Strength;      // 力量
	public int Dexterity;    // 精细
	public int Constitution;  // 体魄
	public int Intelligence;  // 智力

	public int PHCriV;        // 加物暴值
	public int AddPHCriPercent; //加物暴伤害%
	public int MGCriV;        // 加法暴值
	public int AddMGCriPercent;  //加法暴伤害%
}
