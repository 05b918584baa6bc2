using System.Xml.Linq;

namespace TeldeRia.DataPool
{
    /// <summary>
    /// One row of a data file: an XML element whose attributes are the row's columns.
    /// </summary>
    public class DBC_Row
    {
        public readonly XElement Xml;

        public DBC_Row(XElement xml)
        {
            Xml = xml;
        }
    }
}
