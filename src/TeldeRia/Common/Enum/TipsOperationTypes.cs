/*
 * Tip actions explicitly numbered 0 to 16, with Close as 0 and Max = 17, one above the last
 * action.
 */
namespace TeldeRia.Common.Enum
{
	public enum TipsOperationTypes
	{
		Close = 0,
		Peidai = 1,
		Xiexia = 2,
		Jiagong = 3,
		Chushou = 4,
		Fangru = 5,
		Quhui = 6,
		Shiyong = 7,
		Goumai = 8,
		SwitchHand = 9,
		Caifen = 10,
		Huishou = 11,
		ShangJia = 12,
		OtherStallGouMai = 13,
		JiaoYiShuoGouMai = 14,
		UsePet = 15,
		CheckPet = 16,
		Max = 17
	}
}
