// An ancient battle's activity state (PalaeoidApplyNotify.activestate).
public enum AncientBattleState
{
    Ancientbattle_NoSmallTime,
    Ancientbattle_End,
    Ancientbattle_NoItem
}
