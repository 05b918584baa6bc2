using System;
using System.Collections.Generic;
using System.Globalization;

namespace TeldeRia.Util
{
    /// <summary>
    /// Turns a comma-separated config string into numbers.
    /// </summary>
    public static class Converter
    {
        /// <summary>"0,0.2,0.5" gives [0, 0.2, 0.5]; empty entries are skipped, an empty string gives an empty list.</summary>
        public static List<T> ConvertNumericList<T>(string data)
        {
            List<T> list = new List<T>();
            if (string.IsNullOrEmpty(data))
                return list;
            foreach (string item in data.Split(','))
            {
                if (item.Trim().Length > 0)
                    list.Add((T)System.Convert.ChangeType(item.Trim(), typeof(T), CultureInfo.InvariantCulture));
            }
            return list;
        }
    }
}
