/*
 * Holds one shop tab row: an ID, a TabID and a TabName. SetNode fills it from a ConfigPublicItem
 * and GetDataFromXelement from an XElement; the latter writes into the struct it is called on and
 * returns a copy.
 */
using System;
using System.Xml.Linq;
using TeldeRia.Common.Data;

[Serializable]
public struct GuildShopTab
{
    public int ID;

    public int TabID;

    public string TabName;


		public void SetNode(ConfigPublicItem configPublicItem)
		{
		ID=configPublicItem.GetAttributeValue<int>("ID");
		TabID=configPublicItem.GetAttributeValue<int>("TabID");
		TabName=configPublicItem["TabName"];
		}

			/// <summary>
			/// 解析某个节点的数据
			/// </summary>
			/// <param name="x">目标XML节点</param>
			/// <returns></returns>
			public GuildShopTab GetDataFromXelement(XElement x)
			{
			ID=GameGlobal.GetXElementAttributeInt(x,"ID", -1, false );
			TabID=GameGlobal.GetXElementAttributeInt(x,"TabID", -1, false );
			TabName=GameGlobal.GetXElementAttributeStr(x,"TabName",string.Empty , false );
			return this;
			}

}
