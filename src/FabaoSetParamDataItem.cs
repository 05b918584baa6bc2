/*
 * Serializable set-parameter row. CopyFrom reads ID, WashAttrType, AttributeEffect and EffectId as
 * integers, and Description and ExceptAttrId as strings, from the same-named attributes of one XML
 * element.
 */
using System;
using System.Xml.Linq;
using TeldeRia.Common;
using TeldeRia.Common.Data;


[Serializable]
public class FabaoSetParamDataItem
{
    #region Unity程序自动生成
    public int ID;
		  public int WashAttrType;
		  public string Description;
		  public int AttributeEffect;
		  public int EffectId;
		  public string ExceptAttrId;
    #endregion
       
    #region  xml解析函数
	public void CopyFrom(XElement xml)
	{               
			    ID = GameGlobal.GetXElementAttributeInt(xml, "ID");
			     WashAttrType = GameGlobal.GetXElementAttributeInt(xml, "WashAttrType");
			     Description	= GameGlobal.GetXElementAttributeStr(xml,"Description");
			     // Read as an integer here, whereas EquipSetParamDataItem keeps its
			     // AttributeEffect as text.
			     AttributeEffect	= GameGlobal.GetXElementAttributeInt(xml, "AttributeEffect");
			     EffectId	= GameGlobal.GetXElementAttributeInt(xml, "EffectId");
			     // Kept as one unsplit string.
			     ExceptAttrId	= GameGlobal.GetXElementAttributeStr(xml,"ExceptAttrId");
	}
	#endregion
}
