/// <summary>
/// The states an AI state machine switches between.
/// </summary>
public enum AIState
{
    Patrol,
    Follow,
    SimpleFollow,
    Fight,
    EndPostion,
}
