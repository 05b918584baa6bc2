namespace TeldeRia.Common.Enum
{
	/// <summary>
	/// 其他对象类型
	/// </summary>
	public enum OtherFaceTypes
	{
		/// <summary>
		/// None is -1, so a player is 0.
		/// </summary>
		None = -1,
		Other = 0,		//玩家
		Monster = 1,		//怪物
		BOSS = 2,			//Boss
		Collect = 3,		//采集
	}
}
