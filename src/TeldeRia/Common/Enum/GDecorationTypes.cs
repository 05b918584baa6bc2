namespace TeldeRia.Common.Enum
{
	/// <summary>
	/// None is 0, the plain model decoration.
	/// </summary>
	public enum GDecorationTypes	//修饰类型
	{
		None = 0,		//一般模型修饰
		Loop,			//纯循环
		AutoRemove,		//自动移除
	}
}
