/*
 * A Name/Value string pair, read either through the ConfigPublicItem indexer in SetNode or from
 * XElement attributes in GetDataFromXelement, which returns a copy of the filled struct.
 */
using System;
using System.Xml.Linq;
using TeldeRia.Common.Data;

[Serializable]
public struct Param
{
    public string Name;

    public string Value;


		public void SetNode(ConfigPublicItem configPublicItem)
		{
		Name=configPublicItem["Name"];
		Value=configPublicItem["Value"];
		}

			/// <summary>
			/// 解析某个节点的数据
			/// </summary>
			/// <param name="x">目标XML节点</param>
			/// <returns></returns>
			public Param GetDataFromXelement(XElement x)
			{
			Name=GameGlobal.GetXElementAttributeStr(x,"Name",string.Empty , false );
			Value=GameGlobal.GetXElementAttributeStr(x,"Value",string.Empty , false );
			return this;
			}

}
