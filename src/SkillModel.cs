/*
 * Holds one skill as flat properties for the UI, built from a SkillLogicData table row plus an
 * inventory database ID and an added-level count. GetSkillModel copies the row's fields, may swap
 * in the description of a higher-level row, and derives a few values such as whether the skill
 * costs an item. CopySkillModel overwrites an existing instance from another one, so whoever holds
 * that instance sees the new skill without swapping references.
 */
using TeldeRia.Common.Data;
public class SkillModel
{
	public SkillModel()
	{
	}

	//SkillInlayCell
	public int DbID { get; set; }

	//SkillData
	public int ResID { get; set; }

	//SkillData ↓
	public int SkillType { get; set; }

	//SkillLogicData ↓
	public int SkillId { get; set; }

	public string ShowName { get; set; }

	public string ShowIconName { get; set; }

	public int SkillLevel { get; set; }

	public int Skill_add_level { get; set; }

	public int InjureType { get; set; }

	public int ChangeElement { get; set; }

	public int Effectskill { get; set; }

	public int EffectType { get; set; }

	public string ShowDescription { get; set; }

	public long LevelUpEXP { get; set; }

	public int LevelUpGold { get; set; }

	public int ActivateLevel { get; set; }

	public int LiftSkillId { get; set; }

	public int UnlockMGR { get; set; }

	public int Occupation { get; set; }

	public SkillCategory Category { get; set; }

	//SkillGridDataInfo ↓
	public bool CostItem { get; set;}
	public string CostSkillBook { get; set;}
	public float CoolDownTime {get;set;}
	public string ShowRangeDescription { get; set; }
	public int CostEnergy { get; set; }
	public string AnimationPath { get; set; }
	public string EffectPath { get; set; }
	public float EffectContinue { get; set; }
	public int IsJueji {get;set;}
	public int ChangeElementSkill {get;set;}
	public int NeedTask {get;set;}

	/// <summary>
	/// Builds a new model from sld. dbID and add_level default to 0. Most values are copied
	/// straight from sld, and the exceptions are traced below.
	/// </summary>
	public static SkillModel GetSkillModel(SkillLogicData sld, int dbID = 0, int add_level = 0)
    {
		SkillModel skillMode = new SkillModel();

		//SkillInlayCell
		skillMode.DbID = dbID;

		//SkillLogicData
		skillMode.SkillType = sld.SkillType;
		skillMode.SkillId = sld.SkillId;
		skillMode.ShowName = sld.ShowName;
		skillMode.ShowIconName = sld.ShowIconName;
		skillMode.SkillLevel = sld.SkillLevel;
		skillMode.InjureType = sld.InjureType;
		skillMode.ChangeElement = sld.ChangeElement;
		skillMode.Effectskill = sld.Effectskill;
		skillMode.EffectType = sld.EffectType;
		skillMode.ShowDescription = sld.ShowDescription;
		skillMode.LevelUpEXP = sld.LevelUpEXP;
		skillMode.LevelUpGold = sld.LevelUpGold;
		skillMode.ActivateLevel = sld.ActivateLevel;
		skillMode.LiftSkillId = sld.LiftSkillId;
		skillMode.ResID = sld.ResID;
		skillMode.UnlockMGR = sld.UnlockMGR;
		skillMode.Category = sld.CategoryType;
		skillMode.Occupation = sld.Occupation;
		skillMode.Skill_add_level = add_level;
        // With extra levels, the description comes from the row whose SkillId is the base ID plus
        // add_level. For example, SkillId 1001 with add_level 2 reads row 1003. Every other field
        // still comes from sld, and the base description stays if that row is missing.
        if (add_level > 0)
        {
            if (TeldeRia.Common.Manager.DataTableManager.Get<ConfigSkill>().skillLogicDataMgr.TryGetValue(sld.SkillId + add_level, out var value))
            {
                skillMode.ShowDescription = value.ShowDescription;
            }
        }

		//SkillGridDataInfo
		if(sld.CostItem == null)
        {
			// A null cost string is replaced on sld itself, not only on the model, so the Split
			// below never sees null.
			sld.CostItem = "";
        }
		// The skill counts as costing an item only when the string splits into exactly two parts
		// on a colon. "a:b" gives true, while "" gives one part and "a:b:c" gives three, both
		// false. The raw string is kept in CostSkillBook.
		skillMode.CostItem = sld.CostItem.Split(':').Length==2?true:false;
		skillMode.CostSkillBook = sld.CostItem;
		skillMode.CoolDownTime = sld.CD;
		skillMode.ShowRangeDescription = sld.ShowRangeDescription;
		skillMode.CostEnergy = sld.CostEnergy;
		skillMode.AnimationPath = sld.AnimationPath;
		skillMode.EffectPath = sld.EffectPath;
		// The table value is divided by 1000, so 1500 becomes 1.5.
		skillMode.EffectContinue = sld.EffectContinue / 1000f;
		skillMode.IsJueji = sld.IsJueji;
		skillMode.ChangeElementSkill = sld.ChangeElementSkill;
		skillMode.NeedTask = sld.NeedTask;

		return skillMode;
	}
	/// <summary>
	/// Overwrites the first argument's properties with the second's. Only the assignments listed
	/// here are made, so any property not named below keeps the first argument's value.
	/// </summary>
	public static void CopySkillModel(SkillModel oldSkill, SkillModel newSkill)
    {
		oldSkill.DbID = newSkill.DbID;
		//SkillLogicData
		oldSkill.SkillType = newSkill.SkillType;
		oldSkill.SkillId = newSkill.SkillId;
		oldSkill.ShowName = newSkill.ShowName;
		oldSkill.ShowIconName = newSkill.ShowIconName;
		oldSkill.SkillLevel = newSkill.SkillLevel;
		oldSkill.InjureType = newSkill.InjureType;
		oldSkill.ChangeElement = newSkill.ChangeElement;
		oldSkill.Effectskill = newSkill.Effectskill;
		oldSkill.EffectType = newSkill.EffectType;
		oldSkill.ShowDescription = newSkill.ShowDescription;
		oldSkill.LevelUpEXP = newSkill.LevelUpEXP;
		oldSkill.LevelUpGold = newSkill.LevelUpGold;
		oldSkill.ActivateLevel = newSkill.ActivateLevel;
		oldSkill.LiftSkillId = newSkill.LiftSkillId;
		oldSkill.ResID = newSkill.ResID;
		oldSkill.UnlockMGR = newSkill.UnlockMGR;
		oldSkill.Category = newSkill.Category;
		oldSkill.Occupation = newSkill.Occupation;
		oldSkill.Skill_add_level = newSkill.Skill_add_level;
		//SkillGridDataInfo
		//这些逻辑数据修改了,切换的时候也要相应修改
		oldSkill.CostItem = newSkill.CostItem;
		oldSkill.CostSkillBook = newSkill.CostSkillBook;
		oldSkill.CoolDownTime = newSkill.CoolDownTime;
		oldSkill.ShowRangeDescription = newSkill.ShowRangeDescription;
		oldSkill.AnimationPath = newSkill.AnimationPath;
		oldSkill.EffectPath = newSkill.EffectPath;
		oldSkill.EffectContinue = newSkill.EffectContinue;
		oldSkill.IsJueji = newSkill.IsJueji;
		oldSkill.ChangeElementSkill = newSkill.ChangeElementSkill;
	}

	/// <summary>
	/// Neither GetSkillModel nor CopySkillModel touches this list, so a model built by
	/// GetSkillModel starts with null here.
	/// </summary>
	public System.Collections.Generic.List<SkillModel> SubSkillList { get; set; }
}
