namespace TeldeRia.Client.Skill
{
    /// <summary>
    /// The effect a buff shows on its owner.
    /// </summary>
    public class EffectInfo
    {
    }
}
