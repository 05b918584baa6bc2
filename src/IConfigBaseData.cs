/// <summary>
/// A config table: built from the XML file at PathXML, then prepared by InitConfigData (see DataTableManager).
/// </summary>
public interface IConfigBaseData
{
    string PathXML { get; }

    /// <summary>
    /// True when InitConfigData must also run in the player, not only when the table is built.
    /// </summary>
    bool RuntimeInit { get; }

    void InitConfigData();
}
