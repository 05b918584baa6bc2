namespace TeldeRia.DataPool
{
    /// <summary>
    /// A record read from one row of a data file and kept under its ID.
    /// </summary>
    public interface IData
    {
        bool CollectDataFromDBC(DBC_Row node);

        int GetId();
    }
}
