/*
 * Describes a required item. Setting GoodsID fills HasNum with the owned total and Name and Icon
 * from the goods config. NeedNum and DBID are set directly.
 */
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;
using UnityEngine;
using UnityEngine.UI;

public class ItemNeedData
{
	public string Name = string.Empty;
	public string Icon = string.Empty;
	public int HasNum;
	public int NeedNum;
	public GoodNode GoodsNode;
	private int m_GoodsID;
	public int GoodsID
	{
		get { return m_GoodsID; }
		set
		{
			m_GoodsID = value;
			HasNum = GameGlobal.GetTotalGoodsCountByID(m_GoodsID);
			GoodsNode = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(m_GoodsID);
			// An unknown ID leaves Name and Icon at their earlier values.
			if(GoodsNode!=null)
            {
				Icon = GoodsNode.IconCode;
				Name = GameGlobal.GetLang(GoodsNode.Title);
			}
		}
	}
	public long DBID;

}
