/*
 * Six effects with implicit values, from Slowing 0 through Weakness 5.
 */
using System;

namespace TeldeRia.Common.Enum
{
	public enum MagicEffects
	{
		Slowing,
		Crazy,
		Freeze,
		Poison,
		Fire,
		Weakness
	}
}
