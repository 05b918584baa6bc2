/*
 * Two jewel operations: Enchase is 0 and UnEnchase is 1.
 */
using System;

namespace TeldeRia.Common.Enum
{
	public enum EnchaseJewelTypes
	{
		Enchase = 0,
		UnEnchase = 1,
	}
}
