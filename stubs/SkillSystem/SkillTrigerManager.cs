// Stand-in for the SkillSystem library: the trigger factories by script name.
using System.Collections.Generic;
using ScriptableData;

namespace SkillSystem
{
    public sealed class SkillTrigerManager
    {
        private static SkillTrigerManager s_Instance = new SkillTrigerManager();
        private Dictionary<string, ISkillTrigerFactory> m_TrigerFactories = new Dictionary<string, ISkillTrigerFactory>();

        public static SkillTrigerManager Instance
        {
            get { return s_Instance; }
        }

        /// <summary>A later registration under the same name replaces the earlier one.</summary>
        public void RegisterTrigerFactory(string type, ISkillTrigerFactory factory)
        {
            m_TrigerFactories[type] = factory;
        }

        /// <summary>Null when no factory is registered under the statement's name.</summary>
        public ISkillTriger CreateTriger(ISyntaxComponent trigger)
        {
            ISkillTrigerFactory factory;
            if (trigger == null || !m_TrigerFactories.TryGetValue(trigger.GetId(), out factory))
                return null;
            return factory.Create(trigger);
        }
    }
}
