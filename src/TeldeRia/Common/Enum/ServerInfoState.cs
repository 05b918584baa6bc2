/*
 * Server listing states, running from Pause at 1 through Recommand at 5.
 */
namespace TeldeRia.Common.Enum
{
	public enum ServerInfoState
	{
		Pause = 1,
		NotOpen,
		Normal,
		New,
		Recommand
	}
}
