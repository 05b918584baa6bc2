/*
 * Sprite kinds numbered from Leader 0 to Caiji 10, with None at -1 outside that range.
 */
namespace TeldeRia.Common.Enum
{
    public enum GSpriteTypes
	{
		None = -1,
		Leader = 0,
		Other = 1,
		Monster = 2,
		NPC = 3,
		Pet = 4,//自己添加的
		BiaoChe = 5,
		JunQi = 6,
		FakeRole = 7,//假角色
		VirtualTarget = 8,//虚拟的目标
        SubmitTaskNPC = 9,//提交点击
        Caiji = 10//采集物
	}
}
