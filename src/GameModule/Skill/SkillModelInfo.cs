namespace GameModule.Skill
{
    /// <summary>
    /// The model data a GameSkillInfo is initialised with.
    /// </summary>
    public class SkillModelInfo
    {
    }
}
