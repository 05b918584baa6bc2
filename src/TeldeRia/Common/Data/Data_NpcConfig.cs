using TeldeRia.DataPool;

namespace TeldeRia.Common.Data
{
    /// <summary>
    /// One NPC row of a data file, kept under its Id.
    /// </summary>
    public class Data_NpcConfig : IData
    {
        public int Id;

        public bool CollectDataFromDBC(DBC_Row node)
        {
            Id = DBCUtil.ExtractNumeric<int>(node, "Id", -1, true);
            return true;
        }

        public int GetId()
        {
            return Id;
        }
    }
}
