/*
 * Holds one shared DataDictionaryMgr of Data_NpcConfig records behind the static Instance.
 * LoadNpcConfig fills the manager through CollectDataFromDBC, GetNpcConfigById reads one record
 * from it, and Clear empties it. Each call passes straight through to the manager.
 */
using TeldeRia.DataPool;

namespace TeldeRia.Common.Data
{
    public class NpcConfigProvider
    {
        TeldeRia.DataPool.DataDictionaryMgr<Data_NpcConfig> m_NpcConfigMgr 
                           = new TeldeRia.DataPool.DataDictionaryMgr<Data_NpcConfig>();

        public TeldeRia.DataPool.DataDictionaryMgr<Data_NpcConfig> NpcConfigMgr
        {
            get { return m_NpcConfigMgr; }
        }

        public Data_NpcConfig GetNpcConfigById(int id)
        {
            return m_NpcConfigMgr.GetDataById(id);
        }

        public void LoadNpcConfig(string file, string root)
        {
            m_NpcConfigMgr.CollectDataFromDBC(file, root);
        }

        public void Clear()
        {
            m_NpcConfigMgr.Clear();
        }

        /// <summary>
        /// The static field initializer creates this instance, so it exists before Instance is
        /// first read. No code here ever replaces it.
        /// </summary>
        static NpcConfigProvider s_Instance = new NpcConfigProvider();

        public static NpcConfigProvider Instance
        {
            get
            {
                return s_Instance;
            }
        }

    }
}
