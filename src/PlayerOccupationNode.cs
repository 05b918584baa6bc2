/*
 * Stores the base combat values of one occupation row, keyed by the Occupation field: twenty-one
 * integer stats in total and two float critical percentages. CopyFrom reads each value from the
 * attribute with the same name on one XML element, passing -1 as the default argument.
 */
using TeldeRia.Common.Data;
using System;
using System.Linq.Expressions;
using System.Xml.Linq;

[Serializable]
public class PlayerOccupationNode
{
    public int Occupation;
    public int LevelMax;
    public int LifeV;
    public int MagicV;
    /// <summary>
    /// Minimum and maximum values are separate attributes, and nothing here compares them, so a row
    /// with Min above Max is stored as given.
    /// </summary>
    public int MinDefenseV;
    public int MaxDefenseV;
    public int MinMDefenseV;
    public int MaxMDefenseV;
    public int MinAttackV;
    public int MaxAttackV;
    public int MinMAttackV;
    public int MaxMAttackV;
    public int RecoverLifeV;
    public int RecoverMagicV;
    public int HitV;
    public int Dodge;
    /// <summary>
    /// These two skill percentages are ints, while the two critical percentages at the end are
    /// floats read with GetXElementAttributeFloat.
    /// </summary>
    public int PhySkillIncreasePercent;
    public int MagicSkillIncreasePercent;
    public int AttackSpeed;
    public int MGHitV;
    public int MGDodgeV;
    public float BaseAddPHCriPercent;
    public float BaseAddMGCriPercent;
    public PlayerOccupationNode()
    {

    }
    /// <summary>
    /// Read order doesn't matter, since each assignment depends only on its own attribute. Adding a
    /// stat needs a field, a line here with the matching key, and the right helper for its type.
    /// </summary>
    public void CopyFrom(XElement xml)
    {
        this.Occupation = GameGlobal.GetXElementAttributeInt(xml, "Occupation", -1, false);
        this.LevelMax = GameGlobal.GetXElementAttributeInt(xml, "LevelMax", -1, false);
        this.LifeV = GameGlobal.GetXElementAttributeInt(xml, "LifeV", -1, false);
        this.MagicV = GameGlobal.GetXElementAttributeInt(xml, "MagicV", -1, false);
        this.MinDefenseV = GameGlobal.GetXElementAttributeInt(xml, "MinDefenseV", -1, false);
        this.MaxDefenseV = GameGlobal.GetXElementAttributeInt(xml, "MaxDefenseV", -1, false);
        this.MinMDefenseV = GameGlobal.GetXElementAttributeInt(xml, "MinMDefenseV", -1, false);
        this.MaxMDefenseV = GameGlobal.GetXElementAttributeInt(xml, "MaxMDefenseV", -1, false);
        this.MinAttackV = GameGlobal.GetXElementAttributeInt(xml, "MinAttackV", -1, false);
        this.MaxAttackV = GameGlobal.GetXElementAttributeInt(xml, "MaxAttackV", -1, false);
        this.MinMAttackV = GameGlobal.GetXElementAttributeInt(xml, "MinMAttackV", -1, false);
        this.MaxMAttackV = GameGlobal.GetXElementAttributeInt(xml, "MaxMAttackV", -1, false);
        this.RecoverLifeV = GameGlobal.GetXElementAttributeInt(xml, "RecoverLifeV", -1, false);
        this.RecoverMagicV = GameGlobal.GetXElementAttributeInt(xml, "RecoverMagicV", -1, false);
        this.HitV = GameGlobal.GetXElementAttributeInt(xml, "HitV", -1, false);
        this.Dodge = GameGlobal.GetXElementAttributeInt(xml, "Dodge", -1, false);
        this.PhySkillIncreasePercent = GameGlobal.GetXElementAttributeInt(xml, "PhySkillIncreasePercent", -1, false);
        this.MagicSkillIncreasePercent = GameGlobal.GetXElementAttributeInt(xml, "MagicSkillIncreasePercent", -1, false);
        this.AttackSpeed = GameGlobal.GetXElementAttributeInt(xml, "AttackSpeed", -1, false);
        this.MGHitV = GameGlobal.GetXElementAttributeInt(xml, "MGHitV", -1, false);
        this.MGDodgeV = GameGlobal.GetXElementAttributeInt(xml, "MGDodgeV", -1, false);
        this.BaseAddPHCriPercent = GameGlobal.GetXElementAttributeFloat(xml, "BaseAddPHCriPercent", -1, false);
        this.BaseAddMGCriPercent = GameGlobal.GetXElementAttributeFloat(xml, "BaseAddMGCriPercent", -1, false);
    }
}
