// How a boss's teleport run (BossMoveToTelesport.StartRun) hands over to the next move.
public enum Yield
{
    None
}
