/*
 * Skill type ids: basic attacks at 1, 2 and 10, the other skills at 101 to 107, and one more at
 * 200.
 */
namespace TeldeRia.Common.Enum
{
	public enum SkillTypes
	{
		NormalAttack = 1,
		NormalMagic = 2,
		CiShaAttack = 10,
		FiveBallMagic = 101,
		FSHunDunMagic = 102,
		DSHideMagic = 103,
		ZSChongZhuang = 104,
		ZSAutoUseSkill = 105,
		JiGuangDianYing = 106,
		LieHuoJianQi = 107,
		ZSShengMingZhiGuang = 200
	}
}
