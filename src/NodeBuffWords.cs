/*
 * A row linking an ID and a BiPinID to the text shown on winning and on not winning; CopyFrom
 * fills all four fields from XML attributes.
 */
using System;
using System.Xml.Linq;
using TeldeRia.Common.Data;

[Serializable]
public class NodeBuffWords
{
    public int ID;
    public int BiPinID;
    public string WinWords;
    public string NoWinWords;

    public NodeBuffWords()
    {
    }
    public void CopyFrom(XElement xml)
    {
        ID = xml.GetXElementAttributeInt("ID");
        BiPinID = xml.GetXElementAttributeInt("BiPinID");
        WinWords = xml.GetXElementAttributeStr("WinWords");
        NoWinWords = xml.GetXElementAttributeStr("NoWinWords");
    }
}
