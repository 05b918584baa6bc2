// Stand-in for the SkillSystem library: the loaded skill scripts by skill id, and new instances of them.
using System.Collections.Generic;
using ScriptableData;

namespace SkillSystem
{
    public sealed class SkillConfigManager
    {
        private static SkillConfigManager s_Instance = new SkillConfigManager();
        private Dictionary<int, SkillInstance> m_SkillInstances = new Dictionary<int, SkillInstance>();

        public static SkillConfigManager Instance
        {
            get { return s_Instance; }
        }

        /// <summary>Reads the script file unless a skill is already loaded under this id.</summary>
        public void LoadSkillIfNotExist(int skillId, int resId, string file)
        {
            if (m_SkillInstances.ContainsKey(skillId))
                return;
            ScriptableDataFile dataFile = new ScriptableDataFile();
            if (dataFile.Load(file))
                LoadSkillScriptableDataFile(skillId, dataFile);
        }

        /// <summary>The file's first skill block becomes the skill with this id (a reload replaces it).</summary>
        public void LoadSkillScriptableDataFile(int skillId, ScriptableDataFile dataFile)
        {
            foreach (ISyntaxComponent data in dataFile.ScriptableDatas)
            {
                SkillInstance inst = new SkillInstance();
                if (inst.Init(data as FunctionData))
                {
                    inst.SkillId = skillId;
                    m_SkillInstances[skillId] = inst;
                    return;
                }
            }
        }

        /// <summary>A fresh copy of the loaded skill aimed at the target, or null when none is loaded.</summary>
        public SkillInstance NewSkillInstance(int skillId, int targetId)
        {
            SkillInstance proto;
            if (!m_SkillInstances.TryGetValue(skillId, out proto))
                return null;
            SkillInstance inst = proto.Clone();
            inst.TargetId = targetId;
            return inst;
        }

        public void Clear()
        {
            m_SkillInstances.Clear();
        }
    }
}
