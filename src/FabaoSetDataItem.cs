/*
 * Serializable set-bonus row. CopyFrom reads all six fields from the same-named attributes of one
 * XML element: four as integers, and Name and SuitParameter as text.
 */
using System;
using System.Xml.Linq;
using TeldeRia.Common;
using TeldeRia.Common.Data;

[Serializable]
public class FabaoSetDataItem
{
   
	   public int ID;
		  public int SetId;
		  public int RefineLevel;
		  public string Name;
		  /// <summary>
		  /// Kept as the raw integer; nothing in this class maps it to a calculation.
		  /// </summary>
		  public int AlgoType;
		  public string SuitParameter;

	#region  拷贝函数
	public void CopyFrom(XElement xml)
	{                   ID = GameGlobal.GetXElementAttributeInt(xml, "ID");
			     SetId = GameGlobal.GetXElementAttributeInt(xml, "SetId");
			     RefineLevel = GameGlobal.GetXElementAttributeInt(xml, "RefineLevel");
			     Name = GameGlobal.GetXElementAttributeStr(xml,"Name");
			     AlgoType = GameGlobal.GetXElementAttributeInt(xml, "AlgoType");
			     SuitParameter = GameGlobal.GetXElementAttributeStr(xml,"SuitParameter");
	}
	#endregion
}
