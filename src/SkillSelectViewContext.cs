/*
 * Carries public data for the skill selection view and ties itself to that view type through the
 * base constructor.
 */
using System.Collections.Generic;
using TeldeRia.Common.Data;
using UIFramework;

public class SkillSelectViewContext : BaseContext
{
    public int Occupation;

    public int MagicKa;

    public int Level;

    public List<SkillData> SkillDataList;

    public Dictionary<int, SkillEquipData> SkillEquipList;

    public List<GoodsData> GoodsDataList;
    /// <summary>
    /// The lists and dictionary stay null until a caller assigns them.
    /// </summary>
    public SkillSelectViewContext() : base(UIType.SkillSelectView)
    {

    }
}
