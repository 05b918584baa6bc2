/// <summary>
/// Holds a key, a name and a self flag, set through the constructor or the properties.
/// </summary>
public class PhotoObject
{
    public PhotoObject()
    {
    }

    public PhotoObject(string key, string name, bool self)
    {
        this.key = key;
        this.name = name;
        this.self = self;
    }

    public string key { get; set; }

    public string name { get; set; }

    public bool self { get; set; }
}
