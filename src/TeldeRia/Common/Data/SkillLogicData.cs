/*
 * Holds one skill record read from the attributes of an XML element, with SkillId returned by
 * GetId as the record's identifier. CopyFrom fills nearly every field through GameGlobal's typed
 * attribute readers, multiplying the two range values by 0.001 as it goes. InitConfigItem is a
 * separate pass that replaces -1 values with fixed defaults and applies the same 0.001 scaling to
 * the ranges. Both methods rebuild CategoryType from the integer Category. Dump writes five fields
 * to the debug log, and CollectDataFromDBC leaves the record unchanged.
 */
using System;
using TeldeRia.DataPool;
using TeldeRia.Util;
using System.Xml.Linq;

namespace TeldeRia.Common.Data
{
    /// <summary>
    /// Marked serializable so instances can go through .NET serialization. The three display
    /// strings start as string.Empty, so an instance that is never loaded still holds non-null text
    /// in them.
    /// </summary>
    [Serializable]
    public class SkillLogicData : IData
    {
        public string ShowName = string.Empty;
        public string ShowName2 = string.Empty;
        public string ShowDescription = string.Empty;

        //!技能ID
        public int SkillId;

        //!资源ID
        public int ResID;

        /// <summary>
        /// Read by CopyFrom from the attribute of the same name. No other method here touches it,
        /// and InitConfigItem has no -1 fallback for it.
        /// </summary>
        public int DongTeID;

        //!动作文件
        public string LogicDataFile;

        //!技能描述
        public string Description;

        //!取值范围
        public float RangeMin;
        /// <summary>
        /// Both loaders store RangeMin and RangeMax multiplied by 0.001. A raw 3000 becomes 3.0f,
        /// and a raw 1500 becomes 1.5f.
        /// </summary>
        public float RangeMax;

        //!可以被破坏类型(各bit的意义:1判定(是否被对手挡(不挡?)/格斗家(是否关系到技能判定)),2硬直,3浮空,4击倒,/各bit对应的值)
        public int BreakType;

        //!跳跃类技能，主要应用于按照时间判定的
        public SkillCategory CategoryType;
        /// <summary>
        /// Raw integer behind CategoryType. C# casts any int to SkillCategory without a range
        /// check, so a value with no named member passes through unchanged.
        /// </summary>
        public int Category;

        //!硬直状态下是否可使用(是否可?/是否压过?)
        public bool CanStartWhenStiffness;
        //!浮空状态下是否可使用(是否可?/是否压过?)
        public bool CanStartWhenHitFly;
        //!击倒状态下是否可使用(是否可?/是否压过?)
        public bool CanStartWhenKnockDown;

        //!下一个招式(跳，必杀?技)
        public int NextSkillId;
        /// <summary>
        /// CopyFrom passes -1 as the third argument for NextSkillId, NextSkillId2 and LiftSkillId,
        /// unlike the 0 used for most integers. InitConfigItem does not rewrite any of these three.
        /// </summary>
        public int NextSkillId2;
        //!下一个连续技
        public int NextThumpId;

        //!输入被锁定的时间
        public float LockInputTime;
        //!可以输入下一个招式的时间
        public float NextInputTime;

        //!图片(列表/技能树界面/技能提示)
        public string ShowAtlasPath;
        public string GifPath;

        // 与客户端对应的图标名称
        public string ShowIconName;

        //!技能等级(如果这个值变化了需要更新SkillLogic::InitSkillItem函数)
        public int SkillLevel;

        //!后置技能ID
        public int LiftSkillId;

        /// <summary>
        /// LevelUpEXP is a long and is read through the long reader, so values beyond the int range
        /// fit. The other three are ints.
        /// </summary>
        public int ActivateLevel;
        public long LevelUpEXP;
        public int LevelUpGold;
        public int LevelUpForce;

        public int Effectskill;
        public int EffectType;
        public int SkillType;

        public int TargetType;
        public int UnlockMGR;

        /// <summary>
        /// Dump prints this value multiplied by 0.001f, so a stored 1500 is logged as 1.5.
        /// </summary>
        public float CD;

        public float CastTime;

        public int InjureType;

        public int ChangeElement;

        /// <summary>
        /// InjureP is a float, while InjureV is an int.
        /// </summary>
        public float InjureP;
        public int InjureV;

        public int AddType1;
        public int Type1Value;

        public int AddType2;
        public int Type2Value;

        /// <summary>
        /// BuffID and Special are kept as the raw attribute text. No method here splits or parses
        /// them.
        /// </summary>
        public string BuffID;
        public int BuffRate;
        public string Special;
        public int CostEnergy;
        public int IsMulti;

        public string StepP;

        /// <summary>
        /// The spelling NeedTargrt matches the attribute name CopyFrom reads. Renaming the field is
        /// harmless, but changing that attribute string would stop it from loading.
        /// </summary>
        public bool NeedTargrt;
        public bool PriorTarget;
        /// <summary>
        /// CopyFrom passes -2 as the third argument here, which differs from the -1 that
        /// InitConfigItem checks for on other fields.
        /// </summary>
        public int Occupation;

        public string CostItem;

        //!显示技能攻击范围的描述
        public string ShowRangeDescription;

        //client
        public string AnimationPath;
        public string EffectPath;
        public float EffectContinue;
        /// <summary>
        /// IsJueji, ClientAtkMin and ClientAtkMax get -1 as CopyFrom's third argument.
        /// InitConfigItem does not remap any of them.
        /// </summary>
        public int IsJueji;
        public int ChangeElementSkill;

        public int NeedTask;
        public float SkillCoefficient;

        public int ClientAtkMin;
        public int ClientAtkMax;

        // 特技buff表
        public int[] ProbabilityBuff;
        public enum PassivityType
        {
            NOT_PASSIVE_SKILL = 0,
            PASSIVE_SKILL = 1,
        }

        /// <summary>
        /// Members start at 1, so default(TargSelectType), which is 0, is not one of the named
        /// values.
        /// </summary>
        public enum TargSelectType
        {
            SELECT_TYPE_SELECT = 1, // 选择目标
            SELECT_TYPE_POSITION = 2, // 选择位置
            SELECT_TYPE_NONE = 3, // 无需选择
            SELECT_TYPE_MOVE_DIR = 4, // 选择方向
        }

        /// <summary>
        /// Rewrites every listed field that holds exactly -1 to a fixed value, mostly 0 but 1 or
        /// 3000 for some. It then multiplies the ranges by 0.001. The scaling runs on every call,
        /// so a second call scales the ranges again: 3000 becomes 3.0, then 0.003.
        /// </summary>
        public void InitConfigItem()
        {
            if (SkillId == -1)
            {
                SkillId = 0;
            }
            if (ResID == -1)
            {
                ResID = 0;
            }
            // The -1 check runs before scaling, so a raw RangeMin of -1 ends as 0. A value that
            // has already been scaled to -0.001 is not caught.
            if (RangeMin == -1)
            {
                RangeMin = 0;
            }
            RangeMin *= 0.001f;
            // A RangeMax of -1 becomes 3000 and then 3.0f after the multiply. This is the same
            // figure CopyFrom passes as its third argument for RangeMax.
            if (RangeMax == -1)
            {
                RangeMax = 3000;
            }
            RangeMax *= 0.001f;
            if (BreakType == -1)
            {
                BreakType = 0;
            }
            // Recomputed from Category even when Category holds -1, because Category has no
            // sentinel check of its own.
            CategoryType = (SkillCategory)Category;
            if (LockInputTime == -1)
            {
                LockInputTime = 0;
            }
            if (NextInputTime == -1)
            {
                NextInputTime = 0;
            }
            if (ActivateLevel == -1)
            {
                ActivateLevel = 0;
            }
            if (LevelUpEXP == -1)
            {
                LevelUpEXP = 0;
            }
            // LevelUpGold, LevelUpForce, Effectskill, EffectType, SkillType and UnlockMGR map -1
            // to 1 rather than 0. These are the same values CopyFrom passes as their third
            // arguments.
            if (LevelUpGold == -1)
            {
                LevelUpGold = 1;
            }
            if (LevelUpForce == -1)
            {
                LevelUpForce = 1;
            }
            if (Effectskill == -1)
            {
                Effectskill = 1;
            }
            if (EffectType == -1)
            {
                EffectType = 1;
            }
            if (SkillType == -1)
            {
                SkillType = 1;
            }
            if (UnlockMGR == -1)
            {
                UnlockMGR = 1;
            }
            if (CD == -1)
            {
                CD = 0;
            }
            if (CastTime == -1)
            {
                CastTime = 0;
            }
            if (CostEnergy == -1)
            {
                CostEnergy = 0;
            }
            if (InjureType == -1)
            {
                InjureType = 0;
            }
            if (ChangeElement == -1)
            {
                ChangeElement = 0;
            }

            // An exact float comparison with -1. The value -1 is exactly representable, so a
            // stored -1.0f matches, but a value such as -0.999f stays as it is.
            if (InjureP == -1)
            {
                InjureP = 0;
            }
            if (InjureV == -1)
            {
                InjureV = 0;
            }
            if (IsMulti == -1)
            {
                IsMulti = 0;
            }

            if (IsMulti == -1)
            {
                IsMulti = 0;
            }

            if (AddType1 == -1)
            {
                AddType1 = 0;
            }

            if (Type1Value == -1)
            {
                Type1Value = 0;
            }
            if (AddType2 == -1)
            {
                AddType2 = 0;
            }

            if (Type2Value == -1)
            {
                Type2Value = 0;
            }

            if (BuffRate == -1)
            {
                BuffRate = 0;
            }
            if (EffectContinue == -1)
            {
                EffectContinue = 0;
            }

            if (NeedTask == -1)
            {
                NeedTask = 0;
            }

            if (ChangeElementSkill == -1)
            {
                ChangeElementSkill = 0;
            }

            if (SkillCoefficient == -1)
            {
                SkillCoefficient = 0;
            }

            if (CostEnergy == -1)
            {
                CostEnergy = 0;
            }

            if (LockInputTime == -1)
            {
                LockInputTime = 0;
            }

            if (NextInputTime == -1)
            {
                NextInputTime = 0;
            }
        }

        /// <summary>
        /// Overwrites the fields from the attributes of node, one GameGlobal reader call per field,
        /// chosen by the field's type: Int, Long, Float, Bool or Str. The third argument of each
        /// call mirrors the fallback InitConfigItem uses for that field. DongTeID, NextThumpId and
        /// ProbabilityBuff are the fields outside that pattern.
        /// </summary>
        public void CopyFrom(XElement node)
        {
            //ResID no initValue
            SkillId = GameGlobal.GetXElementAttributeInt(node, "SkillID", 0, true);
            ResID = GameGlobal.GetXElementAttributeInt(node, "ResID", 0, true);
            DongTeID = GameGlobal.GetXElementAttributeInt(node, "DongTeID", 0, true);

            LogicDataFile = GameGlobal.GetXElementAttributeStr(node, "LogicDataFile", string.Empty, false);
            Description = GameGlobal.GetXElementAttributeStr(node, "Description", string.Empty, true);
            // The int reader's result is multiplied by 0.001f here. For example, RangeMin="500"
            // gives 0.5f.
            RangeMin = GameGlobal.GetXElementAttributeInt(node, "RangeMin", 0, false) * 0.001f;
            RangeMax = GameGlobal.GetXElementAttributeInt(node, "RangeMax", 3000, false) * 0.001f;
            BreakType = GameGlobal.GetXElementAttributeInt(node, "BreakType", 0, false);
            Category = GameGlobal.GetXElementAttributeInt(node, "Category", 0, false);
            // Keeps CategoryType in step with the Category value just read, in the same way
            // InitConfigItem does.
            CategoryType = (SkillCategory)Category;
            CanStartWhenStiffness = GameGlobal.GetXElementAttributeBool(node, "CanStartWhenStiffness", false, false);
            CanStartWhenHitFly = GameGlobal.GetXElementAttributeBool(node, "CanStartWhenHitFly", false, false);
            CanStartWhenKnockDown = GameGlobal.GetXElementAttributeBool(node, "CanStartWhenKnockDown", false, false);
            //NextSkillId no initValue
            NextSkillId = GameGlobal.GetXElementAttributeInt(node, "NextSkillId", -1, false);
            NextSkillId2 = GameGlobal.GetXElementAttributeInt(node, "NextSkillId2", -1, false);
            LiftSkillId = GameGlobal.GetXElementAttributeInt(node, "LiftSkillId", -1, false);
            //NextThumpId no initValue
            LockInputTime = GameGlobal.GetXElementAttributeFloat(node, "LockInputTime", 0f, false);
            NextInputTime = GameGlobal.GetXElementAttributeFloat(node, "NextInputTime", 0f, false);
            ShowAtlasPath = GameGlobal.GetXElementAttributeStr(node, "ShowAtlasPath", string.Empty, false);
            ShowIconName = GameGlobal.GetXElementAttributeStr(node, "ShowIconName", string.Empty, false);
            GifPath = GameGlobal.GetXElementAttributeStr(node, "GifPath", string.Empty, false);
            ShowName = GameGlobal.GetXElementAttributeStr(node, "ShowName", string.Empty, false);
            ShowName2 = GameGlobal.GetXElementAttributeStr(node, "ShowName2", string.Empty, false);
            ShowDescription = GameGlobal.GetXElementAttributeStr(node, "ShowDescription", string.Empty, false);
            // The third argument is -1 here, while ActivateLevel and most other integers use 0.
            SkillLevel = GameGlobal.GetXElementAttributeInt(node, "SkillLevel", -1, false);

            ActivateLevel = GameGlobal.GetXElementAttributeInt(node, "ActivateLevel", 0, true);
            // Uses the long reader so that LevelUpEXP values beyond the int range load intact.
            LevelUpEXP = GameGlobal.GetXElementAttributeLong(node, "LevelUpEXP", 0, true);
            LevelUpGold = GameGlobal.GetXElementAttributeInt(node, "LevelUpGold", 1, false);
            LevelUpForce = GameGlobal.GetXElementAttributeInt(node, "LevelUpForce", 1, false);

            Effectskill = GameGlobal.GetXElementAttributeInt(node, "Effectskill", 1, false);
            EffectType = GameGlobal.GetXElementAttributeInt(node, "EffectType", 1, false);
            SkillType = GameGlobal.GetXElementAttributeInt(node, "SkillType", 1, false);

            UnlockMGR = GameGlobal.GetXElementAttributeInt(node, "UnlockMGR", 1, false);
            CD = GameGlobal.GetXElementAttributeFloat(node, "CD", 0, true);

            CastTime = GameGlobal.GetXElementAttributeFloat(node, "CastTime", 0, true);

            CostEnergy = GameGlobal.GetXElementAttributeInt(node, "CostEnergy", 0, false);
            InjureType = GameGlobal.GetXElementAttributeInt(node, "InjureType", 0, false);

            ChangeElement = GameGlobal.GetXElementAttributeInt(node, "ChangeElement", 0, false);

            // InjureP is a float and is read through the float reader, so fractional values
            // are kept.
            InjureP = GameGlobal.GetXElementAttributeFloat(node, "InjureP", 0, false);

            InjureV = GameGlobal.GetXElementAttributeInt(node, "InjureV", 0, false);
            IsMulti = GameGlobal.GetXElementAttributeInt(node, "IsMulti", 0, false);
            StepP = GameGlobal.GetXElementAttributeStr(node, "StepP", string.Empty, false);

            AddType1 = GameGlobal.GetXElementAttributeInt(node, "AddType1", 0,false);

            Type1Value = GameGlobal.GetXElementAttributeInt(node, "Type1Value", 0,false);

            AddType2 = GameGlobal.GetXElementAttributeInt(node, "AddType2", 0,false);

            Type2Value = GameGlobal.GetXElementAttributeInt(node, "Type2Value", 0, false);

            BuffID = GameGlobal.GetXElementAttributeStr(node, "BuffID", string.Empty,false);
            BuffRate = GameGlobal.GetXElementAttributeInt(node, "BuffRate", 0,false);
            Special = GameGlobal.GetXElementAttributeStr(node, "Special", string.Empty,false);
            NeedTargrt = GameGlobal.GetXElementAttributeBool(node, "NeedTargrt", false, false);
            PriorTarget = GameGlobal.GetXElementAttributeBool(node, "PriorTarget", false, false);
            // Uses -2 as its third argument, unlike the 0 or -1 used elsewhere.
            Occupation = GameGlobal.GetXElementAttributeInt(node, "Occupation", -2, false);
            CostItem = GameGlobal.GetXElementAttributeStr(node, "CostItem", string.Empty, true);
            ShowRangeDescription = GameGlobal.GetXElementAttributeStr(node, "ShowRangeDescription", string.Empty, false);
            //client
            AnimationPath = GameGlobal.GetXElementAttributeStr(node, "AnimationPath", string.Empty, false);
            EffectPath = GameGlobal.GetXElementAttributeStr(node, "EffectPath", string.Empty, false);
            EffectContinue = GameGlobal.GetXElementAttributeFloat(node, "EffectContinue", 0, false);
            IsJueji = GameGlobal.GetXElementAttributeInt(node, "IsJueji", -1, false);
            ChangeElementSkill = GameGlobal.GetXElementAttributeInt(node, "ChangeElementSkill", 0, false);
            NeedTask = GameGlobal.GetXElementAttributeInt(node, "NeedTask", 0, false);
            // Read as a float, so fractional coefficients are kept.
            SkillCoefficient = GameGlobal.GetXElementAttributeFloat(node, "SkillCoefficient", 0, true);
            CostEnergy = GameGlobal.GetXElementAttributeInt(node, "CostEnergy", 0, false);
            ClientAtkMin = GameGlobal.GetXElementAttributeInt(node, "ClientAtkMin", -1, false);
            ClientAtkMax = GameGlobal.GetXElementAttributeInt(node, "ClientAtkMax", -1, false);
            LockInputTime = GameGlobal.GetXElementAttributeFloat(node, "LockInputTime", 0, false);
            NextInputTime = GameGlobal.GetXElementAttributeFloat(node, "NextInputTime", 0, false);

            // Passes the file name "SkillData.xml" along with the attribute name. The int array it
            // returns is stored as ProbabilityBuff as is.
            ProbabilityBuff = GameGlobal.StrToIntGroup(node, "SkillData.xml", "ProbabilityBuff");

        }

        /// <summary>
        /// Exposes SkillId as the record's identifier for the IData interface.
        /// </summary>
        public int GetId()
        {
            return SkillId;
        }

        /// <summary>
        /// Logs five fields at debug level. The Name line prints Description rather than ShowName,
        /// and the Cooldown line prints CD multiplied by 0.001f.
        /// </summary>
        public void Dump()
        {

            LogSystem.Debug("Id={0}", SkillId);
            LogSystem.Debug("Name={0}", Description);
            LogSystem.Debug("Level={0}", SkillLevel);
            LogSystem.Debug("Cooldown={0}", CD * 0.001f);
            LogSystem.Debug("CostEnergy={0}", CostEnergy);
        }

        /// <summary>
        /// Returns false without reading the row, so the fields change only through CopyFrom or
        /// InitConfigItem.
        /// </summary>
        public bool CollectDataFromDBC(DBC_Row node)
        {
            return false;
        }
    }

}
