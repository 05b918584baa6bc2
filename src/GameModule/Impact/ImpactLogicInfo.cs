using TeldeRia.Client.GameObjects;

namespace GameModule.Impact
{
    /// <summary>
    /// One impact (hit reaction) acting on a character: who sent it, for which skill, when it
    /// began (Time.time) and how long it lasts (seconds).
    /// </summary>
    public class ImpactLogicInfo
    {
        public NKCharacterInfo Sender;
        public NKCharacterInfo Target;
        public int ImpactId;
        public int SkillId;
        public int LogicId;
        public float StartTime;
        public float Duration;
        public bool IsActive;
    }
}
