/*
 * Serializable decompose row. CopyFrom reads four scalar columns, then builds CoreOutput and
 * OtherOutput as integer arrays through GameGlobal.StrToIntGroup.
 */
using System;
using System.Xml.Linq;
using TeldeRia.Common;
using TeldeRia.Common.Data;

[Serializable]
public class FabaoDecomposeDataItem
{
   
	   public int ID;
		  public int FabaoID;
		  public string FabaoName;
		  public int CostGold;
		  public int[] CoreOutput;
		  public int[] OtherOutput;

	#region  拷贝函数
	public void CopyFrom(XElement xml)
	{                   ID = GameGlobal.GetXElementAttributeInt(xml, "ID");
			     FabaoID = GameGlobal.GetXElementAttributeInt(xml,"FabaoID");
			     FabaoName = GameGlobal.GetXElementAttributeStr(xml,"FabaoName");
			     CostGold = GameGlobal.GetXElementAttributeInt(xml,"CostGold");
			     // Passes xml.Parent.ToString(), so the element must sit inside a parent element
			     // or this call throws.
			     CoreOutput = GameGlobal.StrToIntGroup(xml, xml.Parent.ToString(), "CoreOutput");
			     OtherOutput = GameGlobal.StrToIntGroup(xml, xml.Parent.ToString(), "OtherOutput");
	}
	#endregion
}
