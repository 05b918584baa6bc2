using System.Collections.Generic;
using System.Xml.Linq;
using TeldeRia.Common;

namespace TeldeRia.DataPool
{
    /// <summary>
    /// Records of one kind read from a data file, by ID.
    /// </summary>
    public class DataDictionaryMgr<T> where T : IData, new()
    {
        private readonly Dictionary<int, T> data = new Dictionary<int, T>();

        /// <summary>
        /// Reads every element named root in the XML file; a row its record rejects is skipped, a later row with the same ID wins.
        /// </summary>
        public bool CollectDataFromDBC(string file, string root)
        {
            XElement xml = GameXmlManager.GetXelement(file);
            if (xml == null)
            {
                return false;
            }
            foreach (XElement row in xml.DescendantsAndSelf(root))
            {
                T item = new T();
                if (item.CollectDataFromDBC(new DBC_Row(row)))
                {
                    data[item.GetId()] = item;
                }
            }
            return true;
        }

        public T GetDataById(int id)
        {
            T item;
            data.TryGetValue(id, out item);
            return item;
        }

        public Dictionary<int, T> GetData()
        {
            return data;
        }

        public void Clear()
        {
            data.Clear();
        }
    }
}
