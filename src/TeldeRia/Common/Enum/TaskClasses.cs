/*
 * Task classes: None is -1, Main is 0, and the others are explicit from 8 to 25.
 */
namespace TeldeRia.Common.Enum
{
	public enum TaskClasses
	{
		None = -1,
		Main = 0,
		DailyTask = 8,
		PriceTask = 9,
		TeacherTask = 10,
		TeacherCompleteTask = 11,
		YTLTask = 13,
		SecretSociety = 14,
		FreightTask = 15,
		BaoTuTask = 25
	}
}
