/*
 * The enum has no Flags attribute, so TeamNone, TeamLeader and TeamMember are plain values 0, 1
 * and 2.
 */
using System;

namespace TeldeRia.Common.Enum
{
	public enum FlagsTypes
	{
		TeamNone = 0,
		TeamLeader = 1,
		TeamMember = 2,
	}
}
