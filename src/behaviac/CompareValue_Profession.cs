/// <summary>
/// Lets tree conditions compare Profession values; registered by BehaviorLoaderImplement.
/// </summary>
public class CompareValue_Profession
{
}
