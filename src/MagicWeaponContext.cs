/*
 * Carries the starting view state and sub-state for the magic weapon view; the base context
 * receives that view's UI type, and both states default when omitted.
 */
using UnityEngine;
using UIFramework;

public class MagicWeaponContext : BaseContext
{
    public MagicWeaponViewState m_State;
    public MagicWeaponViewSubState m_SubState;


    public MagicWeaponContext(MagicWeaponViewState state = MagicWeaponViewState.Wear ,MagicWeaponViewSubState subState = MagicWeaponViewSubState.ChongZhu)
        : base(UIType.MagicWeaponView)
    {
        m_State = state;
        m_SubState = subState;
    }
    
}
