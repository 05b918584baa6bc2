/*
 * Holds a named comma-separated list of numbers. CopyFrom stores the raw text of the name and
 * value attributes, and ValueList converts between that text and a double array, caching the
 * parsed array.
 */
using System;
using System.Xml.Linq;
using System.Globalization;
using UnityEngine;
using TeldeRia.Common.Data;

[Serializable]
public class FightingmarkNode
{
	public string Name;
	public string value;

    double[] _dValueArr;
    public double[] ValueList
    {
        get 
        {
            // Parses only when the cache is null or empty, so value "1.5,2" yields {1.5, 2.0}.
            // CopyFrom changes value without clearing this cache.
            if (_dValueArr == null || (_dValueArr != null && _dValueArr.Length == 0))
            {
                string[] szs_v = value.Split(',');
                _dValueArr = new double[szs_v.Length];
                for (int i = 0; i < szs_v.Length; ++i )
                {
                    // A piece that is not a number, including the empty piece in "1,,2", makes
                    // double.Parse throw FormatException.
                    _dValueArr[i] = double.Parse(szs_v[i], CultureInfo.InvariantCulture);
                }
            }
            return _dValueArr; 
        }
        set
        {
            // Both are reset so the next get re-parses the rebuilt text. An empty array leaves
            // value null.
            this.value = null;
            _dValueArr = null;
            for (int i = 0; i < value.Length; ++i )
            {
                if (i > 0)
                {
                    this.value += ',';
                }
                // Each double is turned into text with the invariant culture, so the decimal mark
                // is always a dot and never clashes with the comma separator.
                this.value += value[i].ToString(CultureInfo.InvariantCulture);
            }
        }
    }

  	public void CopyFrom(XElement xml)
	{                  
        Name = GameGlobal.GetXElementAttributeStr(xml, "name");
        value = GameGlobal.GetXElementAttributeStr(xml, "value");
	}
}
