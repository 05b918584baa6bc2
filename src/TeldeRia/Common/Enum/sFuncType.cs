/*
 * Holds two Unity KeyCode fields; in a default instance both are KeyCode.None.
 */
namespace TeldeRia.Common.Enum
{
	public struct sFuncType
	{
		public UnityEngine.KeyCode comboKeyCode;

		public UnityEngine.KeyCode mainKeyCode;
	}
}
