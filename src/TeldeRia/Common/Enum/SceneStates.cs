/*
 * Scene states, where declaration order differs from value order: Remain is 202 but is declared
 * before Clear 200 and Next 201.
 */
namespace TeldeRia.Common.Enum
{
	public enum SceneStates
	{
		None = -1,
		Enter = 0,
		Task = 100,
		FuBen = 101,
		Remain = 202,
		Clear = 200,
		Next = 201
	}
}
