/*
 * Twelve ShengXiao signs, each a distinct power of two, so values can be combined as bit masks.
 */
namespace TeldeRia.Common.Enum
{
	public enum ShengXiaoTypes
	{
		Shu = 1,
		Niu = 2,
		Hu = 4,
		Tu = 8,
		Long = 16,
		She = 32,
		Ma = 64,
		Yang = 128,
		Hou = 256,
		Ji = 512,
		Gou = 1024,
		Zhu = 2048
	}
}
