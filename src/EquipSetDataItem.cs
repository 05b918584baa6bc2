/*
 * Serializable equipment-set row. CopyFrom copies ID, Name and SuitParameter from the same-named
 * attributes of one XML element, keeping SuitParameter as raw text for callers to interpret.
 */
using System.Xml.Linq;
using UnityEngine;
using TeldeRia.Common.Data;
using System;


[Serializable]
public class EquipSetDataItem
{
    #region Unity程序自动生成
    public int ID;
		  public string Name;
		  public string SuitParameter;
    #endregion

	#region  xml解析函数
	public void CopyFrom(XElement xml)
	{                  
			    ID = GameGlobal.GetXElementAttributeInt(xml, "ID");
			     Name = GameGlobal.GetXElementAttributeStr(xml,"Name");
			     SuitParameter = GameGlobal.GetXElementAttributeStr(xml,"SuitParameter");
	}
	#endregion
}
