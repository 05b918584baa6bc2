/*
 * Serializable set-parameter row. CopyFrom reads ID and EffectId as integers and Description and
 * AttributeEffect as strings from the same-named attributes of one XML element.
 */
using System;
using System.Xml.Linq;
using TeldeRia.Common;
using TeldeRia.Common.Data;


[Serializable]
public class EquipSetParamDataItem
{
    #region Unity程序自动生成
    public int ID;
		  public string Description;
		  public string AttributeEffect;
		  public int EffectId;
    #endregion
       
    #region  xml解析函数
	public void CopyFrom(XElement xml)
	{                  
			    ID = GameGlobal.GetXElementAttributeInt(xml,"ID");
			     Description	= GameGlobal.GetXElementAttributeStr(xml,"Description");
			     // Kept as unparsed text here, unlike the integer AttributeEffect in
			     // FabaoSetParamDataItem.
			     AttributeEffect	= GameGlobal.GetXElementAttributeStr(xml,"AttributeEffect");
			     EffectId	= GameGlobal.GetXElementAttributeInt(xml,"EffectId");
	}
	#endregion
}
