/*
 * Opening context that only binds MagicWeaponAutoLianHuaView's UI type to its base.
 */
using UIFramework;
using UnityEngine;

/// <summary>
/// 界面的上下文，打开界面时的上下文
/// </summary>
public class MagicWeaponAutoLianHuaContext : BaseContext
{
    public MagicWeaponAutoLianHuaContext()
        : base(UIType.MagicWeaponAutoLianHuaView)
    {
    
    }
}
