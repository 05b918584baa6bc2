/*
 * Internal ShengXiao guess states, explicitly numbered 0 to 3.
 */
namespace TeldeRia.Common.Enum
{
	internal enum ShengXiaoGuessStates
	{
		NoMortgage = 0,
		MortgageCountDown = 1,
		BossCountDown = 2,
		EndKillBoss = 3
	}
}
