namespace GameModule.Skill.Trigers
{
    /// <summary>
    /// One impact (hit reaction) a damage trigger sends, by impact table id.
    /// </summary>
    public class ImpactData
    {
        public int m_ImpactId;

        public ImpactData(int impactId)
        {
            m_ImpactId = impactId;
        }
    }
}
