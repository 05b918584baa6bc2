// Stand-in for the SkillSystem library: base of the game's triggers; Init hands the script statement to Load.
using ScriptableData;

namespace SkillSystem
{
    public abstract class AbstractSkillTriger : ISkillTriger
    {
        protected long m_StartTime = 0;

        public long StartTime
        {
            get { return m_StartTime; }
        }

        public void Init(ISyntaxComponent config)
        {
            CallData callData = config as CallData;
            if (callData != null)
            {
                Load(callData);
                return;
            }
            FunctionData funcData = config as FunctionData;
            if (funcData != null)
                Load(funcData);
        }

        public abstract ISkillTriger Clone();

        public virtual void Reset()
        {
        }

        public virtual bool Execute(object sender, SkillInstance instance, long delta, long curSectionTime)
        {
            return false;
        }

        public virtual void Analyze(object sender, SkillInstance instance)
        {
        }

        protected virtual void Load(CallData callData)
        {
        }

        /// <summary>A trigger written with a block reads its head call unless it reads the block too.</summary>
        protected virtual void Load(FunctionData funcData)
        {
            if (funcData.Call != null)
                Load(funcData.Call);
        }
    }
}
