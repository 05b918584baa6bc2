/// <summary>
/// A config table whose rows, one per XML element, are kept in NodeList.
/// </summary>
public interface INodeData<T>
{
    T[] NodeList { get; set; }
}
