/*
 * Serializable row with an integer ID and two text columns. CopyFrom overwrites all three from the
 * same-named attributes of one XML element, reading ID as an integer and the others as strings.
 */
using System;
using System.Xml.Linq;
using TeldeRia.Common;
using TeldeRia.Common.Data;


[Serializable]
public class EnumAttributeDataItem
{
    #region Unity程序自动生成
    public int ID;
		  public string Attribute;
		  public string Describe;
    #endregion

  	#region  xml解析函数
  	public void CopyFrom(XElement xml)
	{                  
			    ID = GameGlobal.GetXElementAttributeInt(xml, "ID");
			     Attribute = GameGlobal.GetXElementAttributeStr(xml,"Attribute");
			     Describe = GameGlobal.GetXElementAttributeStr(xml,"Describe");
	}
	#endregion
}
