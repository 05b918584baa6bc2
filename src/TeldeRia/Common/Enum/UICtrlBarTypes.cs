/*
 * Control bar button kinds: NormalButton is 0 and SkillButton is 1.
 */
namespace TeldeRia.Common.Enum
{
	public enum UICtrlBarTypes
	{
		NormalButton = 0,
		SkillButton = 1
	}
}
