// Whether a slot-machine view is rolling.
public enum RollState
{
    None,
    Roll
}
