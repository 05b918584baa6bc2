/// <summary>
/// Declares an empty class that holds no data and defines no behavior.
/// </summary>
public class ConfigLuolanFazhen
{
}
