using System;

/// <summary>
/// One level of a pet skill: what it shows, which of the pet's skill places it takes (SkillType, from 1), and what
/// learning it and upgrading it cost (an item, its count, stamina).
/// </summary>
[Serializable]
public class RolePetSkillConfig
{
    public string SkillName;
    public string SkillDes;
    public int SkillIcon;
    public int SkillLevel;
    public int SkillType;
    public int LearnCostSkillID;
    public int LearnCostSkillNum;
    public int LearnCostTiliValue;
    public int UpgradeCostSkillid;
    public int UpgradeCostSkillNum;
    public int UpgradeCostTiliValue;
}
