/// <summary>
/// The columns of the master-apprentice table that GetMasterApprenticeValueById reads.
/// </summary>
public enum MasterApprenticeType
{
    /// <summary>
    /// Values follow declaration order from 0, so inserting or moving a member renumbers every
    /// later column.
    /// </summary>
    UnlockName,
    ServerRank,
    AverageLevel,
    ApprenticeshipLevel,
    AnApprenticeRank,
    AccessNumber,
    TotalShoutuLimit,
    MasterApprenticeLevel,
    MinimumLevel,
    MaximumLevel,
    PlayerDistance,
    MatchMasterNumber,
    ApprenticeLiftCD,
    PushMasterLevel,
    HighEvaluationAward,
    SecondaryEvaluationAward,
    LowEvaluationAward,
    ToReward,
    FirstApprenticeAward,
    TeachingValueAward,
    MasterLiftCD,
    /// <summary>
    /// FirstApprenticeAward (18) and FirstApprenticeshipAward (21) are separate columns.
    /// </summary>
    FirstApprenticeshipAward
}
