using System;
using System.Xml.Linq;
using TeldeRia.Common.Data;

/// <summary>
/// One sound of the audio resource table: its path and how long it is kept (HoldType).
/// </summary>
[Serializable]
public class AudioResourceConfigDataItem
{
    public string Path;
    public int HoldType;

    public void CopyFrom(XElement xml)
    {
        Path = GameGlobal.GetXElementAttributeStr(xml, "Path");
        HoldType = GameGlobal.GetXElementAttributeInt(xml, "HoldType");
    }
}
