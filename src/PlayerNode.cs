/*
 * Holds one player body configuration: names, occupation, view and selection values, model and
 * sound names, and several skill and action id lists. CopyFrom fills it from one XML element.
 * InitConfigItem then replaces -1 in three fields with defaults and points m_MoveAudio at the
 * MoveAudio list. InitConfigItem must come after CopyFrom: if it runs earlier, m_MoveAudio keeps
 * the list that CopyFrom later replaces.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;

[Serializable]
public class PlayerNode
{
    public int Id;
    public string Name;
    public string BodyTypeName;
    public int Occupation;
    /// <summary>
    /// These initial values only last until CopyFrom runs. There, SelectRadius, AddSpd,
    /// Cross2RunTime and Cross2StandTime are given -1 as the default argument instead of 1 or 0.1.
    /// </summary>
    public float SelectRadius = 1;
    public float AddSpd;
    public float ViewRange = 10;
    public long ReleaseTime = 1000;
    public string MaleHead;
    public string MaleChest;
    public string FemaleHead;
    public string FemaleChest;
    public string DefaultWeapoon;
    public string DieSound;
    /// <summary>
    /// HitSound has no initializer, unlike the other lists, so it is null until CopyFrom assigns
    /// it.
    /// </summary>
    public List<string> HitSound;
    public List<int> PreSkillList = new List<int>();
    public List<int> PassiveSkillList = new List<int>();
    public List<int> FlySkillList = new List<int>();
    public List<int> EsotericSkillList = new List<int>();
    public List<int> FixedSkillList = new List<int>();
    public List<int> ActionId = new List<int>();
    public List<string> EmptyNamesList = new List<string>();
    public string f_Model;
    public string m_Model;
    /// <summary>
    /// Marked NonSerialized, so serialization of a PlayerNode skips this field. CopyFrom doesn't
    /// set it either, so it stays 0 on a fresh object.
    /// </summary>
    [NonSerialized]
    public int m_Combat2IdleSkill;
    [NonSerialized]
    public int m_GetUpSkill;
    public List<string> m_MoveAudio = new List<string>();
    public List<string> MoveAudio = new List<string>();
    public float Cross2StandTime = 0.1f;
    public float Cross2RunTime = 0.1f;

    /// <summary>
    /// Turns -1 in Occupation, ViewRange and ReleaseTime into 0, 10 and 1000, the same values
    /// CopyFrom passes as defaults. Other -1 values, such as SelectRadius or AddSpd, are left as
    /// they are. For example, ViewRange -1 becomes 10 and ViewRange 12 stays 12.
    /// </summary>
    public void InitConfigItem()
    {
        if (Occupation == -1)
        {
            Occupation = 0;
        }

        // ViewRange is a float compared exactly with -1, so only a value of exactly -1 is
        // replaced; -1.5 or 0 pass through unchanged.
        if (ViewRange == -1)
        {
            ViewRange = 10;
        }

        if (ReleaseTime == -1)
        {
            ReleaseTime = 1000;
        }

        // Assigns the reference, not a copy, so both fields name the same list and a change
        // through either shows in the other.
        m_MoveAudio = this.MoveAudio;
    }

    public void CopyFrom(XElement xml)
    {
        this.Id = TeldeRia.Common.Data.GameGlobal.GetXElementAttributeInt(xml, "Id", -1, false);
        this.Name = TeldeRia.Common.Data.GameGlobal.GetXElementAttributeStr(xml, "Name", string.Empty, false);
        this.BodyTypeName = TeldeRia.Common.Data.GameGlobal.GetXElementAttributeStr(xml, "BodyTypeName", string.Empty, false);
        // Occupation, ViewRange and ReleaseTime use 0, 10f and 1000 as default arguments here,
        // matching what InitConfigItem restores.
        this.Occupation = TeldeRia.Common.Data.GameGlobal.GetXElementAttributeInt(xml, "Occupation", 0, false);
        this.ViewRange = TeldeRia.Common.Data.GameGlobal.GetXElementAttributeFloat(xml, "ViewRange", 10f, false);
        this.ReleaseTime = TeldeRia.Common.Data.GameGlobal.GetXElementAttributeLong(xml, "ReleaseTime", 1000, false);
        // Skill and action lists use GetXElementAttributeStrToList with the "|" separator into
        // List<int> fields. Name and sound lists use GetXElementAttributeStrList into
        // List<string>. Each call replaces the list created by the field initializer.
        this.PreSkillList = TeldeRia.Common.Data.GameGlobal.GetXElementAttributeStrToList(xml, "PreSkillList", "|");
        this.PassiveSkillList = TeldeRia.Common.Data.GameGlobal.GetXElementAttributeStrToList(xml, "PassiveSkillList", "|");
        this.FlySkillList = TeldeRia.Common.Data.GameGlobal.GetXElementAttributeStrToList(xml, "FlySkillList", "|");
        this.EsotericSkillList = TeldeRia.Common.Data.GameGlobal.GetXElementAttributeStrToList(xml, "EsotericSkillList", "|");
        this.FixedSkillList = TeldeRia.Common.Data.GameGlobal.GetXElementAttributeStrToList(xml, "FixedSkillList", "|");
        this.EmptyNamesList = TeldeRia.Common.Data.GameGlobal.GetXElementAttributeStrList(xml, "EmptyNamesList", "|");
        this.ActionId = TeldeRia.Common.Data.GameGlobal.GetXElementAttributeStrToList(xml, "ActionId", "|");
        this.f_Model = TeldeRia.Common.Data.GameGlobal.GetXElementAttributeStr(xml, "f_Model", string.Empty, false);
        this.m_Model = TeldeRia.Common.Data.GameGlobal.GetXElementAttributeStr(xml, "m_Model", string.Empty, false);
        this.AddSpd = TeldeRia.Common.Data.GameGlobal.GetXElementAttributeFloat(xml, "AddSpd", -1, false);
        this.Cross2RunTime = TeldeRia.Common.Data.GameGlobal.GetXElementAttributeFloat(xml, "Cross2RunTime", -1, false);
        this.Cross2StandTime = TeldeRia.Common.Data.GameGlobal.GetXElementAttributeFloat(xml, "Cross2StandTime", -1, false);
        this.DieSound = TeldeRia.Common.Data.GameGlobal.GetXElementAttributeStr(xml, "DieSound", string.Empty, false);
        this.HitSound = TeldeRia.Common.Data.GameGlobal.GetXElementAttributeStrList(xml, "HitSound", "|");
        this.MoveAudio = TeldeRia.Common.Data.GameGlobal.GetXElementAttributeStrList(xml, "MoveAudio", "|");
        this.SelectRadius = TeldeRia.Common.Data.GameGlobal.GetXElementAttributeFloat(xml, "SelectRadius", -1f, false);
        this.MaleHead = TeldeRia.Common.Data.GameGlobal.GetXElementAttributeStr(xml, "MaleHead", string.Empty, false);
        this.MaleChest = TeldeRia.Common.Data.GameGlobal.GetXElementAttributeStr(xml, "MaleChest", string.Empty, false);
        this.FemaleHead = TeldeRia.Common.Data.GameGlobal.GetXElementAttributeStr(xml, "FemaleHead", string.Empty, false);
        this.FemaleChest = TeldeRia.Common.Data.GameGlobal.GetXElementAttributeStr(xml, "FemaleChest", string.Empty, false);
        this.DefaultWeapoon = TeldeRia.Common.Data.GameGlobal.GetXElementAttributeStr(xml, "DefaultWeapoon", string.Empty, false);
    }

}
