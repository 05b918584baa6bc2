using System;
using System.Xml.Linq;
using TeldeRia.DataPool;

namespace TeldeRia.Common.Data
{
    /// <summary>
    /// One impact of the skill tables (what a hit does to its target); BreakParry: the impact breaks a parry.
    /// </summary>
    [Serializable]
    public class ImpactLogicData : IData
    {
        public int Id;
        public bool BreakParry;

        /// <summary>
        /// The row keeps its values as read; nothing is derived from them.
        /// </summary>
        public void InitConfigItem()
        {
        }

        public void CopyFrom(XElement xml)
        {
            Id = GameGlobal.GetXElementAttributeInt(xml, "Id", -1, true);
            BreakParry = GameGlobal.GetXElementAttributeBool(xml, "BreakParry", false, false);
        }

        public bool CollectDataFromDBC(DBC_Row node)
        {
            Id = DBCUtil.ExtractNumeric<int>(node, "Id", -1, true);
            BreakParry = DBCUtil.ExtractBool(node, "BreakParry", false, false);
            return true;
        }

        public int GetId()
        {
            return Id;
        }
    }
}
