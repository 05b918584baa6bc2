/*
 * Holds one row of the break level table, read by ParseXml from a single XML element. Integer
 * attributes get -1 as default, string attributes get an empty string, and Magicka is read as a
 * double. ConfigBreakLevel keys these rows by BreakID and also keeps their Limitlevel and
 * ManualLevelup values in lists ordered like the rows.
 */
using System;
using System.Xml.Linq;
using TeldeRia.Common;
using TeldeRia.Common.Data;

[Serializable]
public class BreakLevelNode
{
    public int BreakID;
    public int UnlockManNum;
    public int UnlockDay;
    public int MinPlusLevel;
    public int MaxPlusLevel;
    public string ExpPlus;
    public int MasterLevel;
    public int MinLevel;
    public int Limitlevel;
    public int ManualLevelup;
    public string LevelupDesc;
    public double Magicka;
    public string BreakDesc;
    public int OpenMaster;
    public string OpenDesc;
    /// <summary>
    /// Read from the attribute spelled MinDay, not from one matching this lowercase field name.
    /// </summary>
    public int minDay;

    public int Strength;
    public int Intelligence;
    public int Constitution;
    public int Dexterity;

    /// <summary>
    /// Every field is assigned here, so a node parsed twice keeps nothing from the first parse.
    /// Each line reads its own attribute, so the order of the assignments has no effect.
    /// </summary>
    public void ParseXml(XElement xml)
    {
        BreakID = GameGlobal.GetXElementAttributeInt(xml, "BreakID", -1, false);
        UnlockManNum = GameGlobal.GetXElementAttributeInt(xml, "UnlockManNum", -1, false);
        UnlockDay = GameGlobal.GetXElementAttributeInt(xml, "UnlockDay", -1, false);
        MinPlusLevel = GameGlobal.GetXElementAttributeInt(xml, "MinPlusLevel", -1, false);
        MaxPlusLevel = GameGlobal.GetXElementAttributeInt(xml, "MaxPlusLevel", -1, false);
        ExpPlus = GameGlobal.GetXElementAttributeStr(xml, "ExpPlus", string.Empty, false);
        MasterLevel = GameGlobal.GetXElementAttributeInt(xml, "MasterLevel", -1, false);
        MinLevel = GameGlobal.GetXElementAttributeInt(xml, "MinLevel", -1, false);
        Limitlevel = GameGlobal.GetXElementAttributeInt(xml, "Limitlevel", -1, false);
        OpenDesc = GameGlobal.GetXElementAttributeStr(xml, "OpenDesc", string.Empty, false);
        ManualLevelup = GameGlobal.GetXElementAttributeInt(xml, "ManualLevelup", -1, false);
        LevelupDesc = GameGlobal.GetXElementAttributeStr(xml, "LevelupDesc", string.Empty, false);
        Magicka = GameGlobal.GetXElementAttributeDouble(xml, "Magicka", -1, false);
        BreakDesc = GameGlobal.GetXElementAttributeStr(xml, "BreakDesc", string.Empty, false);

        Strength = GameGlobal.GetXElementAttributeInt(xml, "Strength", -1, false);
        Intelligence = GameGlobal.GetXElementAttributeInt(xml, "Intelligence", -1, false);
        Constitution = GameGlobal.GetXElementAttributeInt(xml, "Constitution", -1, false);
        Dexterity = GameGlobal.GetXElementAttributeInt(xml, "Dexterity", -1, false);

        OpenMaster = GameGlobal.GetXElementAttributeInt(xml, "OpenMaster", -1, false);
        minDay = GameGlobal.GetXElementAttributeInt(xml, "MinDay", -1, false);
    }

}
