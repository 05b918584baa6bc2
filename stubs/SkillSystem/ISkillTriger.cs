// Stand-in for the SkillSystem library: one timed action of a skill section, loaded from a script statement.
using ScriptableData;

namespace SkillSystem
{
    public interface ISkillTriger
    {
        /// <summary>Section time (ms) at which the trigger starts; a section runs its triggers in this order.</summary>
        long StartTime { get; }
        void Init(ISyntaxComponent config);
        ISkillTriger Clone();
        void Reset();
        /// <summary>Runs one tick (delta and curSectionTime in ms); false when the trigger is done.</summary>
        bool Execute(object sender, SkillInstance instance, long delta, long curSectionTime);
    }
}
