/// <summary>
/// The three kinds of special boss listed by CaiFuBossView.
/// </summary>
public enum SpecialBossType
{
    CaifuBoss,
    GoldBoss,
    ExperienBoss
}
