using System.Collections.Generic;
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;

namespace ImpactSystem
{
    /// <summary>
    /// Which impact logic each impact of the impact table runs; the table gives none, so every
    /// impact runs the default logic (0).
    /// </summary>
    public sealed class ImpactLogicManager
    {
        private static ImpactLogicManager s_Instance = new ImpactLogicManager();
        private Dictionary<int, int> m_LogicIds = new Dictionary<int, int>();

        public static ImpactLogicManager Instance
        {
            get { return s_Instance; }
        }

        public void Init()
        {
            m_LogicIds.Clear();
            foreach (int impactId in DataTableManager.Get<ConfigSkill>().impactLogicDataMgr.Keys)
                m_LogicIds[impactId] = 0;
        }

        public int GetLogicId(int impactId)
        {
            int logicId;
            return m_LogicIds.TryGetValue(impactId, out logicId) ? logicId : 0;
        }
    }
}
