/*
 * A dungeon row for the King alliance mode: level bounds, entry cost, entry and team size limits,
 * and two timers. CopyFrom copies each attribute into its field as it is.
 */
using System;
using System.Xml.Linq;
using TeldeRia.Common.Data;

/// <summary>
/// 王者联盟副本表
/// </summary>
[Serializable]
public class NodeKingHonor
{
    public int fubenID;
    public string Name;
    public int MinLevel;
    public int MaxLevel;
    public string EnterNeedItemIDAndNum;
    public int ValidNum;
    public int EnterMaxNum;
    public int TeamMemberNum;
    public int PrepareSec;
    public int Countdown;

    public NodeKingHonor()
    {
    }
    public void CopyFrom(XElement xml)
    {
        fubenID = xml.GetXElementAttributeInt("fubenID");
        Name = xml.GetXElementAttributeStr("Name");
        MinLevel = xml.GetXElementAttributeInt("MinLevel");
        MaxLevel = xml.GetXElementAttributeInt("MaxLevel");
        // Kept as the raw string; nothing here splits it into item ID and count, so consumers must
        // parse it themselves.
        EnterNeedItemIDAndNum = xml.GetXElementAttributeStr("EnterNeedItemIDAndNum");
        ValidNum = xml.GetXElementAttributeInt("ValidNum");
        EnterMaxNum = xml.GetXElementAttributeInt("EnterMaxNum");
        TeamMemberNum = xml.GetXElementAttributeInt("TeamMemberNum");
        PrepareSec = xml.GetXElementAttributeInt("PrepareSec");
        Countdown = xml.GetXElementAttributeInt("Countdown");
    }
}
