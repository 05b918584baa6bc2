/*
 * Holds a shared table of Data_ActionEffectConfig rows keyed by id. Load fills the table from a
 * DBC file. Callers then read one row by id, or the first row that matches a list of ids.
 * SaveToXml writes every loaded row as an ActionEffect element under a Config root. So Load must
 * run before SaveToXml, or the file holds an empty root.
 */
using System.Collections.Generic;
using TeldeRia.DataPool;
using TeldeRia.Common.Enum;
using System.Xml.Linq;

namespace TeldeRia.Common.Data
{
    public class ActionEffectConfigProvider
    {
        /// <summary>
        /// Created once at type initialization. The public constructor still allows separate
        /// instances, and those do not share this table.
        /// </summary>
        private static ActionEffectConfigProvider s_Instance = new ActionEffectConfigProvider();

        private DataDictionaryMgr<Data_ActionEffectConfig> m_ActionEffectConfigMgr = new DataDictionaryMgr<Data_ActionEffectConfig>();

        public ActionEffectConfigProvider()
        {

        }

        public DataDictionaryMgr<Data_ActionEffectConfig> ActionEffectConfigMgr
        {
            get { return m_ActionEffectConfigMgr; }
        }

        public Data_ActionEffectConfig GetDataById(int id)
        {
            return m_ActionEffectConfigMgr.GetDataById(id);
        }

        /// <summary>
        /// Scans in list order and returns the first id that has a loaded config. E.g. ids [5, 9]
        /// where only 9 is loaded returns config 9. Returns null for an empty list or when no id
        /// matches.
        /// </summary>
        public Data_ActionEffectConfig GetCharacterCurActionEffectConfig(List<int> action_list)
        {
            for (int i = 0; i < action_list.Count; ++i)
            {
                Data_ActionEffectConfig buff = GetDataById(action_list[i]);
                if (buff != null)
                {
                    return buff;
                }
            }
            return null;
        }

        public void Load(string file, string root)
        {
            m_ActionEffectConfigMgr.CollectDataFromDBC(file, root);
        }

        public static ActionEffectConfigProvider Instance
        {
            get
            {
                return s_Instance;
            }
        }

        public void SaveToXml()
        {
            XElement actionEffectDoc = new XElement("Config");
            foreach (Data_ActionEffectConfig it in m_ActionEffectConfigMgr.GetData().Values)
            {
                XElement act = new XElement("ActionEffect");
                act.SetAttributeValue("ModelId", it.m_ModelId);
                act.SetAttributeValue("MoveInterval", it.m_MoveInterval);
                act.SetAttributeValue("RollInterval", it.m_RollInterval);
                act.SetAttributeValue("ActionPrefix", it.m_ActionPrefix);
                // Only the Run entry is written. The prefix that CollectDataFromDBC prepended is
                // cut off again. The fields are joined with | in the order
                // Data_ActionEffectConfig._ParseModelPath reads them.
                act.SetAttributeValue("Run", it.m_ActionEffectContainer[Animation_Type.AT_Run].m_EffectName.Substring(it.m_ActionPrefix.Length) + "|" + it.m_ActionEffectContainer[Animation_Type.AT_Run].m_DeleteTime + "|" + it.m_ActionEffectContainer[Animation_Type.AT_Run].m_Speed + "|" + it.m_ActionEffectContainer[Animation_Type.AT_Run].m_IsAttach);
                actionEffectDoc.Add(act);
            }
            GameXmlManager.SaveXElementToFile(TeldeRia.Util.GamePathUtility.FileSteamingAssetsPath(@"Config/ActionEffect.xml"), actionEffectDoc);
        }
    }
}
