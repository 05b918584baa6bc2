using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using TeldeRia.Common;

namespace TeldeRia.DataPool
{
    /// <summary>
    /// Reads a row's columns. A missing or empty column gives the default, logged when the column is required.
    /// </summary>
    public static class DBCUtil
    {
        public static T ExtractNumeric<T>(DBC_Row node, string name, T defaultValue, bool isMust)
        {
            string value = Column(node, name, isMust);
            return value == null ? defaultValue : (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
        }

        public static string ExtractString(DBC_Row node, string name, string defaultValue, bool isMust)
        {
            return Column(node, name, isMust) ?? defaultValue;
        }

        /// <summary>
        /// "1" and "true" (any case) are true, anything else false.
        /// </summary>
        public static bool ExtractBool(DBC_Row node, string name, bool defaultValue, bool isMust)
        {
            string value = Column(node, name, isMust);
            return value == null ? defaultValue : value == "1" || string.Equals(value, "true", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// The values of the columns whose names start with prefix, in column order.
        /// </summary>
        public static List<string> ExtractNodeByPrefix(DBC_Row node, string prefix)
        {
            return node.Xml.Attributes().Where(a => a.Name.LocalName.StartsWith(prefix, StringComparison.Ordinal)).Select(a => a.Value).ToList();
        }

        private static string Column(DBC_Row node, string name, bool isMust)
        {
            string value = (string)node.Xml.Attribute(name);
            if (!string.IsNullOrEmpty(value))
            {
                return value;
            }
            if (isMust)
            {
                NKDebugTool.LogError("data row has no column " + name + ": " + node.Xml);
            }
            return null;
        }
    }
}
