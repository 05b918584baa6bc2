using System.Collections.Generic;

namespace GameModule.Impact
{
    /// <summary>
    /// The impact logics by logic id; an id with no logic of its own gets the default one (id 0).
    /// </summary>
    public sealed class GameImpactLogicManager
    {
        private static GameImpactLogicManager s_Instance = new GameImpactLogicManager();
        private Dictionary<int, IGameImpactLogic> m_Logics = new Dictionary<int, IGameImpactLogic>();

        public static GameImpactLogicManager Instance
        {
            get { return s_Instance; }
        }

        public void Init()
        {
            m_Logics.Clear();
            m_Logics[0] = new GameImpactLogic_Default();
        }

        public IGameImpactLogic GetImpactLogic(int logicId)
        {
            if (m_Logics.Count == 0)
                Init();
            IGameImpactLogic logic;
            return m_Logics.TryGetValue(logicId, out logic) ? logic : m_Logics[0];
        }
    }
}
