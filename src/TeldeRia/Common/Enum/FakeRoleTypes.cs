/*
 * Four fake-role kinds numbered 0 to 3, with DiaoXiang2 last at 3.
 */
namespace TeldeRia.Common.Enum
{
	public enum FakeRoleTypes
	{
		DiaoXiang = 0,
        LiXiaBaiTan = 1,
        LiXianGuaJi = 2,
        DiaoXiang2 = 3
	}
}
