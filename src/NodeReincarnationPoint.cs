/*
 * One row per rebirth level, giving the JiaDian value and the four attribute amounts; CopyFrom
 * reads them from XML, and ToString formats them as text.
 */
using System;
using System.Xml.Linq; 
using TeldeRia.Common.Data;

/// <summary>
/// 转生点表
/// </summary>
[Serializable]
public class NodeReincarnationPoint
{
    public int ZhuanShengLevel;
    public float JiaDian;
    public int Strength;
    public int Intelligence;
    public int Constitution;
    public int Dexterity;

    public NodeReincarnationPoint()
    {
    }
    public void CopyFrom(XElement xml)
    {
        ZhuanShengLevel = xml.GetXElementAttributeInt("ZhuanShengLevel");
        JiaDian = xml.GetXElementAttributeFloat("JiaDian");
        Strength = xml.GetXElementAttributeInt("Strength");
        Intelligence = xml.GetXElementAttributeInt("Intelligence");
        Constitution = xml.GetXElementAttributeInt("Constitution");
        Dexterity = xml.GetXElementAttributeInt("Dexterity");
    }

    public override string ToString()
    {
        // Pairs are joined with no separator, so level 2 with JiaDian 1.5 prints
        // "ZhuanShengLevel=2JiaDian=1.5Strength=...", and the float uses the current culture's
        // format.
        return "ZhuanShengLevel=" + ZhuanShengLevel +
            "JiaDian=" + JiaDian +
            "Strength=" + Strength +
            "Intelligence=" + Intelligence +
            "Constitution=" + Constitution +
            "Dexterity=" + Dexterity;
    }
}
