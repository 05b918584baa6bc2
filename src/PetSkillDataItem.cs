/*
 * Describes one pet skill row read from XML. Scalar attributes come through the integer and string
 * helpers. The four list-valued fields come through StrToIntGroup, which returns int arrays.
 * CopyFrom needs an element that has a parent, because every array read evaluates
 * xml.Parent.ToString() first.
 */
using TeldeRia.Common.Data;
using System;
using System.Linq.Expressions;
using System.Xml.Linq;

[Serializable]
public class PetSkillDataItem
{
    public int ID;
    public int SkillID;
    public string SkillName;
    public string SkillDesc;
    public int MainType;
    public int SubType;
    public int LevelUpGrasp;
    public int MinGraspLev;
    public int MaxGraspLev;
    public int[] GraspProb;
    public int[] CostItem;
    public int CostGold;
    public int[] PosProb;
    public int ReplaceProb;
    /// <summary>
    /// CharacterShowProb is kept as raw text, unlike the other probability fields, which are int
    /// arrays or a single int.
    /// </summary>
    public string CharacterShowProb;
    public int[] ReleaseProb;
    public string SkillTestIcon;
    public PetSkillDataItem()
    {

    }
    public void CopyFrom(XElement xml)
    {
        this.ID = GameGlobal.GetXElementAttributeInt(xml, "ID", -1, false);
        this.SkillID = GameGlobal.GetXElementAttributeInt(xml, "SkillID", -1, false);
        this.SkillName = GameGlobal.GetXElementAttributeStr(xml, "SkillName", string.Empty, false);
        this.SkillDesc = GameGlobal.GetXElementAttributeStr(xml, "SkillDesc", string.Empty, false);
        this.MainType = GameGlobal.GetXElementAttributeInt(xml, "MainType", -1, false);
        this.SubType = GameGlobal.GetXElementAttributeInt(xml, "SubType", -1, false);
        this.LevelUpGrasp = GameGlobal.GetXElementAttributeInt(xml, "LevelUpGrasp", -1, false);
        this.MinGraspLev = GameGlobal.GetXElementAttributeInt(xml, "MinGraspLev", -1, false);
        this.MaxGraspLev = GameGlobal.GetXElementAttributeInt(xml, "MaxGraspLev", -1, false);
        // xml.Parent.ToString() produces the parent element's full markup, including its other
        // rows. With no parent, Parent is null and the call throws NullReferenceException before
        // StrToIntGroup runs. The same argument is built again for CostItem, PosProb and
        // ReleaseProb.
        this.GraspProb = GameGlobal.StrToIntGroup(xml, xml.Parent.ToString(), "GraspProb");
        this.CostItem = GameGlobal.StrToIntGroup(xml, xml.Parent.ToString(), "CostItem");
        this.CostGold = GameGlobal.GetXElementAttributeInt(xml, "CostGold", -1, false);
        this.PosProb = GameGlobal.StrToIntGroup(xml, xml.Parent.ToString(), "PosProb");
        this.ReplaceProb = GameGlobal.GetXElementAttributeInt(xml, "ReplaceProb", -1, false);
        this.CharacterShowProb = GameGlobal.GetXElementAttributeStr(xml, "CharacterShowProb", string.Empty, false);
        this.ReleaseProb = GameGlobal.StrToIntGroup(xml, xml.Parent.ToString(), "ReleaseProb");
        this.SkillTestIcon = GameGlobal.GetXElementAttributeStr(xml, "SkillTestIcon", string.Empty, false);
    }
}
