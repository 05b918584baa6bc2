/*
 * Holds an ID, a Type code and a Name for one guild buffer type, read from a ConfigPublicItem by
 * SetNode or from an XElement by GetDataFromXelement, which also returns a copy of the filled
 * struct.
 */
using System;
using System.Xml.Linq;
using TeldeRia.Common.Data;

[Serializable]
public struct GuildBuffersType
{
    public int ID;

    public int Type;

    public string Name;


		public void SetNode(ConfigPublicItem configPublicItem)
		{
		ID=configPublicItem.GetAttributeValue<int>("ID");
		Type=configPublicItem.GetAttributeValue<int>("Type");
		Name=configPublicItem["Name"];
		}

			/// <summary>
			/// 解析某个节点的数据
			/// </summary>
			/// <param name="x">目标XML节点</param>
			/// <returns></returns>
			public GuildBuffersType GetDataFromXelement(XElement x)
			{
			ID=GameGlobal.GetXElementAttributeInt(x,"ID", -1, false );
			Type=GameGlobal.GetXElementAttributeInt(x,"Type", -1, false );
			Name=GameGlobal.GetXElementAttributeStr(x,"Name",string.Empty , false );
			return this;
			}

}
