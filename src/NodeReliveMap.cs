/*
 * Maps the map of death to a revival map and X,Y position, with a mode and a time value; CopyFrom
 * reads all seven integer columns from XML.
 */
using System;
using System.Xml.Linq; 
using TeldeRia.Common.Data;

/// <summary>
/// 复活地图表
/// </summary>
[Serializable]
public class NodeReliveMap
{
    public int ID;
    public int DeadMapCode;
    public int ReliveMapCode;
    public int RelivePosX;
    public int RelivePosY;
    public int ReliveMode;
    public int ReliveTime;

    public NodeReliveMap()
    {
    }
    public void CopyFrom(XElement xml)
    {
        ID = xml.GetXElementAttributeInt("ID");
        DeadMapCode = xml.GetXElementAttributeInt("DeadMapCode");
        ReliveMapCode = xml.GetXElementAttributeInt("ReliveMapCode");
        RelivePosX = xml.GetXElementAttributeInt("RelivePosX");
        RelivePosY = xml.GetXElementAttributeInt("RelivePosY");
        ReliveMode = xml.GetXElementAttributeInt("ReliveMode");
        ReliveTime = xml.GetXElementAttributeInt("ReliveTime");
    }
}
