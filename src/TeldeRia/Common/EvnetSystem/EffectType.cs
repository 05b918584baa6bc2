namespace TeldeRia.Common.EvnetSystem
{
    /// <summary>
    /// The full-screen effect that EVE_ShowEffect asks the effect overlay to play.
    /// </summary>
    public enum EffectType
    {
        LevelUp,
        YTLOver,
        MissionComplete,
    }
}
