/*
 * Opens the UIType.MagicWeaponChongZhuView window when pushed onto UISystem.
 */
using UIFramework;
using TeldeRia.Common.Manager;
using TeldeRia.Common.Data;
using TeldeRia.Common;
using DG.Tweening;

public class MagicWeaponChongZhuContext : BaseContext
{
    public MagicWeaponChongZhuContext() : base(UIType.MagicWeaponChongZhuView) { }
}
