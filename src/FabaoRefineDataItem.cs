/*
 * Serializable refine row. CopyFrom fills the ids and counts with the int reader, keeps
 * CostItemList as raw text, and reads CostMoneyNum as an integer array.
 */
using System;
using System.Xml.Linq;
using TeldeRia.Common;
using TeldeRia.Common.Data;


[Serializable]
public class FabaoRefineDataItem
{
    #region Unity程序自动生成
    public int Id;
		  public int OriginItemId;
		  public string CostItemList;
		  public int CostFabaoNum;
		  public int[] CostMoneyNum;
		  public int TargetId;
    #endregion

	#region  xml解析函数
	public void CopyFrom(XElement xml)
	{                Id= GameGlobal.GetXElementAttributeInt(xml, "Id");
			     OriginItemId = GameGlobal.GetXElementAttributeInt(xml,"OriginItemId");
			     CostItemList = GameGlobal.GetXElementAttributeStr(xml,"CostItemList");
			     CostFabaoNum = GameGlobal.GetXElementAttributeInt(xml, "CostFabaoNum");
			     // This is the only array column in the row. It needs a parent element because
			     // xml.Parent.ToString() is passed along.
			     CostMoneyNum = GameGlobal.StrToIntGroup(xml, xml.Parent.ToString(), "CostMoneyNum");
			     TargetId = GameGlobal.GetXElementAttributeInt(xml, "TargetId");
	}
	#endregion
}
