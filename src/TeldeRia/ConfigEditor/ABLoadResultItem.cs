/// <summary>
/// A pending asset-bundle load whose result is a T (ConfigManagerEditor only declares and clears these).
/// </summary>
public class ABLoadResultItem<T>
{
}
