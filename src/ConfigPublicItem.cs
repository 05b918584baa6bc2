using System;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

/// <summary>
/// One element of a config file kept as a tree: its name, its attributes and its child elements.
/// </summary>
[Serializable]
public class ConfigPublicItem
{
    public string Name;
    public string[] Keys;
    public string[] Values;
    public ConfigPublicItem[] Child;

    public ConfigPublicItem(XElement xml)
    {
        Name = xml.Name.LocalName;
        Keys = xml.Attributes().Select(a => a.Name.LocalName).ToArray();
        Values = xml.Attributes().Select(a => a.Value).ToArray();
        Child = xml.Elements().Select(e => new ConfigPublicItem(e)).ToArray();
    }

    public bool isExistChild
    {
        get { return Child != null && Child.Length > 0; }
    }

    /// <summary>
    /// The attribute's text, or an empty string when the element has no such attribute.
    /// </summary>
    public string this[string key]
    {
        get
        {
            int i = Array.IndexOf(Keys, key);
            return i < 0 ? string.Empty : Values[i];
        }
    }

    /// <summary>
    /// The first child element with this name.
    /// </summary>
    public bool getItem(string name, out ConfigPublicItem item)
    {
        item = Child == null ? null : Array.Find(Child, c => c.Name == name);
        return item != null;
    }

    /// <summary>
    /// The child element at this position.
    /// </summary>
    public bool getNode(int index, out ConfigPublicItem item)
    {
        item = Child != null && index >= 0 && index < Child.Length ? Child[index] : null;
        return item != null;
    }

    /// <summary>
    /// A missing or empty attribute gives default(T); text that is not a T throws.
    /// </summary>
    public T GetAttributeValue<T>(string key)
    {
        return Parse<T>(this[key]);
    }

    /// <summary>
    /// The attribute's values separated by "*", as in "1*3".
    /// </summary>
    public T[] GetAttributeValueToArray<T>(string key)
    {
        string value = this[key];
        return value.Length == 0 ? new T[0] : value.Split('*').Select(Parse<T>).ToArray();
    }

    private static T Parse<T>(string value)
    {
        if (value.Length == 0 && typeof(T) != typeof(string))
        {
            return default(T);
        }
        return (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
    }
}
