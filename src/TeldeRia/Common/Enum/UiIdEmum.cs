/*
 * UI ids: None is 0 and the windows run 1 to 17 without gaps, followed by UseAndCloseTips at 99
 * and UseAndClosePack at 100.
 */
namespace TeldeRia.Common.Enum
{
	public enum UiIdEmum
	{
		None = 0,
		JiaoYiSuoView = 1,
		Smithy = 2,
		PokedexUIView = 3,
		RedPacket = 4,
		Horse = 5,
		InlayGem = 6,
		LifeSKill = 7,
		Pet = 8,
		PetSkillExchange = 9,
		HuntingTargetView = 10,
		PetSkillTranfer = 11,
		PetSkillBook = 12,
		MagicCrystal = 13,
		PetChoose = 14,
		FabaoMerge = 15,
		MagicWeapon = 16,
		OpenAnswerTeamProp = 17,
		UseAndCloseTips = 99,
		UseAndClosePack = 100
	}
}
