/*
 * A UI context that opens MagicWeaponLianHuaView through BaseContext.
 */
using UIFramework;

public class MagicWeaponLianHuaContext : BaseContext
{
	public MagicWeaponLianHuaContext()
		: base(UIType.MagicWeaponLianHuaView)
	{
	}
}
