/*
 * Serializable attribute row. CopyFrom reads the scalar columns with the int and string attribute
 * readers, and reads AttrNum and Score as integer arrays through GameGlobal.StrToIntGroup.
 */
using System;
using System.Xml.Linq;
using TeldeRia.Common;
using TeldeRia.Common.Data;

[Serializable]
public class FabaoAttrDataItem
{
    #region Unity程序自动生成
    public int AttrId;
		  public string AttrDescribe;
		  public int AttrType;
		  public int[] AttrNum;
		  public int[] Score;
		  public int IsAttach;
		  public int AttachID;
    #endregion

	#region  xml解析函数
  	public void CopyFrom(XElement xml)
	{
			     AttrId = GameGlobal.GetXElementAttributeInt(xml, "AttrId");
			     AttrDescribe = GameGlobal.GetXElementAttributeStr(xml,"AttrDescribe");
			     AttrType = GameGlobal.GetXElementAttributeInt(xml, "AttrType");
			     // Passes the element, its parent's full XML text and the column name. The element
			     // must have a parent, since Parent.ToString() on a null parent throws.
			     AttrNum = GameGlobal.StrToIntGroup(xml, xml.Parent.ToString(), "AttrNum");
			     Score = GameGlobal.StrToIntGroup(xml, xml.Parent.ToString(), "Score");
			     IsAttach = GameGlobal.GetXElementAttributeInt(xml, "IsAttach");
			     AttachID = GameGlobal.GetXElementAttributeInt(xml, "AttachID");
	}
	#endregion
}
