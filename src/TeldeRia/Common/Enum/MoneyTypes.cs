using System;

namespace TeldeRia.Common.Enum
{
    public enum MoneyTypes
    {
		/// <summary>
		/// The currency values are sparse, 1 to 90. Use only the listed numbers.
		/// </summary>
		None = 0,

		/// <summary>
		/// 银元 对应MoneyType.NORMAL
		/// </summary>
		TongQian = 1,
		/// <summary>
		/// 声望值 对应MoneyType.GUILD
		/// </summary>
		YinLiang = 8,
		/// <summary>
		/// 荣誉值 对应MoneyType.HONOR
		/// </summary>
		JingYuanZhi = 13,
		/// <summary>
		/// 军功值 对应MoneyType.GUANJUN_POINT
		/// </summary>
		JunGongZhi = 14,
		/// <summary>
		/// 猎杀值 对应 MoneyType.KILLPKPLAYERPOINT
		/// </summary>
		LieShaZhi = 20,
		/// <summary>
		/// 积分值 对应MoneyType.JFHUOBI
		/// </summary>
		JiFenZhi = 30,
		/// <summary>
		/// 点券 对应MoneyType.TICKET
		/// </summary>
		YuanBao = 40,
		/// <summary>
		/// 绑定点券 对应 MoneyType.TICKET_IN
		/// </summary>
		BindYuanBao = 50,
		/// <summary>
		/// 战魂
		/// </summary>
		ZhanHun = 90,
    }
}
