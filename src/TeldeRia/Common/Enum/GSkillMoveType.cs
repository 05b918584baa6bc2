namespace TeldeRia.Common.Enum
{
	/// <summary>
	/// None is 0. MoveAndRotate and Rotate take 1 and 2.
	/// </summary>
	public enum GSkillMoveType	//移动和旋转实际目前用不上，都使用MoveAndRotate
	{
		None = 0,//不改变
		MoveAndRotate,//移动且旋转
		Rotate, //旋转
	}
}
