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

    // The root element of the XML file at path, read once and kept.
    public static XElement GetXelement(string path)
    {
        XElement xml;
        if (loaded.TryGetValue(path, out xml))
        {
            return xml;
        }
        if (!File.Exists(path))
        {
            return null;
        }
        xml = XElement.Load(path);
        loaded[path] = xml;
        return xml;
    }

    public static XElement GetGameConfig(string path)
    {
        return GetXelement(ConfigRoot + path);
    }

    public static XElement GetGameXml(string fileName)
    {
        return GetGameConfig("gameres/" + fileName.TrimStart('/'));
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
