namespace TeldeRia.Common.Enum
{
    /// <summary>
    /// None is -1, so Center is 0 and VCenter is 4.
    /// </summary>
    public enum GameEffectAlignModes
    {
		None = -1,
        Center,         //中心点
        Title,          //标题顶部
        Scale,          //按真实比值缩放（根据缩放比例，已经修正尺寸）
		HCenter,		//水平居中ya
		VCenter			//垂直居中
    }
}
