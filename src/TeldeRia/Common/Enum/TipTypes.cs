/*
 * Tip kinds, explicitly numbered 0 to 12 with no gaps, with NormalText as 0.
 */
namespace TeldeRia.Common.Enum
{
	public enum TipTypes
	{
		NormalText = 0,
		GoodsText = 1,
		SkillText = 2,
		JingMaiText = 3,
		ExternalTip = 4,
		BufferTip = 5,
		ExperienceTip = 6,
		LingLiTip = 7,
		LifeSliderTip = 8,
		MagicSliderTip = 9,
		BonusTip = 10,
		StallTip = 11,
		YuansuBagTip = 12
	}
}
