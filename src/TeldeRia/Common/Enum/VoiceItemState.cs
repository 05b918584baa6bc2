/*
 * Voice item states numbered 0 to 5 by position, with EMPTY as 0.
 */
namespace TeldeRia.Common.Enum
{
	public enum VoiceItemState
	{
		EMPTY,
		Normal_Stop,
		Normal_Playing,
		Getting_Data,
		Sending_Data,
		Failed
	}
}
