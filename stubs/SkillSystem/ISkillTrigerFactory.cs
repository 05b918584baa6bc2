// Stand-in for the SkillSystem library: makes the trigger a script statement names.
using ScriptableData;

namespace SkillSystem
{
    public interface ISkillTrigerFactory
    {
        ISkillTriger Create(ISyntaxComponent trigger);
    }
}
