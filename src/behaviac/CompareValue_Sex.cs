/// <summary>
/// Lets tree conditions compare Sex values; registered by BehaviorLoaderImplement.
/// </summary>
public class CompareValue_Sex
{
}
