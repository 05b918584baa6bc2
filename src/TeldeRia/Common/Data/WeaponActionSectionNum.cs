/*
 * Numbers a weapon action's sections in order: windup 0, fire 1, recovery 2.
 */
using TeldeRia.Common.Data;

namespace TeldeRia.Common.Data
{
	public enum WeaponActionSectionNum
	{
		ASN_PREFIRE = 0,	// 前摇
		ASN_FIRE,			// 发射
		ASN_ENDFIRE,		// 后摇
	}
	
}
