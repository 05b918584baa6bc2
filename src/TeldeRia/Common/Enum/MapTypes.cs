namespace TeldeRia.Common.Enum
{
	/// <summary>
	/// Max is 5, the count of map types.
	/// </summary>
	public enum MapTypes
	{
		Normal = 0,				//一般地图
		NormalCopy = 1,			//一般副本
		DianJiangCopy = 2,		//点将台副本
		CaiShenMiaoCopy = 3,	//财神庙副本
		TaskCopy = 4,			//测试副本

		Max
	}
}
