/*
 * Supplies the context that ties a view to UIType.AncientBattle, with no extra data.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using TeldeRia;
using UIFramework;

public class AncientBattleContext : BaseContext
{
    public AncientBattleContext() : base(UIType.AncientBattle) { }
}
