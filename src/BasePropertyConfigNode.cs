/*
 * Holds one row of the base property table. ParseXml fills each int field from the XML attribute
 * of the same name, with -1 given as the default. ConfigBaseProperty groups these rows by
 * QualityID and picks one row by its MinLevel to MaxLevel range.
 */
using System;
using System.Xml.Linq;
using TeldeRia.Common;
using TeldeRia.Common.Data;

[Serializable]
public class BasePropertyConfigNode
{
    public int ID;
    public int QualityID;
    public int MinLevel;
    public int MaxLevel;
    public int AgileItem;
    public int AgileItemNum;
    public int Money2;

    public void ParseXml(XElement xml)
    {
        ID = GameGlobal.GetXElementAttributeInt(xml, "ID", -1, false);
        QualityID = GameGlobal.GetXElementAttributeInt(xml, "QualityID", -1, false);
        MinLevel = GameGlobal.GetXElementAttributeInt(xml, "MinLevel", -1, false);
        MaxLevel = GameGlobal.GetXElementAttributeInt(xml, "MaxLevel", -1, false);
        AgileItem = GameGlobal.GetXElementAttributeInt(xml, "AgileItem", -1, false);
        AgileItemNum = GameGlobal.GetXElementAttributeInt(xml, "AgileItemNum", -1, false);
        Money2 = GameGlobal.GetXElementAttributeInt(xml, "Money2", -1, false);
    }

}
