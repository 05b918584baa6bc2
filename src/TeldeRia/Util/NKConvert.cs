/*
 * Parses text into ints and doubles. The array methods throw on a bad element, while
 * SafeConvertToInt32 falls back to 0.
 */
using System;

namespace TeldeRia.Util
{
    public static class NKConvert
    {
        // Null or empty text gives null; a part that is not a number throws.
        public static int[] String2IntArray(string str, char separator = ',')
        {
            if (string.IsNullOrEmpty(str))
            {
                return null;
            }
            // Example: " 1, 2 ,3" gives {1, 2, 3} after trimming. "1,,2" throws, because the empty
            // part is not a number.
            string[] parts = str.Split(separator);
            int[] result = new int[parts.Length];
            for (int i = 0; i < parts.Length; i++)
            {
                result[i] = Convert.ToInt32(parts[i].Trim());
            }
            return result;
        }

        // 0 for a text that is not a number.
        public static int SafeConvertToInt32(string str)
        {
            int value;
            // Example: "12" gives 12, while "abc", null and "99999999999" all give 0, since
            // TryParse also fails on overflow.
            return int.TryParse(str, out value) ? value : 0;
        }

        public static double[] StringArray2DoubleArray(string[] strs)
        {
            if (strs == null)
            {
                return null;
            }
            double[] result = new double[strs.Length];
            for (int i = 0; i < strs.Length; i++)
            {
                // Invariant culture, so "1.5" reads as 1.5 even where the device culture uses a
                // decimal comma. A null element throws.
                result[i] = Convert.ToDouble(strs[i].Trim(), System.Globalization.CultureInfo.InvariantCulture);
            }
            return result;
        }
    }
}
