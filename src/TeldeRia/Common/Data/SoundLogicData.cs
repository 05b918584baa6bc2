using System;
using TeldeRia.DataPool;

namespace TeldeRia.Common.Data
{
    /// <summary>
    /// One sound of the skill tables, kept under its Id.
    /// </summary>
    [Serializable]
    public class SoundLogicData : IData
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
