// A player's application to an ancient battle, as the server reports it and ApplyAncientBattle sends it.
public enum AncientBattleApplyState
{
    State_NoApply,
    State_Apply,
    State_Cancel
}
