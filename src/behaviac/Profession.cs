/// <summary>
/// The player's profession as behaviour trees see it, registered with behaviac by BehaviorLoaderImplement.
/// </summary>
public enum Profession
{
}
