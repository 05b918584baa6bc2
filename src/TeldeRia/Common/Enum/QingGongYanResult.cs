/*
 * QingGongYan result codes, explicitly numbered 0 through 9 with no gaps.
 */
namespace TeldeRia.Common.Enum
{
	public enum QingGongYanResult
	{
		Success = 0,
		CheckSuccess = 1,
		ErrorParam = 2,
		Holding = 3,
		NotKing = 4,
		OutTime = 5,
		RepeatHold = 6,
		CountNotEnough = 7,
		TotalNotEnough = 8,
		MoneyNotEnough = 9
	}
}
