/*
 * Fills one exchange row either from a ConfigPublicItem (SetNode) or directly from an XElement
 * (GetDataFromXelement). Both read the same attributes, and both derive goodid from the Detail
 * text.
 */
using System;
using System.Xml.Linq;
using TeldeRia.Common.Data;

[Serializable]
public struct ExChangeItem
{
    public int id;

    public int goodid;

    public string Name;

    public int unlock;

    public string ExchangeUpLimit;

    public string Detail;

    public int price;

    public int[] tabIDs;


		public void SetNode(ConfigPublicItem configPublicItem)
		{
		id=configPublicItem.GetAttributeValue<int>("ID");
		Name=configPublicItem["Name"];
		unlock=configPublicItem.GetAttributeValue<int>("Unlock");
		ExchangeUpLimit=configPublicItem["ExchangeUpLimit"];
		Detail=configPublicItem["Detail"];
// goodid is the first comma-separated part of Detail, so Detail must be read first; "1001,5" gives
// 1001, and an empty or non-numeric first part throws FormatException.
goodid = int.Parse(Detail.Split(',')[0]);
		price=configPublicItem.GetAttributeValue<int>("Price");
		tabIDs=configPublicItem.GetAttributeValueToArray<int>("TabID");
		}

			/// <summary>
			/// 解析某个节点的数据
			/// </summary>
			/// <param name="x">目标XML节点</param>
			/// <returns></returns>
			public ExChangeItem GetDataFromXelement(XElement x)
			{
			id=GameGlobal.GetXElementAttributeInt(x,"ID", -1, false );
			Name=GameGlobal.GetXElementAttributeStr(x,"Name",string.Empty , false );
			unlock=GameGlobal.GetXElementAttributeInt(x,"Unlock", -1, false );
			ExchangeUpLimit=GameGlobal.GetXElementAttributeStr(x,"ExchangeUpLimit",string.Empty , false );
			Detail=GameGlobal.GetXElementAttributeStr(x,"Detail",string.Empty , false );
goodid = int.Parse(Detail.Split(',')[0]);
			price=GameGlobal.GetXElementAttributeInt(x,"Price", -1, false );
			tabIDs=GameGlobal.GetXElementAttributeIntArray(x,"TabID", "*");
			// As a struct method it fills the variable it was called on and returns a copy of that
			// value.
			return this;
			}

}
