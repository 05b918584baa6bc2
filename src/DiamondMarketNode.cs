/*
 * Serializable row of the diamond market table. xmlParse fills every field except GroupIndex from
 * the same-named attribute of one XML element. ColumnName goes through the string reader and every
 * other field through GameGlobal.GetXElementAttributeInt.
 */
using TeldeRia.Common.Data;
using System;
using System.Xml.Linq;


[Serializable]
public class DiamondMarketNode 
{
    /// <summary>
    /// xmlParse never touches this field, so it keeps its default of 0 unless other code sets it.
    /// </summary>
    public int GroupIndex = 0;//在列表里的序号，不要去修改它
	public int GoodsID;
	public int Column;        //行ID 大于1 
	public string ColumnName; //名称No.XX
	public int GoodsType;     //1拉雪橇,2心愿,3钻石药池,4友谊之证,5经验猫猫袜,6铜钱猫猫袜,7装备强化保值券,8装备洗炼保值券,9灌名片保值券,10扫荡符
	public int PurchaseLinit; //单次购买限制
	public int Stock;         //当前库存量
	public int InitialPrice;  //  基础起始价
	public int FloatingNumBuy; //买入每次波动数值
	public int FloatingRatioBuy; //买入每次波动比率 (针对基础价格 和上次价格)
	public int FloatingNumSell; //卖出每次波动数值
	public int FloatingRatioSell;    //卖出每次波动比率（针对基础价格 和上次价格）
	public int MaxFloating;   //最大波动绝对值
	public int MinFloating;   //最小绝对值
	public int MinPrice;      //卖出最小值
	public int MaxPrice;      //买入最大值
	/// <summary>
	/// In thousandths, a value of 5 means 5/1000, that is 0.5 percent.
	/// </summary>
	public int CounterFee;    //卖出手续费(千分比)
	/// <summary>
	/// Only exactly 1 allows selling; 0, 2 or any other value does not.
	/// </summary>
	public int CanSell;       //是否允许卖出  1 允许  其它不允许
	/// <summary>
	/// Same rule as CanSell: only 1 allows buying.
	/// </summary>
	public int CanBuy;        //是否允许买入  1 允许  其它不允许
	
	
	/// <summary>
	/// 解析 xml节点数据
	/// </summary>
	/// <param name="node"></param>
	public void xmlParse(XElement node)
	{
		GoodsID = GameGlobal.GetXElementAttributeInt(node, "GoodsID");                  
		Column	= GameGlobal.GetXElementAttributeInt(node, "Column");
		ColumnName = GameGlobal.GetXElementAttributeStr(node, "ColumnName");
		GoodsType	= GameGlobal.GetXElementAttributeInt(node, "GoodsType");
		// The attribute name is read with this exact spelling, so the XML column must be spelled
		// the same way.
		PurchaseLinit = GameGlobal.GetXElementAttributeInt(node, "PurchaseLinit");
		Stock = GameGlobal.GetXElementAttributeInt(node, "Stock");
		InitialPrice = GameGlobal.GetXElementAttributeInt(node, "InitialPrice");
        FloatingNumBuy = GameGlobal.GetXElementAttributeInt(node, "FloatingNumBuy");
        FloatingRatioBuy = GameGlobal.GetXElementAttributeInt(node, "FloatingRatioBuy");
        FloatingNumSell = GameGlobal.GetXElementAttributeInt(node, "FloatingNumSell");
        FloatingRatioSell = GameGlobal.GetXElementAttributeInt(node, "FloatingRatioSell");
		MaxFloating = GameGlobal.GetXElementAttributeInt(node,"MaxFloating");
		MinFloating = GameGlobal.GetXElementAttributeInt(node,"MinFloating");
        MinPrice = GameGlobal.GetXElementAttributeInt(node, "MinPrice");
        MaxPrice = GameGlobal.GetXElementAttributeInt(node, "MaxPrice");
		CounterFee	= GameGlobal.GetXElementAttributeInt(node, "CounterFee");
		CanSell = GameGlobal.GetXElementAttributeInt(node, "CanSell");
		CanBuy  = GameGlobal.GetXElementAttributeInt(node, "CanBuy");
	}
}
