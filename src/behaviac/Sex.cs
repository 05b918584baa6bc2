/// <summary>
/// The player's sex as behaviour trees see it, registered with behaviac by BehaviorLoaderImplement.
/// </summary>
public enum Sex
{
}
