namespace TeldeRia.Common.Enum
{
    /// <summary>
    /// Kind is pinned to 4, which equals the implicit next value after Team at 3.
    /// </summary>
    public enum GPKModes
    {
        Normal,
        Whole,
        Faction,
        Team,
        Kind = 4,
        Peace = Normal, // the peace mode of the PK mode picker
    }
}
