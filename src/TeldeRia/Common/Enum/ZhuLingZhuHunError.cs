/*
 * Internal ZhuLing and ZhuHun result codes, explicitly numbered 0 to 12, with Success as 0.
 */
namespace TeldeRia.Common.Enum
{
	internal enum ZhuLingZhuHunError
	{
		Success = 0,
		ZhuLingNotOpen = 1,
		ZhuHunNotOpen = 2,
		ZhuLingFull = 3,
		ZhuHunFull = 4,
		ZhuLingMaterialNotEnough = 5,
		ZhuLingJinBiNotEnough = 6,
		ZhuHunMaterialNotEnough = 7,
		ZhuHunJinBiNotEnough = 8,
		ErrorConfig = 9,
		ErrorParams = 10,
		ZuanShiNotEnough = 11,
		DBSERVERERROR = 12
	}
}
