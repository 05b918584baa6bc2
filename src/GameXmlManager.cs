using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;
using TeldeRia.Common.Data;
using UnityEngine;

/// <summary>
/// Reads the game's XML files. Config files live under Application.dataPath + "/assetsbundle/config/":
/// gameres/ (GetGameXml), XmlRes/gameres/ (GetXmlResXml) and serverres/1/isolateres/; a map's
/// files come from its settings bundle (SetMapConfigs). A missing file gives null.
/// </summary>
public static class GameXmlManager
{
    private static readonly Dictionary<string, XElement> loaded = new Dictionary<string, XElement>();
    private static readonly Dictionary<string, XElement> mapConfigs = new Dictionary<string, XElement>();

    internal static string ConfigRoot { get { return Application.dataPath + "/assetsbundle/config/"; } }

    // The root element of the XML file at path, read once and kept; null when there is no such file.
    public static XElement GetXelement(string path)
    {
        XElement xml;
        if (loaded.TryGetValue(path, out xml))
        {
            return xml;
        }
        string file = Resolve(path);
        if (file == null)
        {
            return null;
        }
        xml = XElement.Load(file);
        loaded[path] = xml;
        return xml;
    }

    // The file at path, its folders and name matched without case as asset bundles do; null if none.
    private static string Resolve(string path)
    {
        if (File.Exists(path))
        {
            return path;
        }
        string dir = Path.GetDirectoryName(path);
        string found = string.IsNullOrEmpty(dir) || Directory.Exists(dir) ? dir : Resolve(dir);
        if (found == null || !Directory.Exists(found))
        {
            return null;
        }
        string name = Path.GetFileName(path);
        foreach (string entry in Directory.EnumerateFileSystemEntries(found))
        {
            if (string.Equals(Path.GetFileName(entry), name, System.StringComparison.OrdinalIgnoreCase))
            {
                return entry;
            }
        }
        return null;
    }

    public static XElement GetGameConfig(string path)
    {
        return GetXelement(ConfigRoot + path);
    }

    // A file under gameres/, else under XmlRes/gameres/.
    public static XElement GetGameXml(string fileName)
    {
        return GetGameConfig("gameres/" + fileName.TrimStart('/')) ?? GetXmlResXml(fileName);
    }

    public static XElement GetXmlResXml(string fileName)
    {
        return GetGameConfig("XmlRes/gameres/" + fileName.TrimStart('/'));
    }

    internal static XElement GetIsolateResXml(string fileName)
    {
        return GetGameConfig("serverres/1/isolateres/" + fileName.TrimStart('/'));
    }

    public static List<XElement> GetXElementList(XElement xml, string name)
    {
        return GameGlobal.GetXElementList(xml, name);
    }

    // Reads fileName from a map's settings bundle and keeps it for GetMapConfig(mapCode, fileName).
    public static void SetMapConfigs(AssetBundle bundle, int mapCode, string fileName)
    {
        if (bundle == null)
        {
            return;
        }
        TextAsset text = bundle.LoadAsset<TextAsset>(fileName);
        if (text == null)
        {
            text = bundle.LoadAsset<TextAsset>(Path.GetFileNameWithoutExtension(fileName));
        }
        string key = mapCode + "/" + fileName.ToLowerInvariant();
        if (text == null)
        {
            mapConfigs.Remove(key);
            return;
        }
        mapConfigs[key] = XElement.Parse(text.text);
    }

    internal static XElement GetMapConfig(int mapCode, string fileName)
    {
        XElement xml;
        mapConfigs.TryGetValue(mapCode + "/" + fileName.ToLowerInvariant(), out xml);
        return xml;
    }

    public static void SaveXElementToFile(string path, XElement xml)
    {
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        xml.Save(path);
        loaded[path] = xml;
    }
}
