/*
 * Holds one team button record read from XML: ParseXml copies named attributes of an element into
 * the matching public fields. Until ParseXml runs, every integer field stays 0 and Name stays
 * empty.
 */
using TeldeRia.Common.Data;
using System;
using System.Xml.Linq;

[Serializable]
public class TeamButtonData
{
    public int ID; 

    public string Name = string.Empty;

    public int Type;

    public int BelongTo;

    public int MinLevel;

    public int MaxLevel;

    public int RoleLevelOff;

    public int RoleLevelSub;

    public int RoleLevelAdd;

    public int SendLimit;

    /// <summary>
    /// Reads ten attributes, one per field, with each attribute name matching its field name; -1 is
    /// passed as the third argument for every integer and an empty string for Name.
    /// </summary>
    public void ParseXml(XElement goods)
    {
        ID = GameGlobal.GetXElementAttributeInt(goods, "ID", -1, false);
        Type = GameGlobal.GetXElementAttributeInt(goods, "Type", -1, false);
        BelongTo = GameGlobal.GetXElementAttributeInt(goods, "BelongTo", -1, false);
        Name = GameGlobal.GetXElementAttributeStr(goods, "Name", string.Empty, false);
        MinLevel = GameGlobal.GetXElementAttributeInt(goods, "MinLevel", -1, false);
        MaxLevel = GameGlobal.GetXElementAttributeInt(goods, "MaxLevel", -1, false);
        RoleLevelOff = GameGlobal.GetXElementAttributeInt(goods, "RoleLevelOff", -1, false);
        RoleLevelSub = GameGlobal.GetXElementAttributeInt(goods, "RoleLevelSub", -1, false);
        RoleLevelAdd = GameGlobal.GetXElementAttributeInt(goods, "RoleLevelAdd", -1, false);
        SendLimit = GameGlobal.GetXElementAttributeInt(goods, "SendLimit", -1, false);
    }
}
