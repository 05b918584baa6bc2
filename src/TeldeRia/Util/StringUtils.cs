/*
 * Small text helpers, most of them tolerant of null or empty input; the int parsing is delegated
 * to NKConvert.
 */
using System;
using System.Text;

namespace TeldeRia.Util
{
    public static class StringUtils
    {
        public static string substitute(string format, params object[] args)
        {
            // Without args the text is returned unformatted, so stray braces do not throw.
            return args == null || args.Length == 0 ? format : string.Format(format, args);
        }

        // "1,2,3" to {1, 2, 3}; an empty text gives an empty array.
        public static int[] StrToInts(string str)
        {
            // Null also gives an empty array, but a part that is not a number still throws.
            return NKConvert.String2IntArray(str, ',') ?? new int[0];
        }

        // Drops the characters outside the Basic Multilingual Plane (emoji); other text is returned as it was.
        public static string FilterEmojStr(string str)
        {
            if (string.IsNullOrEmpty(str))
            {
                return str;
            }
            StringBuilder sb = null;
            for (int i = 0; i < str.Length; i++)
            {
                char c = str[i];
                // Besides both halves of any surrogate pair, the Miscellaneous Symbols and
                // Dingbats range U+2600 to U+27BF is dropped as well.
                bool emoji = char.IsSurrogate(c) || (c >= '\u2600' && c <= '\u27BF');
                if (emoji && sb == null)
                {
                    // The builder is made only at the first dropped character, seeded with the i
                    // characters before it. Example: "ab☀c" builds from "ab", skips U+2600 and
                    // appends "c" to give "abc".
                    sb = new StringBuilder(str, 0, i, str.Length);
                }
                else if (!emoji && sb != null)
                {
                    sb.Append(c);
                }
            }
            return sb == null ? str : sb.ToString();
        }

        public static string TakeOutLinBreak(this string str)
        {
            // Removes every CR and LF, not only trailing ones, so "a\r\nb" becomes "ab".
            return str == null ? null : str.Replace("\r", string.Empty).Replace("\n", string.Empty);
        }

        public static string StringTrim(this string str)
        {
            // Null becomes the empty string here, unlike TakeOutLinBreak, which keeps null.
            return str == null ? string.Empty : str.Trim();
        }
    }
}
