using System;
using System.Xml.Linq;
using TeldeRia.Common.Data;

/// <summary>
/// One outfit position (category): its name, the text shown for it, and the goods category it stands for (Value).
/// </summary>
[Serializable]
public class ClothesConfigurationNode
{
    public string Name;
    public string Desc;
    public string Value;

    public void CopyFrom(XElement xml)
    {
        Name = GameGlobal.GetXElementAttributeStr(xml, "Name");
        Desc = GameGlobal.GetXElementAttributeStr(xml, "Des");
        Value = GameGlobal.GetXElementAttributeStr(xml, "Value");
    }
}
