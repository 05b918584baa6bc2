/*
 * Serializable compose-recipe row. CopyFrom reads Id, CostItemNum and CostMoneyNum as integers and
 * TargetItemList as one raw string, leaving any splitting of that list to callers.
 */
using System;
using System.Xml.Linq;
using TeldeRia.Common;
using TeldeRia.Common.Data;

[Serializable]
public class FabaoComposeDataItem
{
    #region Unity程序自动生成
    public int Id;
		  public int CostItemNum;
		  public int CostMoneyNum;
		  public string TargetItemList;
    #endregion

	#region  xml解析函数
  	public void CopyFrom(XElement xml)
	{                    Id = GameGlobal.GetXElementAttributeInt(xml, "Id");
			     CostItemNum = GameGlobal.GetXElementAttributeInt(xml, "CostItemNum");
			     CostMoneyNum = GameGlobal.GetXElementAttributeInt(xml, "CostMoneyNum");
			     TargetItemList = GameGlobal.GetXElementAttributeStr(xml,"TargetItemList");
	}
	#endregion
}
