// The motion of one slot-machine column (LabaColStateNode).
public enum RollColState
{
    Stop,
    Accelerate,
    ConstSpeed,
    Decelerate
}
