/*
 * Holds one gift row, an ID, a count and three strings, filled by SetNode from a ConfigPublicItem
 * or by GetDataFormXelement from an XElement.
 */
using System;
using System.Xml.Linq;
using TeldeRia.Common.Data;

[Serializable]
public struct NumberGift
{
    public int ID;

    public int Num;

    public string GoodID;

    public string Closeicon;

    public string Openicon;


		public void SetNode(ConfigPublicItem configPublicItem)
		{
		ID=configPublicItem.GetAttributeValue<int>("ID");
		// These attribute names are lowercase in the XML ("num", "closeicon", "openicon") while
		// the fields are capitalised; XML lookups are case-sensitive.
		Num=configPublicItem.GetAttributeValue<int>("num");
		GoodID=configPublicItem["GoodID"];
		Closeicon=configPublicItem["closeicon"];
		Openicon=configPublicItem["openicon"];
		}

			/// <summary>
			/// 解析某个节点的数据
			/// </summary>
			/// <param name="x">目标XML节点</param>
			/// <returns></returns>
			public NumberGift GetDataFormXelement(XElement x)
			{
			ID=GameGlobal.GetXElementAttributeInt(x,"ID", -1, false );
			Num=GameGlobal.GetXElementAttributeInt(x,"num", -1, false );
			GoodID=GameGlobal.GetXElementAttributeStr(x,"GoodID",string.Empty , false );
			Closeicon=GameGlobal.GetXElementAttributeStr(x,"closeicon",string.Empty , false );
			Openicon=GameGlobal.GetXElementAttributeStr(x,"openicon",string.Empty , false );
			return this;
			}

}
