// The trigger kinds (the TriggerType number of a ClientTriggerEvent row) and the states a ClientEvent runs through.
public enum ClientTriggerState
{
    DISTANCE = 0,
    ANIM = 1,
    MONSTERHP = 2,
    CHECK,
    UPDATE,
    END
}
