// Stand-in for the SkillSystem library: a factory that builds a T and loads it from the statement.
using ScriptableData;

namespace SkillSystem
{
    public class SkillTrigerFactoryHelper<T> : ISkillTrigerFactory where T : ISkillTriger, new()
    {
        public ISkillTriger Create(ISyntaxComponent trigger)
        {
            T t = new T();
            t.Init(trigger);
            return t;
        }
    }
}
