namespace GameModule.Skill.Trigers
{
    /// <summary>
    /// A buff a damage trigger puts on its target: chance (0 to 1) and length in seconds.
    /// </summary>
    public class BuffNeedAdd
    {
        public int m_BuffId;
        public float m_Rand = 1f;
        public float m_RemainTime;
    }
}
