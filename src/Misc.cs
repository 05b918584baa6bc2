/*
 * Defines four small row types for XML tables: a name/value string pair, a property-to-value
 * mapping, per-occupation base attributes and a per-occupation category percentage. Each is
 * created empty and filled by its CopyFrom, which makes one GameGlobal helper call per field on a
 * single element.
 */
using TeldeRia.Common.Data;
using System;
using System.Linq.Expressions;
using System.Xml.Linq;

[Serializable]
public class NodeSystemParams
{
    public string Name;
    public string Value;
    public NodeSystemParams()
    {

    }
    /// <summary>
    /// Both parts stay strings, so any conversion of Value to a number is left to whoever reads the
    /// parameter.
    /// </summary>
    public void CopyFrom(XElement xml)
    {
        this.Name = GameGlobal.GetXElementAttributeStr(xml, "Name", string.Empty, false);
        this.Value = GameGlobal.GetXElementAttributeStr(xml, "Value", string.Empty, false);
    }
}


[Serializable]
public class NodeValuetoprobality
{
    public int ID;
    public int PropertyID;
    public int ChangeProID;
    public string Value;
    public NodeValuetoprobality()
    {

    }
    /// <summary>
    /// The three IDs are read as integers with -1 as the default argument, while Value stays text
    /// even though it sits in an ID-keyed row.
    /// </summary>
    public void CopyFrom(XElement xml)
    {
        this.ID = GameGlobal.GetXElementAttributeInt(xml, "ID", -1, false);
        this.PropertyID = GameGlobal.GetXElementAttributeInt(xml, "PropertyID", -1, false);
        this.ChangeProID = GameGlobal.GetXElementAttributeInt(xml, "ChangeProID", -1, false);
        this.Value = GameGlobal.GetXElementAttributeStr(xml, "Value", string.Empty, false);
    }
}


[Serializable]
public class OccupationBasePropsNode
{
    public int ID;
    public int Occupation;
    public int Strength;
    public int Intelligence;
    public int Dexterity;
    public int Constitution;
    public OccupationBasePropsNode()
    {

    }
    /// <summary>
    /// Occupation and the four attributes after it are read independently, each with -1 as the
    /// default argument and with no cross-check between them.
    /// </summary>
    public void CopyFrom(XElement xml)
    {
        this.ID = GameGlobal.GetXElementAttributeInt(xml, "ID", -1, false);
        this.Occupation = GameGlobal.GetXElementAttributeInt(xml, "Occupation", -1, false);
        this.Strength = GameGlobal.GetXElementAttributeInt(xml, "Strength", -1, false);
        this.Intelligence = GameGlobal.GetXElementAttributeInt(xml, "Intelligence", -1, false);
        this.Dexterity = GameGlobal.GetXElementAttributeInt(xml, "Dexterity", -1, false);
        this.Constitution = GameGlobal.GetXElementAttributeInt(xml, "Constitution", -1, false);
    }
}


[Serializable]
public class PartpercentNode
{
    public int ID;
    public int MainProfessional;
    public int Categoriy;
    public float ValuePercent;
    public PartpercentNode()
    {

    }
    public void CopyFrom(XElement xml)
    {
        this.ID = GameGlobal.GetXElementAttributeInt(xml, "ID", -1, false);
        this.MainProfessional = GameGlobal.GetXElementAttributeInt(xml, "MainProfessional", -1, false);
        this.Categoriy = GameGlobal.GetXElementAttributeInt(xml, "Categoriy", -1, false);
        // ValuePercent is the only float in this file; the -1 default is an int literal that
        // converts to -1f for the float helper.
        this.ValuePercent = GameGlobal.GetXElementAttributeFloat(xml, "ValuePercent", -1, false);
    }
}
