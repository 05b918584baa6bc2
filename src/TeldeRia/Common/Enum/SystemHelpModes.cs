/*
 * Help trigger modes numbered 0 to 15, with 13 unused; Max is 16, one above the highest.
 */
namespace TeldeRia.Common.Enum
{
	public enum SystemHelpModes
	{
		None = 0,
		ToLevel = 1,
		ToMap = 2,
		FirstLogin = 3,
		FirstGoods = 4,
		Login = 5,
		NewTask = 6,
		CompTask = 7,
		TaskOk = 8,
		BeforeCompTask = 9,
		LeaveSafeArea = 10,
		ShowText = 11,
		LeaveMap = 12,
		WinUpGrade = 14,
		ChengJiuLv = 15,
		Max = 16
	}
}
