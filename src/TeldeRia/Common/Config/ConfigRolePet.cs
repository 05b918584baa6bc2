/*
 * Static pet configuration holder: path constants for the pet XML files, a dictionary of pet types
 * loaded eagerly, and lookups into the egg probability table. The static constructor loads
 * PetTypeMgr the first time any member of the class is touched, so pet types are ready without an
 * explicit init call. The two probability lookups read no XML; they scan the
 * ConfigPetEggPropDisplay table obtained from DataTableManager.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;
using UnityEngine;

namespace TeldeRia.Common.Config
{
    public static class ConfigRolePet
    {
        /// <summary>
        /// 宠物培养路径
        /// </summary>
        private const string NK_CONFIG_PET_APT_FILE = "/Config/Pet/PetAptGrow.xml";
        /// <summary>
        /// 宠物出生
        /// </summary>
        public const string NK_CONFIG_PET_BORN_FILE = "/Config/Pet/PetBorn.xml";
        /// <summary>
        /// 宠物出生  指定达到天赋条件
        /// </summary>
        private const string NK_CONFIG_PET_GAIN_FILE = "/Config/Pet/PetBornGain.xml";
        /// <summary>
        ///  宠物培养度 
        /// </summary>
        private const string NK_CONFIG_PET_COMP_FILE = "/Config/Pet/PetCompreP.xml";
        /// <summary>
        /// 宠物培养天赋
        /// </summary>
        private const string NK_CONFIG_PET_DIS_FILE = "/Config/Pet/PetDisposition.xml";
        /// <summary>
        ///  宠物蛋体
        /// </summary>
        private const string NK_CONFIG_PET_EGG_FILE = "/Config/Pet/PetEgg.xml";
        /// <summary>
        ///  宠物功能开放的配置
        /// </summary>
        private const string NK_CONFIG_PET_FUN_FILE = "/Config/Pet/PetFuncOpen.xml";
        /// <summary>
        ///  宠物升级配 升级曲线
        /// </summary>
        private const string NK_CONFIG_PET_LEVELUP_FILE = "/Config/Pet/PetLevelUp.xml";
        /// <summary>
        ///  宠物培养 星级 品阶
        /// </summary>
        private const string NK_CONFIG_PET_STAR_FILE = "/Config/Pet/PetStar.xml";
        /// <summary>
        ///  宠物称号
        /// </summary>
        private const string NK_CONFIG_PET_TITLE_FILE = "/Config/Pet/PetTitle.xml";
        /// <summary>
        ///  宠物类型
        /// </summary>
        private const string NK_CONFIG_PET_TYPE_FILE = "/Config/Pet/PetType.xml";
        /// <summary>
        ///  宠物类型属性加成
        /// </summary>
        private const string NK_CONFIG_PET_TYPEATTR_FILE = "/Config/Pet/PetTypeAttr.xml";
        /// <summary>
        ///  宠物活力系统
        /// </summary>
        private const string NK_CONFIG_PET_VITALITY_FILE = "/Config/Pet/PetVitality.xml";
        /// <summary>
        ///  宠物战斗评分系数
        /// </summary>
        private const string NK_CONFIG_PET_Fight_FILE = "/Config/Pet/PetFightingmark.xml";
        /// <summary>
        ///  宠物后天培养
        /// </summary>
        private const string NK_CONFIG_PET_COMP_NEW_FILE = "/Config/Pet/PetComprePNew.xml";
        /// <summary>
        /// 宠物手册
        /// </summary>
        private const string NK_CONFIG_PET_MANUAL = "/Config/Pet/PetManual.xml";
        /// <summary>
        /// 宠物蛋体概率显示
        /// </summary>
        private const string NK_CONFIG_PET_EGG_PROBABILITY_DISPLAY = "/Config/Pet/PetEggProbabilityDisplay.xml";


        /// <summary>
        /// Pet file paths in a fixed order; NK_CONFIG_PET_Fight_FILE is not among them.
        /// </summary>
        private static List<string> NK_CONFIG_PET_PATH = new List<string>()
        {
            NK_CONFIG_PET_APT_FILE,
            NK_CONFIG_PET_BORN_FILE,
            NK_CONFIG_PET_GAIN_FILE,
            NK_CONFIG_PET_COMP_FILE,
            NK_CONFIG_PET_DIS_FILE,
            NK_CONFIG_PET_EGG_FILE,
            NK_CONFIG_PET_FUN_FILE,
            NK_CONFIG_PET_LEVELUP_FILE,
            NK_CONFIG_PET_STAR_FILE,
            NK_CONFIG_PET_TITLE_FILE,
            NK_CONFIG_PET_TYPE_FILE,
            NK_CONFIG_PET_TYPEATTR_FILE,
            NK_CONFIG_PET_VITALITY_FILE,
            NK_CONFIG_PET_COMP_NEW_FILE,
            NK_CONFIG_PET_MANUAL,
            NK_CONFIG_PET_EGG_PROBABILITY_DISPLAY,
        };

        //=============================
        public static Dictionary<int, PetTitleConfig> PetTitleMgr = new Dictionary<int, PetTitleConfig>();
        /// <summary>
        /// Pet type rows keyed by the string PetID/MaxStage, built in LoadPetTypeXmlNode.
        /// </summary>
        public static Dictionary<string, PetTypeConfig> PetTypeMgr = new Dictionary<string, PetTypeConfig>();
        public static Dictionary<string, RolePetSkillConfig> RolePetSkillDetailDataMgr = new Dictionary<string, RolePetSkillConfig>();

        /// <summary>
        /// Runs once, before the first access to any static member; if the file is missing,
        /// PetTypeMgr stays empty and only an error is logged.
        /// </summary>
        static ConfigRolePet()
        {
            LoadPetTypeXmlNode();
        }

        #region 宠物基础数据

        public static void LoadPetTypeXmlNode()
        {
            // Cleared first, so a second call reloads from scratch instead of merging; a missing
            // file or empty list leaves the dictionary empty.
            PetTypeMgr.Clear();

            string path = NK_CONFIG_PET_TYPE_FILE;
            XElement xmlObj = GameGlobal.GetGameXml(path);
            if (xmlObj == null)
            {
                NKDebugTool.LogError("数据为空");
                return;
            }

            // Value elements are read directly under the root element.
            List<XElement> xmlNodeList = GameGlobal.GetXElementList(xmlObj, "Value");
            if (xmlNodeList == null || xmlNodeList.Count <= 0)
            {
                NKDebugTool.LogError("数据为空");
                return;
            }

            for (int i = 0; i < xmlNodeList.Count; ++i)
            {
                PetTypeConfig petTypeInfo = new PetTypeConfig();
                petTypeInfo.ParseXml(xmlNodeList[i]);
                // The composite key joins pet id and max stage with a slash, so PetID 1001 and
                // MaxStage 3 give "1001/3" and one pet can have a row per stage cap; a repeated
                // pair overwrites the earlier row.
                string key = petTypeInfo.PetID + "/" + petTypeInfo.MaxStage;
                PetTypeMgr[key] = petTypeInfo;
            }
        }

        #endregion

        /// <summary>
        /// Linear scan for a Type 1 row whose UseStage matches and whose probability range contains
        /// prob, both ends inclusive: with MinProbability 10 and MaxProbability 20, prob 10 and 20
        /// match and 21 does not. The first match in the dictionary's value order is returned, or
        /// null when none fits.
        /// </summary>
        public static PetEggProbabilityConfig GetEggProbabilityConfigFromPet(int useStage, int prob)
        {
            var mgr = DataTableManager.Get<ConfigPetEggPropDisplay>();
            foreach (var data in mgr.PetEggProbabilityMgr.Values)
            {
                if (data.Type == 1 && useStage == data.UseStage && data.MinProbability <= prob && data.MaxProbability >= prob)
                {
                    return data;
                }
            }

            return null;
        }
        /// <summary>
        /// Same inclusive range test as GetEggProbabilityConfigFromPet, but for Type 2 rows matched
        /// on Stage instead of UseStage; returns null when no row fits.
        /// </summary>
        public static PetEggProbabilityConfig GetPetProbabilityConfigFromEgg(int stage, int prob)
        {
            var mgr = DataTableManager.Get<ConfigPetEggPropDisplay>();
            foreach (var data in mgr.PetEggProbabilityMgr.Values)
            {
                if (data.Type == 2 && data.Stage == stage && data.MinProbability <= prob && data.MaxProbability >= prob)
                {
                    return data;
                }
            }
            return null;
        }
    }
}
